/*
 * Describes one navigation entry with a title and a key. When this view model is navigated to
 * through ViewInjectionManager, it navigates the Content region to the view registered under its
 * key.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.POCO;

namespace EltaNix.Views {
    [POCOViewModel]
    public class NavigationItemViewModel {
        public virtual string Title { get; set; }
        public NavigationKey NavigationKey { get; set; }
        /// <summary>
        /// Protected so that instances come only through Create, which returns the POCO proxy.
        /// </summary>
        protected NavigationItemViewModel(string title, NavigationKey navigationKey) {
            Title = title;
            this.NavigationKey = navigationKey;
            ViewInjectionManager.Default.RegisterNavigatedEventHandler(this, () => {
                ViewInjectionManager.Default.Navigate(Regions.Content, this.NavigationKey);
            });
        }
        public static NavigationItemViewModel Create(string title, NavigationKey navigationKey) {
            return ViewModelSource.Create(() => new NavigationItemViewModel(title, navigationKey));
        }

    }
}
