/*
 * Backs the main view: the constructor reads two news texts for the start page through DataAccess
 * and builds three navigation commands. Each command creates a child view model through
 * ViewModelSource, makes this model its parent and passes it to NavigationService1 under a view
 * name. Both project commands go through OdpriProjektiView and differ only in the flags that
 * configure the projects view. The XBASE command opens its own view directly.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using System;
using System.Windows;
using System.Windows.Input;
using NLog;
using EltaNix.Properties;

namespace EltaNix.Views {
    [POCOViewModel]
    public class MainViewModel : BaseViewModel {

        private static readonly Logger nlog = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The constructor assigns these backing fields directly, so no change notification is
        /// raised while the news texts are first loaded.
        /// </summary>
        private string _NoviceLevoSpodaj;
        private string _NoviceDesnoSpodaj;
        public virtual string NoviceLevoSpodaj {
            get { return _NoviceLevoSpodaj; }
            set {
                _NoviceLevoSpodaj = value;
                this.RaisePropertyChanged(x => x.NoviceLevoSpodaj);
            }
        }
        public virtual string NoviceDesnoSpodaj {
            get { return _NoviceDesnoSpodaj; }
            set {
                _NoviceDesnoSpodaj = value;
                this.RaisePropertyChanged(x => x.NoviceDesnoSpodaj);
            }
        }
        /// <summary>
        /// The getter returns null. The runtime descendant that ViewModelSource generates for a
        /// POCO view model overrides virtual service properties to resolve the service, so an
        /// instance made with plain new sees null.
        /// </summary>
        public virtual IMessageBoxService MessageBoxService { get { return null; } }
        public ICommand NavigatePopisiCommand { get; private set; }
        public ICommand NavigatePonudbeCommand { get; private set; }
        public ICommand NavigateXBASELightCommand { get; private set; }

        public MainViewModel() {
            try {
                // The two news reads run before the commands are created. If either read throws,
                // the catch below logs the error and the command properties stay null.
                _NoviceLevoSpodaj = DataAccess.PreberiNoviceNaPrviStrani("LEVOSP", MessageBoxService);
                _NoviceDesnoSpodaj = DataAccess.PreberiNoviceNaPrviStrani("DESNOSP", MessageBoxService);
                NavigatePopisiCommand = new DelegateCommand(OnNavigatePopisiCommandExecute);
                NavigatePonudbeCommand = new DelegateCommand(OnNavigatePonudbaCommandExecute);
                NavigateXBASELightCommand = new DelegateCommand(OnNavigateXBASELightCommandExecute);
            }catch(Exception ex) {
                nlog.Error(ex, "MainViewModel_Konstruktor_Error");
            }
        }

        public virtual void LoadNovice() {
        }
        void OnNavigateXBASELightCommandExecute() {
            XBASEViewModel viewModel = ViewModelSource.Create(() => new XBASEViewModel());
            ((ISupportParentViewModel)viewModel).ParentViewModel = this;
            NavigationService1.Navigate("XBASEView", viewModel, "ss", this, true);
        }
        void OnNavigatePopisiCommandExecute() {
            // Only the Popisi path checks registration: an unregistered user gets the resource
            // message and no navigation happens.
            if(!(Application.Current as App).UporabnikRegistriran) {
                MessageBoxService.ShowMessage(EltaNix.Properties.Resources.WebApiUporabnikNiRegistriranModulPopisi.ToString());
                return;
            }
            // Popisi opens the projects view with every menu and list item shown, selects "Popis"
            // at list index 0 and enables description updates.
            bool DodajanjeMenuVisible = true; bool ListBoxItemPopisVisible = true; bool ListBoxItemPonudbaVisible = true; string SelectedItem = "Popis"; int DefaultListEditItem = 0;
            bool ProjektUpdateOpisov = true;
            bool ListBoxItemSituacijaVisible = true;
            OdpriProjektiView(DodajanjeMenuVisible, ListBoxItemPopisVisible, ListBoxItemPonudbaVisible, SelectedItem, DefaultListEditItem, ProjektUpdateOpisov, ListBoxItemSituacijaVisible);
        }
        void OnNavigatePonudbaCommandExecute() {
            // Ponudba shows only the Ponudba list item, selects it at list index 1, and turns off
            // the add menu and description updates.
            bool DodajanjeMenuVisible = false; bool ListBoxItemPopisVisible = false; bool ListBoxItemPonudbaVisible = true; string SelectedItem = "Ponudba"; int DefaultListEditItem = 1;
            bool ProjektUpdateOpisov = false;
            bool ListBoxItemSituacijaVisible = false;
            OdpriProjektiView(DodajanjeMenuVisible, ListBoxItemPopisVisible, ListBoxItemPonudbaVisible, SelectedItem, DefaultListEditItem, ProjektUpdateOpisov, ListBoxItemSituacijaVisible);
        }
        void OdpriProjektiView(bool DodajanjeMenuVisible, bool ListBoxItemPopisVisible, bool ListBoxItemPonudbaVisible, string SelectedItem, int DefaultListEditItem, bool ProjektUpdateOpisov, bool ListBoxItemSituacijaVisible) {
            ProjektiViewModel viewModel = ViewModelSource.Create(() => new ProjektiViewModel());
            ((ISupportParentViewModel)viewModel).ParentViewModel = this;
            // Projects are loaded and the first document is refreshed with the caller's flags
            // before navigation, so the view model passed to the navigation service is already
            // configured.
            viewModel.LoadProjekti();
            viewModel.OsveziDokumenteZaPrviDok(DodajanjeMenuVisible, ListBoxItemPopisVisible, ListBoxItemPonudbaVisible, SelectedItem, DefaultListEditItem, ProjektUpdateOpisov, ListBoxItemSituacijaVisible);
            NavigationService1.Navigate("ProjektiView", viewModel, "ss", this, true);
        }

        /// <summary>
        /// Creates the model through the ViewModelSource proxy rather than with new, so its service
        /// properties are implemented.
        /// </summary>
        public static MainViewModel Create() {
            return ViewModelSource.Create(() => new MainViewModel());
        }
    }
}
