/*
 * Gives the help window the splash screen service looked up by the key SplashScreenService1, shown
 * while long help text downloads.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;

namespace EltaNix.DialogViews
{
    [POCOViewModel]
    public class HelpViewModel : BaseViewModel
    {
        public virtual ISplashScreenService SplashScreenService1a
        {
            get { return GetService<ISplashScreenService>("SplashScreenService1"); }
        }
    }
}
