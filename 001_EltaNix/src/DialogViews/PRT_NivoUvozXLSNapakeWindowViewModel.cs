/*
 * Holds the UvozNapakeXLS rows that the import-error window shows, and raises a change
 * notification when the collection is replaced.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using static EltaNix.ImportXLS;
using NLog;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace EltaNix.DialogViews
{
    [POCOViewModel]
    public class PRT_NivoUvozXLSNapakeWindowViewModel
    {
        [ServiceProperty]
        public virtual IMessageBoxService MessageBoxService { get { return null; } }
        private static readonly Logger nlog = LogManager.GetCurrentClassLogger();
        private ObservableCollection<UvozNapakeXLS> _UvozNapake;

        public virtual ObservableCollection<UvozNapakeXLS> UvozNapake
        {
            get
            {
                return _UvozNapake;
            }
            set
            {
                _UvozNapake = value;
                this.RaisePropertyChanged(x => x.UvozNapake);
            }
        }

        /// <summary>
        /// ViewModelSource.Create generates a subclass that supplies the service and virtual
        /// properties. An instance made with new keeps the MessageBoxService getter, which returns
        /// null.
        /// </summary>
        public static PRT_NivoUvozXLSNapakeWindowViewModel Create()
        {
            return ViewModelSource.Create(() => new PRT_NivoUvozXLSNapakeWindowViewModel());
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyRaised(string propertyname)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }

        public virtual void RaisePropertyChanged(string propertyName)
        {
        }

        public PRT_NivoUvozXLSNapakeWindowViewModel()
        {
        }
    }
}
