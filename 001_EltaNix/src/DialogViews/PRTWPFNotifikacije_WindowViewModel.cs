/*
 * Holds the notification list and the current selection for the notification window as a
 * DevExpress POCO view model built through ViewModelSource. The constructor fills the list from
 * DataAccess.PreberiNotifikacije using the application's pCulture string and starts with an empty
 * selection. PotrdiNotifikacije confirms one notification by id through DataAccess and then
 * rereads the whole list in the current culture, assigning it through lNotifikacije so bindings
 * see the new collection. Failures in each data call are logged through NLog and not rethrown, so
 * the previous list stays in place.
 */
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using NLog;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using EltaNix.DialogViews;

namespace EltaNix.DialogViews
{
    [POCOViewModel]
    public class PRTWPFNotifikacije_WindowViewModel
    {
        //NLOG
        private static readonly Logger nlog = LogManager.GetCurrentClassLogger();
        //Glavni objekt modela
        public virtual DevExpress.Mvvm.IMessageBoxService MessageBoxService { get { return null; } }
        public virtual ObservableCollection<Notifikacje> lNotifikacije
        {
            get => _Notifikacije;
            set
            {
                _Notifikacije = value;
                this.RaisePropertyChanged(x => x.lNotifikacije);
            }
        }
        private ObservableCollection<Notifikacje> _Notifikacije;
        private ObservableCollection<Notifikacje> _SelectedNotifikacija;
        public virtual ObservableCollection<Notifikacje> SelectedNotifikacija
        {
            get => _SelectedNotifikacija;
            set
            {
                _SelectedNotifikacija = value;
                this.RaisePropertyChanged(x => x.SelectedNotifikacija);
            }
        }
        public static PRTWPFNotifikacije_WindowViewModel Create()
        {
            // Building through ViewModelSource gives the virtual properties and the [Command]
            // methods their generated change notification and commands.
            return ViewModelSource.Create(() => new PRTWPFNotifikacije_WindowViewModel());
        }
        #region Command
        public PRTWPFNotifikacije_WindowViewModel()
        {
            try
            {
                // The selection starts as an empty collection so the window's Count check does not
                // meet null. The list is written to the field directly, bypassing the setter. If
                // Application.Current is not an App or the read throws, the error is logged and
                // the list stays null.
                _SelectedNotifikacija = new ObservableCollection<Notifikacje>();
                //Preberi notifikacije po konstruktorju
                _Notifikacije = DataAccess.PreberiNotifikacije((System.Windows.Application.Current as App).pCulture.ToString());
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PRTWPFNotifikacije_WindowViewModel_Konstruktor_Error");
            }
        }
        #endregion
        #region INotifiPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyRaised(string propertyname)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
        }
        public virtual void RaisePropertyChanged(string propertyName)
        {
        }
        #endregion
        #region Commands
        [DevExpress.Mvvm.DataAnnotations.Command]
        //Command za branje notifikacij
        public virtual void PreberiNotifikacije(string sJezik)
        {
            try
            {
                // Assigning through the property rather than the field is what raises the change
                // notification, so the grid picks up the new collection.
                lNotifikacije = DataAccess.PreberiNotifikacije(sJezik);
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PRTWPFNotifikacije_PreberiNotifikacije_Error");
            }
        }
        [DevExpress.Mvvm.DataAnnotations.Command]
        public virtual void PotrdiNotifikacije(string _idPELVONOR)
        {
            try
            {
                // An empty or null id skips the confirm call but still rereads the list. For
                // example, "42" confirms id 42 and then reloads. A non-numeric id makes int.Parse
                // throw, which is only logged, so no reload happens in that case.
                if(!string.IsNullOrEmpty(_idPELVONOR))
                {
                    DataAccess.PotrdiNotifikacije(int.Parse(_idPELVONOR));
                }
                PreberiNotifikacije((System.Windows.Application.Current as App).pCulture.ToString());
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PRTWPFNotifikacije_PotrdiNotifikacije_Error");
            }
        }
        #endregion
    }
}
