/*
 * Backs the projects screen. It loads projects into Items1 and the documents of one project into
 * Dokumenti through DataAccess, and keeps the grid selections in SelectedItems and
 * SelectedItemsDok. It also runs the commands that add, delete, copy, import, export and open
 * projects and documents. Many commands read element 0 of a selection collection, so they rely on
 * the view or OsveziDokumenteZaPrviDok having filled those collections first. The private field
 * _OdpriDokumentView is set by OsveziDokumenteZaPrviDok and passed to DataAccess when documents
 * are loaded; OdpriDokument uses it to choose the document screen it opens. Errors are logged with
 * NLog and shown through MessageBoxService, and longer operations show the splash screen service
 * while they work.
 */
using DevExpress.Mvvm.DataAnnotations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Security.Cryptography;
using System.Data;
using System.Resources;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;
using DevExpress.Xpf.Core;
using Ionic.Zip;
using NLog;
using GemBox.Spreadsheet;
using System.Windows;
using CurrentItemHandle;
using EltaNix.DialogViews;
using System.Data.SqlClient;
using DevExpress.XtraReports.UI;
using DevExpress.Data.Mask;
using DevExpress.Xpf.Dialogs;
using RestSharp;
using System.ComponentModel;
using DevExpress.Mvvm;
using DevExpress.Xpf.Grid;
using DevExpress.Mvvm.POCO;
using static DevExpress.Mvvm.POCO.ViewModelSource;

namespace EltaNix.Views
{
    /// <summary>
    /// DevExpress POCO view model: ViewModelSource builds a subclass at runtime that adds change
    /// notification to the virtual properties and commands for the public methods. Instances must
    /// therefore come from Create or ViewModelSource.Create, not from a plain constructor call, or
    /// the services and generated commands are absent.
    /// </summary>
    [POCOViewModel()]
    public class ProjektiViewModel : BaseViewModel
    {
        /// <summary>
        /// Services are looked up on every access, so each returns whatever the view has registered
        /// at that moment; an unregistered service gives null and the first member call on it
        /// throws.
        /// </summary>
        protected ISplashScreenService SplashScreenService { get { return this.GetService<ISplashScreenService>(); } }
        /// <summary>
        /// The string keys of the dialog services must match the keys given to the services
        /// registered in the view; DialogVnosProjekta serves VpisiNovProjekt.
        /// </summary>
        protected IDialogService DialogVnosProjekta { get { return this.GetService<IDialogService>("DialogVnosProjekta"); } }

        /// <summary>
        /// Dialog used by VpisiNovDokument to collect the fields of a new document.
        /// </summary>
        protected IDialogService DialogVnosDokumenta { get { return this.GetService<IDialogService>("DialogVnosDokumenta"); } }

        /// <summary>
        /// VpisiNovProjekt uses this grid service after its insert to move focus to the last
        /// project row; GridControlServicePrtDok does the same for documents in VpisiNovDokument.
        /// </summary>
        public IGridControlService GridControlServicePrtPro => this.GetService<IGridControlService>("GridControlServicePrtPro");
        public IGridControlService GridControlServicePrtDok => this.GetService<IGridControlService>("GridControlServicePrtDok");

        /// <summary>
        /// Hosts the item search view model that UvozDemoProjektov configures for downloading demo
        /// documents.
        /// </summary>
        protected IDialogService DialogSeznamPostavkIsci { get { return this.GetService<IDialogService>("DialogSeznamPostavkIsci"); } }

        // nlog
        private static readonly NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Lookup lists for language, currency and price type, filled once by the constructor and
        /// not reloaded afterwards.
        /// </summary>
        public virtual ObservableCollection<PRT_S_Jez_TXT> lJeziki { get; set; }
        public virtual ObservableCollection<PRT_S_Val_TXT> lValute { get; set; }
        public virtual ObservableCollection<PRT_S_VrsCena> lPRT_S_VrsCena { get; set; }
        /// <summary>
        /// Replaced as a whole by LoadProjekti on each reload rather than edited in place; the POCO
        /// subclass raises change notification on each assignment.
        /// </summary>
        public virtual ObservableCollection<Prt_Pro> Items1 { get; protected set; }
        /// <summary>
        /// Replaced as a whole by OsveziDokumenteZaProjekt; holds only the documents of the last
        /// project passed to it.
        /// </summary>
        public virtual ObservableCollection<Prt_Dok> Dokumenti { get; protected set; }

        /// <summary>
        /// The constructor sets this to an empty collection, so the Count checks in the commands
        /// never see null unless the view later assigns null.
        /// </summary>
        private ObservableCollection<Prt_Pro> _SelectedItems;
        /// <summary>
        /// Commands read element 0 as the current project, so the order in which the view adds
        /// items decides which project they act on.
        /// </summary>
        public virtual ObservableCollection<Prt_Pro> SelectedItems { get => _SelectedItems; set { _SelectedItems = value; this.RaisePropertyChanged(x => x.SelectedItems); } }

        private ObservableCollection<Prt_Dok> _SelectedItemsDok;
        /// <summary>
        /// Same pattern as SelectedItems; element 0 is treated as the current document by delete,
        /// copy, export and open.
        /// </summary>
        public virtual ObservableCollection<Prt_Dok> SelectedItemsDok { get => _SelectedItemsDok; set { _SelectedItemsDok = value; this.RaisePropertyChanged(x => x.SelectedItemsDok); } }

        private bool _PrikaziBarvoKoloneDok;

        /// <summary>
        /// The constructor writes the backing field directly, so the start value false is set
        /// without a change notification.
        /// </summary>
        public virtual bool PrikaziBarvoKoloneDok { get => _PrikaziBarvoKoloneDok; set { _PrikaziBarvoKoloneDok = value; this.RaisePropertyChanged(x => x.PrikaziBarvoKoloneDok); } }

        private bool _PrikaziBarvoKolonePro;

        public virtual bool PrikaziBarvoKolonePro { get => _PrikaziBarvoKolonePro; set { _PrikaziBarvoKolonePro = value; this.RaisePropertyChanged(x => x.PrikaziBarvoKolonePro); } }

        public virtual int Delay { get; set; }

        /// <summary>
        /// Runs inside ViewModelSource.Create; the DataAccess reads are not wrapped in try, so a
        /// database error here propagates out of Create and no view model is produced.
        /// </summary>
        public ProjektiViewModel()
        {
            nlog.Info("Odpiranje_ProjektiViewModel");
            // Both read-only flags start true, and they are written to the backing fields so no
            // notification fires before the view is bound.
            _isReadonly = true;
            _isProjektReadonly = true;
            SelectedItems = new ObservableCollection<Prt_Pro> { };
            SelectedItemsDok = new ObservableCollection<Prt_Dok> { };
            // Goes through the property setter, so the edit colour raises change notification even
            // during construction.
            pEditBarva = "Khaki";

            // Lookups are read synchronously; the screen waits for all three reads before the
            // constructor returns.
            lJeziki = DataAccess.PreberiJezike();
            lValute = DataAccess.PreberiValute();
            lPRT_S_VrsCena = DataAccess.PreberiPRT_S_VrsCena();
            _PrikaziBarvoKoloneDok = false;
            _PrikaziBarvoKolonePro = false;
        }

        public ICommand NavigateBackCommand { get; private set; }
        /// <summary>
        /// Returns to the previous screen through the back history of NavigationService1.
        /// </summary>
        public virtual void NaloziMainView()
        {
            NavigationService1.GoBack();
        }

        /// <summary>
        /// Returns false when no navigation service is available or the history is empty, which
        /// keeps back navigation from calling GoBack with nothing to go back to.
        /// </summary>
        bool OnNavigateBackCommandCanExecute()
        {
            return NavigationService1 != null && NavigationService1.CanGoBack;
        }
        /// <summary>
        /// Same back navigation as NaloziMainView, exposed under a second name.
        /// </summary>
        public virtual void OnNavigateCommandExecute() { NavigationService1.GoBack(); }

       
        /// <summary>
        /// Factory that goes through ViewModelSource so callers receive the generated subclass with
        /// services and commands attached.
        /// </summary>
        public static ProjektiViewModel Create()
        {
            return ViewModelSource.Create(() => new ProjektiViewModel());
        }

        // Potreben je vsaj en konstruktor brez parametrov ...
        protected virtual IDispatcherService DispatcherService { get { return null; } }
        /// <summary>
        /// The base body returns null; in the ViewModelSource subclass these virtual service-typed
        /// properties are overridden to resolve the registered service. Every catch block below
        /// calls MessageBoxService, so error display depends on that override being present.
        /// </summary>
        public virtual IMessageBoxService MessageBoxService { get { return null; } }

        /// <summary>
        /// Used only by UvoziProjekte to choose the archive to import.
        /// </summary>
        public virtual IOpenFileDialogService OpenFileDialogService { get { return null; } }
        /// <summary>
        /// Used by KreirajDokumentIzGrida and handed on to the XML export.
        /// </summary>
        public virtual ISaveFileDialogService SaveFileDialogService { get { return null; } }
        public virtual IDataErrorInfo DataErrorInfo { get { return null; } }


        /// <summary>
        /// Reloads the full project list; it is called again after delete, import and insert so the
        /// grid matches the database. On failure Items1 keeps its previous contents and the error
        /// is shown.
        /// </summary>
        public virtual void LoadProjekti()
        {
            try
            {
                nlog.Info("ProjektiViewModel_LoadProjekti");
                Items1 = DataAccess.PreberiProjekte1();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "ProjektiViewModel_LoadProjekti");
                MessageBoxService.ShowMessage((ex.Message));
            }
        }

        /// <summary>
        /// Deletes only the first selected project, even if more rows are selected. The call passes
        /// true and no document id, which is the whole-project form of BrisanjeProjekta. There is
        /// no try block, so a DataAccess error reaches the caller.
        /// </summary>
        public virtual void IzbrisiProjekt()
        {
            if (SelectedItems.Count > 0)
            {
                nlog.Info($"BrisanjeProjekta_Start_IDPro:{SelectedItems[0]._id}");
                DataAccess.BrisanjeProjekta(SelectedItems[0]._id, true,null);
                nlog.Info("BrisanjeProjekta_Konec");
                LoadProjekti();
            }
        }

        /// <summary>
        /// Deletes one document by calling BrisanjeProjekta with false and the document id. The
        /// project id is taken from SelectedItems element 0, and the guard checks only the document
        /// selection. After deleting it reloads the project list, not Dokumenti.
        /// </summary>
        public virtual void BrisiDokument()
        {
            if (SelectedItemsDok.Count > 0)
            {
                nlog.Info($"BrisanjeDokumenta_Start_IDDok:{SelectedItemsDok[0]._id}");
                DataAccess.BrisanjeProjekta(SelectedItems[0]._id, false, SelectedItemsDok[0]._id);
                nlog.Info("BrisanjeProjekta_Konec");
                LoadProjekti();
            }
        }

        /// <summary>
        /// Copies the first selected document in the database and then reloads the documents of
        /// that document's parent project. The splash screen is opened only when none is active, so
        /// a splash already shown by a caller is reused rather than stacked.
        /// </summary>
        public virtual void KopirajDokument()
        {
            if (SelectedItemsDok.Count > 0)
            {
                try
                {
                    nlog.Info($"KopiranjeDokumenta_Start_IDDok:{SelectedItemsDok[0]._id}");

                    if (!SplashScreenService.IsSplashScreenActive)
                    {
                        SplashScreenService.ShowSplashScreen();
                        SplashScreenService.SetSplashScreenState(Properties.Resources.KopiranjeDokumentaMsgBoxTitle);
                    }

                    DataAccess.KopiranjeDokumenta(SelectedItemsDok[0]._id);
                    nlog.Info("KopiranjeDokumenta_Konec");

                    // The parent id is read from the source document, so the refreshed list is the
                    // one that now holds both the original and the copy.
                    OsveziDokumenteZaProjekt(SelectedItemsDok[0]._id_IDPro_parent);
                }
                catch (Exception ex)
                {
                    // The splash is hidden before the error box appears so the message is not
                    // shown while the splash is still up.
                    if (SplashScreenService.IsSplashScreenActive)
                    {
                        SplashScreenService.HideSplashScreen();
                    }
                    nlog.Error(ex, "KopiranjeDokumenta_Error");
                    MessageBoxService.ShowMessage((ex.Message));
                }
                finally
                {
                    // Runs on success and on failure; the IsSplashScreenActive check keeps a
                    // second hide from being attempted after the catch already hid it.
                    if (SplashScreenService.IsSplashScreenActive)
                    {
                        SplashScreenService.HideSplashScreen();
                    }
                }
            }
        }

        /// <summary>
        /// Export is done entirely by ExportXML.IzvoziDokVXml, which receives the document id,
        /// parent project id, IDDok and the message, splash and save-dialog services. It does
        /// nothing when no document is selected.
        /// </summary>
        public virtual void IzvozDokumentaVXml()
        {
            // Izvoz Dokumenta
            if (SelectedItemsDok.Count > 0)
            {
                // _id_IDPro_parent.Value throws InvalidOperationException when the document has no
                // parent project, and nothing here catches it.
                Boolean LSuccess = ExportXML.IzvoziDokVXml(SelectedItemsDok[0]._id,
                                                           SelectedItemsDok[0]._id_IDPro_parent.Value,
                                                           SelectedItemsDok[0].IDDok,
                                                           MessageBoxService,
                                                           SplashScreenService,
                                                           SaveFileDialogService,
                                                           false,
                                                           null,
                                                           null);
            }
        }

        /// <summary>
        /// Takes a nullable project id and replaces Dokumenti with the result. _OdpriDokumentView
        /// is passed along, so the loaded list depends on which document kind the screen was
        /// configured for.
        /// </summary>
        public virtual void OsveziDokumenteZaProjekt(int? d)
        {
            nlog.Info($"OsveziDokumenteZaProjekt_IDPro:{d}");

            Dokumenti = DataAccess.PreberiDokumenteZaProjekt(d,_OdpriDokumentView);
        }

        /// <summary>
        /// Imports a project from a zip archive the user picks. The first entry is extracted into a
        /// Working folder under the current directory and handed to mFunctions.ImportDocument. The
        /// extracted file is then deleted, the project list reloaded, and the imported project's id
        /// remembered. Cancelling the dialog leaves everything unchanged apart from the two cleared
        /// ids.
        /// </summary>
        public virtual void UvoziProjekte()
        {
            // Holds the archive path first and is later reused for the path of the extracted file.
            string LFullFileName = "";
            // Starts as a fresh object, so the later null check only fails when ImportDocument
            // itself returns null.
            mFunctions.retProjektUvoz LreProjektUvoz = new mFunctions.retProjektUvoz();

            // Cleared through the backing fields, so no change notification is raised; after a
            // cancelled or failed import idProUvozen stays null.
            _idDokUvozen = null;
            _idProUvozen = null;

            try
            {
                nlog.Info("UvozProjekta_Start_PredIzbiroDatoteke");

                OpenFileDialogService.Title = Properties.Resources.ImportXLSServiceTitle;

                // Prikaži DialogBox
                var LDialogResult = OpenFileDialogService.ShowDialog();
                // ShowDialog returns true only when the user confirmed a file.
                if (LDialogResult)
                {
                    nlog.Info("UvozProjekta_Start_IzbranaDatoteka");

                    SplashScreenService.ShowSplashScreen();
                    SplashScreenService.SetSplashScreenState(Properties.Resources.SplashScreenImporting);

                    var LFileInfo = OpenFileDialogService.File;

                    // Rebuilds the full path from directory and file name with a backslash
                    // separator.
                    LFullFileName = string.Format("{0}\\{1}", LFileInfo.DirectoryName, LFileInfo.Name);
                    // Relative to the process working directory, so the extraction folder moves if
                    // the current directory changes.
                    var inputDirectory = string.Format("{0}\\Working", System.Environment.CurrentDirectory);

                    using (ZipFile zip = ZipFile.Read(LFullFileName))
                    {
                        // Only the first entry of the archive is imported; any further entries are
                        // ignored.
                        ZipEntry xlsEntry = zip[0];

                        if (xlsEntry != null)
                        {
                            // The root is normalised to end in exactly one separator so the prefix
                            // test cannot match a sibling folder such as WorkingX. Example:
                            // "C:\app\Working" becomes "C:\app\Working\".
                            var inputRoot = Path.GetFullPath(inputDirectory).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                            // The entry name is resolved to an absolute path. Entry "data.xls"
                            // gives "C:\app\Working\data.xls"; entry "..\a.xls" gives
                            // "C:\app\a.xls".
                            LFullFileName = Path.GetFullPath(Path.Combine(inputRoot, xlsEntry.FileName));

                            // A resolved path outside the Working root, such as "C:\app\a.xls",
                            // fails this case-insensitive prefix test and stops the import with
                            // InvalidDataException before anything is written.
                            if (!LFullFileName.StartsWith(inputRoot, StringComparison.OrdinalIgnoreCase))
                            {
                                throw new InvalidDataException(string.Format("Invalid entry name in archive: {0}", xlsEntry.FileName));
                            }

                            // A file left from an earlier run at the same path is removed first,
                            // so extraction does not meet an existing file of that name.
                            if (System.IO.File.Exists(LFullFileName))
                            {
                                System.IO.File.Delete(LFullFileName);
                            }

                            // Extracts into the Working folder and keeps the entry's relative
                            // name, so the file lands at the path checked above.
                            xlsEntry.ExtractWithPassword(inputDirectory, "ZIP_PASSWORD_PLACEHOLDER");
                            // Local-file form of the import: the file path, false, and an empty
                            // string. UvozDemoProjektov uses the other form, with an empty path,
                            // true and a downloaded file name.
                            LreProjektUvoz =  mFunctions.ImportDocument(LFullFileName, false, string.Empty, SplashScreenService, false);

                            // The extracted copy is removed after a successful import. If
                            // ImportDocument throws, this step is skipped and the file stays until
                            // the next import deletes it at the earlier existence check.
                            if (System.IO.File.Exists(LFullFileName))
                            {
                                System.IO.File.Delete(LFullFileName);
                            }
                        }
                    }

                    nlog.Info("UvozProjekta_ProjektUvozen");

                    // The list is reloaded while the splash is still visible, so the reload time
                    // is covered by it.
                    LoadProjekti();

                    SplashScreenService.HideSplashScreen();

                    if( LreProjektUvoz != null)
                    {
                        // Uses the WPF MessageBox directly rather than MessageBoxService,
                        // inserting the imported project's ProOzn into the localized notice.
                        MessageBox.Show(string.Format(Properties.Resources.UvozProjektaMsgBoxObvestilo, 
                            LreProjektUvoz.ProOzn));

                        // Če je bil projekt uvožen zapomnimo id projekta
                        _idProUvozen = LreProjektUvoz._idPro;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure from file choice onward lands here: it is logged, the splash is
                // hidden and the message is shown. Items1 is not reloaded on this path.
                nlog.Error(ex, "UvozProjekta_Error");

                SplashScreenService.HideSplashScreen();
                MessageBoxService.ShowMessage((ex.Message));
            }
        }


        /// <summary>
        /// Imports a demo project from the web. It opens the item search dialog set to web data,
        /// demo mode and EUR for the master web configuration. If the dialog leaves a marked
        /// document id, the document is downloaded, imported and the list reloaded.
        /// </summary>
        public virtual void UvozDemoProjektov()
        {
            mFunctions.retProjektUvoz LreProjektUvoz = new mFunctions.retProjektUvoz();

            _idDokUvozen = null;
            _idProUvozen = null;

            // The connection is used here only to read the master PRTWPF_Web row.
            var db = mFunctions.SQLConnection();

            try
            {
                // Created through ViewModelSource so the dialog view model gets its services;
                // setting ParentViewModel lets it reach this screen.
                var LSeznamPostavkIsciView = ViewModelSource.Create(() => new PopisSeznamPostavkIsciViewModel());
                ((ISupportParentViewModel)LSeznamPostavkIsciView).ParentViewModel = this;
                LSeznamPostavkIsciView.IzvorPodatkov = "Web";
                LSeznamPostavkIsciView.DemoPodatki = "1";
                LSeznamPostavkIsciView.idsValSource = "EUR";

                // FirstOrDefault yields null when no row has isMaster set; the next line then
                // throws NullReferenceException, which the catch below shows as a message.
                var LDB_PRTWPF_Web = db.Table<PRTWPF_Web>().Where(s => s.isMaster == true).FirstOrDefault();
                LSeznamPostavkIsciView.PRTWPF_Web_id = LDB_PRTWPF_Web._id;

                UICommand LDialogOK = new UICommand { Caption = "OK", IsCancel = false, IsDefault = true };
                UICommand LDialogCancel = new UICommand { Id = MessageBoxResult.Cancel, Caption = Properties.Resources.dialPrintPrt_Nivo_GumbCancel.ToString(), IsCancel = true, IsDefault = false };

                // The decision below rests on OznacenIdDok of the dialog view model, not on the
                // command returned by ShowDialog, so closing the dialog imports whatever id it
                // left marked.
                var LreDialogResult = DialogSeznamPostavkIsci.ShowDialog(null/*dialogCommands*/, Properties.Resources.SeznamPostavkIsci.ToString(), LSeznamPostavkIsciView);
                 
                if (!string.IsNullOrEmpty(LSeznamPostavkIsciView.OznacenIdDok))
                {
                    SplashScreenService.ShowSplashScreen();
                    SplashScreenService.SetSplashScreenState(Properties.Resources.SplashScreenImporting);

                    string LFullFileName = string.Empty;
                    // Convert.ToInt32 throws FormatException for a non-numeric id, which is caught
                    // below. The returned file name is passed to the import as its third argument
                    // together with the true flag.
                    LFullFileName = DataAccess.WebApi_PrenosDemoDokumenta(Convert.ToInt32(LSeznamPostavkIsciView.OznacenIdDok));
                    LreProjektUvoz = mFunctions.ImportDocument(string.Empty, true , LFullFileName, SplashScreenService, false);

                    LoadProjekti();

                    // Hidden only when active, because ImportDocument also receives the splash
                    // service.
                    if (SplashScreenService.IsSplashScreenActive)
                    {
                        SplashScreenService.HideSplashScreen();
                    }

                    if (LreProjektUvoz != null)
                    {
                        MessageBox.Show(string.Format(Properties.Resources.UvozProjektaMsgBoxObvestilo,
                            LreProjektUvoz.ProOzn));

                        // Če je bil projekt uvožen zapomnimo id projekta
                        _idProUvozen = LreProjektUvoz._idPro;
                    }
                }
            }
            catch (Exception ex)
            {
                // Covers failures in the dialog setup, the download and the import alike; the
                // splash is hidden first so the message is visible.
                if (SplashScreenService.IsSplashScreenActive)
                {
                    SplashScreenService.HideSplashScreen();
                }

                nlog.Error(ex, "SeznamPostavk-Isci - uvoz DemoDok");
                MessageBoxService.ShowMessage((ex.Message));
            }
        }

        /// <summary>
        /// Exports the passed grid view to a file the user names. akcija is both the dialog's
        /// default extension and the selector of the export method, and the comparisons are exact
        /// and case-sensitive. "pdf", "xls" and "docx" each write a file, while "PDF" or any other
        /// value shows the dialog but writes nothing.
        /// </summary>
        public virtual void KreirajDokumentIzGrida(TableView t, string akcija)
        {
            try
            {
                SaveFileDialogService.Title = Properties.Resources.IzvoziDokumentIzGridaInTreeViewServiceTitle;
                SaveFileDialogService.DefaultExt = akcija;

                bool LDialogOK = SaveFileDialogService.ShowDialog();
                if(LDialogOK)
                {
                    nlog.Info($"KreirajDokumentIzGrida_Start_Grid:{t.Name}");

                    // The full path chosen in the save dialog, used unchanged by whichever export
                    // runs.
                    var LPath = SaveFileDialogService.GetFullFileName();

                    if (akcija == "pdf")
                    {
                        t.ExportToPdf(LPath);
                    }
                    if (akcija == "xls")
                    {
                        t.ExportToXls(LPath);
                    }
                    if (akcija == "docx")
                    {
                        t.ExportToDocx(LPath);
                    }

                    nlog.Info("KreirajDokumentIzGrida_Konec");
                }
            }
            catch (Exception ex)
            {
  
                // Logs the grid name with the error so a failed export can be traced to the grid
                // it came from.
                nlog.Error(ex, $"KreirajDokumentIzGrida_Error_Grid:{t.Name}");
                MessageBoxService.ShowMessage((ex.Message));
            }
        }

        /// <summary>
        /// Creates a project through the input dialog. The dialog view model gets the language and
        /// currency lists, the application culture as language, and that language's default
        /// currency from settings. On confirmation the project row and its description row are
        /// inserted in one transaction, then the list is reloaded and focus moves to the last row.
        /// </summary>
        public virtual void VpisiNovProjekt()
        {
           
            try
            {
                nlog.Info("Začetek vpisa novega projekta");

                var LProjektiVnosView = ViewModelSource.Create(() => new ProjektiVnos_WindowViewModel());
                
                LProjektiVnosView.lJeziki = DataAccess.PreberiJezike();
                LProjektiVnosView.lValute = DataAccess.PreberiValute();
                LProjektiVnosView.sJezik = (App.Current as App).pCulture.ToString();
                LProjektiVnosView.sValuta = mFunctions.VrniDefaultNastavitev("Jezik",
                                                                             LProjektiVnosView.sJezik,
                                                                             "Valuta");

                // Execute is empty because the dialog returns the chosen command itself.
                // CanExecute keeps the button disabled while any of Ozn, KrOpis, sJezik, sValuta
                // or Opis reports a validation error. The non-short-circuit & evaluates all five
                // checks each time but gives the same result as &&.
                UICommand LDialogVpisi = new UICommand
                {
                    Caption = Properties.Resources.VnosProjektaVpisiProjekt.ToString(),
                    IsCancel = false,
                    IsDefault = true,
                    Command = new DelegateCommand<CancelEventArgs>(
                        x => {  },
                        x => LProjektiVnosView.HasError(m => m.Ozn)==false & LProjektiVnosView.HasError(m => m.KrOpis) == false
                        & LProjektiVnosView.HasError(m => m.sJezik) == false 
                        & LProjektiVnosView.HasError(m => m.sValuta) == false
                        & LProjektiVnosView.HasError(m => m.Opis) == false
                        )

                };

                UICommand LDialogCancel = new UICommand { Id = MessageBoxResult.Cancel, 
                                                          Caption = Properties.Resources.dialPrintPrt_Nivo_GumbCancel.ToString(), 
                                                          IsCancel = true, 
                                                          IsDefault = false };

                // Named arguments pass both commands, so the dialog shows the confirm and cancel
                // buttons and returns the one pressed.
                var LReturn = DialogVnosProjekta.ShowDialog(dialogCommands: new List<UICommand> { LDialogVpisi, LDialogCancel },
                                                               title: Properties.Resources.ProjektiVnosTitle.ToString(),
                                                               viewModel: LProjektiVnosView );

                // Reference comparison with the confirm command; cancel or closing the window
                // yields another value, and nothing is written.
                if(LReturn == LDialogVpisi )
                {
                    Prt_Pro LPrt_Pro = new Prt_Pro();
                    LPrt_Pro.Ozn = LProjektiVnosView.Ozn;
                    LPrt_Pro.Url = LProjektiVnosView.Url;
                    LPrt_Pro.Opmb = LProjektiVnosView.Opomba;

                    LPrt_Pro.Logo = LProjektiVnosView.Logo;
                    LPrt_Pro.LogoMin = LProjektiVnosView.LogoMin;
                    LPrt_Pro.Sli = LProjektiVnosView.Sli;
                    LPrt_Pro.SliMin = LProjektiVnosView.SliMin;

                    // The import date is stored as a string in the current culture's date format.
                    LPrt_Pro._DatUvoza = DateTime.Now.ToString();
                    // Language and currency codes are stored upper-case, so "sl" from the culture
                    // becomes "SL".
                    LPrt_Pro.IDS_Jez_SourceID = LProjektiVnosView.sJezik.ToUpper();
                    LPrt_Pro.IDS_Val_SourceID = LProjektiVnosView.sValuta.ToUpper();

                    // Each project receives a new random GUID string as its key.
                    LPrt_Pro.Kljuc = Guid.NewGuid().ToString();

                    var db = mFunctions.SQLConnection();
                    // Both inserts run in one transaction, so a failure in the second leaves no
                    // project without a description.
                    db.BeginTransaction();
                    try
                    {
                        int LInsert = db.Insert(LPrt_Pro);

                        // The new project's id is taken as the highest _id in the table, read on
                        // the same connection inside the transaction; this holds only while new
                        // rows receive the largest _id.
                        var LGetNew_Prt_Pro = db.Table<Prt_Pro>().OrderByDescending(s => s._id).FirstOrDefault();

                        // Zapišem še opis projekta
                        PRT_Pro_TXT LPRT_Dok_TXT = new PRT_Pro_TXT();
                        LPRT_Dok_TXT.IDS_Jez_SourceID = LProjektiVnosView.sJezik.ToUpper();
                        LPRT_Dok_TXT.Opis = LProjektiVnosView.Opis;
                        LPRT_Dok_TXT.KrOpis = LProjektiVnosView.KrOpis;

                        // Links the description to the project through _IDPro_parent, with the
                        // language code upper-cased the same way as on the project.
                        LPRT_Dok_TXT._IDPro_parent = LGetNew_Prt_Pro._id;
                        db.Insert(LPRT_Dok_TXT);

                        db.Commit();
                    }

                    catch (Exception ex)
                    {
                        db.Rollback();
                        // Rolls back, then rethrows keeping only the message text; the outer catch
                        // logs and shows it.
                        throw new Exception(ex.Message);
                    }

                    finally
                    {
                        // The connection is closed on every path, after commit or after rollback.
                        db.Close();
                    }

                    LoadProjekti();
                    // After the reload, focus moves to the last row of the project grid.
                    GridControlServicePrtPro.MoveLast();
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Vpis novega projekta");
                MessageBoxService.ShowMessage((ex.Message));
            }

        }

        /// <summary>
        /// Creates a document under the first selected project. It fills the dialog with the
        /// project's language and currency and the VAT default for that language. On confirmation
        /// it builds a Prt_Dok from the dialog and the stored default values, then inserts the
        /// document and its description in one transaction and refreshes the project's documents.
        /// </summary>
        public virtual void VpisiNovDokument()
        {
            try
            {
                nlog.Info("Začetek vpisa novega dokumenta");

                // Without a selected project the localized error is thrown straight into this
                // method's catch, which shows it; no dialog opens.
                if (SelectedItems == null || SelectedItems.Count == 0)
                {
                    throw new Exception(Properties.Resources.VnosDokumentaErrNiProjekta.ToString());
                }

                var LDokumentVnosView = ViewModelSource.Create(() => new DokumentVnos_WindowViewModel());

 
                LDokumentVnosView.lJeziki = DataAccess.PreberiJezike();
                LDokumentVnosView.lValute = DataAccess.PreberiValute();

                // Privzamem jezik in valuto od projekta
                if (SelectedItems != null)
                {
                    // The project's language is used when set, otherwise the application culture;
                    // the currency falls back to an empty string, which the validation on sValuta
                    // then has to handle.
                    LDokumentVnosView.sJezik = (string.IsNullOrEmpty(SelectedItems[0].IDS_Jez_SourceID)) ? (App.Current as App).pCulture.ToString() : SelectedItems[0].IDS_Jez_SourceID.ToString();
                    LDokumentVnosView.sValuta = (string.IsNullOrEmpty(SelectedItems[0].IDS_Val_SourceID)) ? string.Empty : SelectedItems[0].IDS_Val_SourceID.ToString();
                }

                string LDdProc = mFunctions.VrniDefaultNastavitev("Jezik",
                                                                  LDokumentVnosView.sJezik,
                                                                  "ProcDDV").ToString();

                // An empty setting gives 0, otherwise the string is parsed with the current
                // culture, so "22" becomes 22.
                LDokumentVnosView.DdvProcLas = string.IsNullOrEmpty(LDdProc) == true ? 0 : Convert.ToDecimal(LDdProc);

                // Same confirm-button rule as for projects, over the document fields Ozn, KrOpis,
                // sJezik, Opis and sValuta.
                UICommand LDialogVpisi = new UICommand
                {
                    Caption = Properties.Resources.VnosDokumentaVpisiDokument.ToString(),
                    IsCancel = false,
                    IsDefault = true,
                    Command = new DelegateCommand<CancelEventArgs>(
                        x => {  },
                        x => LDokumentVnosView.HasError(m => m.Ozn) == false & LDokumentVnosView.HasError(m => m.KrOpis) == false
                        & LDokumentVnosView.HasError(m => m.sJezik) == false
                        & LDokumentVnosView.HasError(m => m.Opis) == false
                        & LDokumentVnosView.HasError(m => m.sValuta) == false)
                };

                UICommand LDialogCancel = new UICommand
                {
                    Id = MessageBoxResult.Cancel,
                    Caption = Properties.Resources.dialPrintPrt_Nivo_GumbCancel.ToString(),
                    IsCancel = true,
                    IsDefault = false
                };

                var LReturn = DialogVnosDokumenta.ShowDialog(dialogCommands: new List<UICommand> { LDialogVpisi, LDialogCancel },
                                                               title: "",
                                                               viewModel: LDokumentVnosView);

                if (LReturn == LDialogVpisi)
                {

                    Prt_Dok LPrt_Dok = new Prt_Dok();

                    // The document belongs to the first selected project, the same one used for
                    // the defaults above.
                    LPrt_Dok._id_IDPro_parent = SelectedItems[0]._id;

                    LPrt_Dok.Pon_Ozn = LDokumentVnosView.Ozn;
                    LPrt_Dok.Pon_Opmb_Pon = LDokumentVnosView.Opomba;
                    // The document logo takes the dialog's LogoMin value.
                    LPrt_Dok.Logo = LDokumentVnosView.LogoMin;

                    LPrt_Dok.DatumUvoza = DateTime.Now.ToString();
                    LPrt_Dok.IDS_Jez_SourceID = LDokumentVnosView.sJezik.ToUpper();
                    LPrt_Dok.IDS_Val_SourceID = LDokumentVnosView.sValuta.ToUpper();

                    // Both VAT fields start with the same percentage taken from the dialog.
                    LPrt_Dok.DdvProc = LDokumentVnosView.DdvProcLas;
                    LPrt_Dok.DdvProcLas = LDokumentVnosView.DdvProcLas;

                    LPrt_Dok.Guid = Guid.NewGuid();

                    //Defaulti
                    string StDecCena = mFunctions.VrniDefaultNastavitev("StDecCena", null, null);
                    string StDecKol = mFunctions.VrniDefaultNastavitev("StDecKol", null, null);
                    string StDecVred = mFunctions.VrniDefaultNastavitev("StDecVred", null, null);

                    // The decimal-place defaults follow the same rule: empty or missing gives 0,
                    // otherwise parsed with the current culture.
                    LPrt_Dok.StDecCena = string.IsNullOrEmpty(StDecCena) == true ? 0 : Convert.ToDecimal(StDecCena);
                    LPrt_Dok.StDecKol = string.IsNullOrEmpty(StDecKol) == true ? 0 : Convert.ToDecimal(StDecKol);
                    LPrt_Dok.StDecVred = string.IsNullOrEmpty(StDecVred) == true ? 0 : Convert.ToDecimal(StDecVred);

                    ObservableCollection<PRTWPF_Def_Values> LDefaultValueObservable = VpisDefaultVrednosti.PreberiSeznamDefVrednosti();

                    // Each field takes the ValueStr of the first default row with a given
                    // ValueType (1 to 8, and 16). If a type has no row or its ValueStr is null,
                    // ToString throws NullReferenceException and the document is not created, so
                    // all nine types must be present.
                    LPrt_Dok.PoslPar_Pon_Naziv = LDefaultValueObservable.Where(s => s.ValueType == 1).Select(d => d.ValueStr).FirstOrDefault().ToString();
                    LPrt_Dok.PoslPar_Pon_Kraj = LDefaultValueObservable.Where(s => s.ValueType == 2).Select(d => d.ValueStr).FirstOrDefault().ToString();
                    LPrt_Dok.PoslPar_Pon_IDDDV = LDefaultValueObservable.Where(s => s.ValueType == 3).Select(d => d.ValueStr).FirstOrDefault().ToString();
                    LPrt_Dok.PoslPar_Pon_TRR = LDefaultValueObservable.Where(s => s.ValueType == 4).Select(d => d.ValueStr).FirstOrDefault().ToString();

                    LPrt_Dok.Izdelal = LDefaultValueObservable.Where(s => s.ValueType == 5).Select(d => d.ValueStr).FirstOrDefault().ToString();
                    LPrt_Dok.Kraj = LDefaultValueObservable.Where(s => s.ValueType == 6).Select(d => d.ValueStr).FirstOrDefault().ToString();

                    LPrt_Dok.PodpIzv = LDefaultValueObservable.Where(s => s.ValueType == 7).Select(d => d.ValueStr).FirstOrDefault().ToString();
                    LPrt_Dok.PodpIzvNaziv = LDefaultValueObservable.Where(s => s.ValueType == 8).Select(d => d.ValueStr).FirstOrDefault().ToString();

                    LPrt_Dok.VrsCena = LDefaultValueObservable.Where(s => s.ValueType == 16).Select(d => d.ValueStr).FirstOrDefault().ToString();

                    var db = mFunctions.SQLConnection();
                    db.BeginTransaction();
                    try
                    {
                        // Poiscem vrednost
                        var LGetIDNivo = db.Query<Prt_Nivo>("select seq as IDNivo from sqlite_sequence where name='PRT_Dok'").FirstOrDefault();
                        int LIDNivo;

                        // A missing sequence row, a null value or 0 all mean no document has been
                        // numbered yet, so numbering starts at 1.
                        if (LGetIDNivo == null || LGetIDNivo.IDNivo == null || LGetIDNivo.IDNivo == 0)
                        {
                            LIDNivo = 1;
                        }
                        else
                        {
                            LIDNivo = LGetIDNivo.IDNivo.Value + 1;
                        }

                        LPrt_Dok.IDDok = LIDNivo;

                        int LInsert = db.Insert(LPrt_Dok);

                        // Zapišem še opis dokumenta
                        PRT_Dok_TXT LPRT_Dok_TXT = new PRT_Dok_TXT();
                        LPRT_Dok_TXT.IDS_Jez_SourceID = LDokumentVnosView.sJezik.ToUpper();
                        LPRT_Dok_TXT.Opis = LDokumentVnosView.Opis;
                        LPRT_Dok_TXT.KrOpis = LDokumentVnosView.KrOpis;

                        // The description is linked by this predicted number, so it points at the
                        // new document only when the id SQLite assigns on insert equals seq plus
                        // one.
                        LPRT_Dok_TXT._id_IDDok_parent = LIDNivo;
                        db.Insert(LPRT_Dok_TXT);

                        db.Commit();
                    }

                    catch (Exception ex)
                    {
                        db.Rollback();
                        // Same rollback and message-only rethrow as for projects.
                        throw new Exception(ex.Message);
                    }

                    finally
                    {
                        db.Close();
                    }

                    // Reloads the selected project's documents and moves focus to the last
                    // document row.
                    OsveziDokumenteZaProjekt(SelectedItems[0]._id);
                    GridControlServicePrtDok.MoveLast();

                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "Vpis novega dokumenta");
                MessageBoxService.ShowMessage((ex.Message));
            }

        }

        /// <summary>
        /// Saves an edited document row. The row is cast to Prt_Dok, so another row type throws
        /// InvalidCastException into the catch. Prt_Dok_Update receives _ProjektUpdateOpisov, and
        /// the documents of the row's project are then read again.
        /// </summary>
        public virtual void gridDok_cellValueChanged(Object row)
        {
            try
            { 
                Prt_Dok LPrt_Pro = new Prt_Dok();
                LPrt_Pro = (Prt_Dok)row;
                int? LIDPro = LPrt_Pro._id_IDPro_parent;

                DataAccess.Prt_Dok_Update(LPrt_Pro, _ProjektUpdateOpisov);

                DataAccess.PreberiDokumenteZaProjekt(LIDPro, _OdpriDokumentView);

            }
            catch (Exception ex)
            {
                // The log entry records the id of the first selected document.
                nlog.Error(ex, $"gridDok_cellValueChanged_error_IdDok:{SelectedItemsDok[0]._id}");
                MessageBoxService.ShowMessage((ex.Message));
            }
        }

        // Odpremo ponudbo
        public virtual void OdpriPonudbo()
        {
            // Opens the offer screen for the first selected document and project. It loads the
            // level data before navigating, and it does not touch the splash screen or the
            // remembered ids.
            var LPonudbeVM = ViewModelSource.Create(() => new PonudbeViewModel());

            LPonudbeVM.SelectedItemsDok = SelectedItemsDok[0];
            LPonudbeVM.SelectedItems = SelectedItems[0];

            // PreberiPrtNivo runs before navigation, so the offer screen opens with its data
            // already loaded.
            LPonudbeVM.PreberiPrtNivo();

            ((ISupportParentViewModel)LPonudbeVM).ParentViewModel = this;

            // Navigates to PonudbeView, passing the prepared view model and this view model as
            // parent.
            NavigationService1.Navigate("PonudbeView", LPonudbeVM, "ss", this, true);
        }

        // Odpremo dokument
        public virtual void OdpriDokument()
        {
            // Remembers the selected document and project through the backing fields, without
            // change notification, before the target screen is opened.
            _idDokUvozen = null;
            _idProUvozen = null;

            _idDokUvozen = SelectedItemsDok[0]._id;
            _idProUvozen = SelectedItems[0]._id;

            // The splash covers data preparation. Each branch hides it just before navigating;
            // when _OdpriDokumentView matches none of "Ponudba", "Situacija1" or "Popis", no
            // branch runs and the splash stays shown.
            SplashScreenService.ShowSplashScreen();
            SplashScreenService.SetSplashScreenState(Properties.Resources.ProjektiPregledDokumentovPripravaPodatkov);

            // Exact string comparisons; the value comes from OsveziDokumenteZaPrviDok or the
            // OdpriDokumentView setter.
            if (_OdpriDokumentView == "Ponudba")
            {
                var LPonudbeVM = ViewModelSource.Create(() => new PonudbeViewModel());
                LPonudbeVM.SelectedItemsDok = SelectedItemsDok[0];
                LPonudbeVM.SelectedItems = SelectedItems[0];

                LPonudbeVM.PreberiPrtNivo();

                if (SplashScreenService.IsSplashScreenActive)
                {
                    SplashScreenService.HideSplashScreen();
                }

                ((ISupportParentViewModel)LPonudbeVM).ParentViewModel = this;

                NavigationService1.Navigate("PonudbeView", LPonudbeVM, "ss", this, true);
            }

            if (_OdpriDokumentView == "Situacija1")
            {
                var LSituacijeVM = ViewModelSource.Create(() => new SituacijeViewModel());
                // The situations screen gets ids plus the whole selection collections, unlike the
                // other two branches, which pass only element 0.
                LSituacijeVM.IdDok_Parent = SelectedItemsDok[0]._id;
                LSituacijeVM.IdPro = SelectedItemsDok[0]._id_IDPro_parent;

                LSituacijeVM.SelectedItemsDokParent = SelectedItemsDok;
                LSituacijeVM.SelectedItemsPrt_Pro = SelectedItems;

                // For situations the toggle is enabled exactly when the Popis licence is active.
                if (!(App.Current as App).LicencaPopisAktivna)
                {
                    LSituacijeVM.ToggleSwitchEnabled = false;
                }
                else
                {
                    LSituacijeVM.ToggleSwitchEnabled = true;
                }

                // Situations are read before the splash is hidden, so loading time stays covered.
                LSituacijeVM.PreberiSituacije();

                if (SplashScreenService.IsSplashScreenActive)
                {
                    SplashScreenService.HideSplashScreen();
                }

                ((ISupportParentViewModel)LSituacijeVM).ParentViewModel = this;

                NavigationService1.Navigate("SituacijeView", LSituacijeVM, "ss", this, true);
            }

            if (_OdpriDokumentView == "Popis")
            {
                var LPopisiVM = ViewModelSource.Create(() => new PopisiViewModel());
                LPopisiVM.SelectedItemsDok = SelectedItemsDok[0];
                LPopisiVM.SelectedItems = SelectedItems[0];

                // Levels are read with false, then attributes are set for the selected document,
                // before the screen is shown.
                LPopisiVM.PreberiPrtNivo(false);
                LPopisiVM.NastaviAtribute(SelectedItemsDok[0]._id);

                if (SplashScreenService.IsSplashScreenActive)
                {
                    SplashScreenService.HideSplashScreen();
                }

                // With the licence active the toggle is always enabled. Without it, only documents
                // with Dok_demo equal to 1 get an enabled toggle; any other Dok_demo value
                // disables it.
                if (!(App.Current as App).LicencaPopisAktivna)
                {
                    if (SelectedItemsDok[0].Dok_demo == 1)
                    {
                        LPopisiVM.ToggleSwitchEnabled = true;
                    }
                    else
                    {
                        LPopisiVM.ToggleSwitchEnabled = false;
                    }
                }
                else
                {
                    LPopisiVM.ToggleSwitchEnabled = true;
                }

                ((ISupportParentViewModel)LPopisiVM).ParentViewModel = this;

                NavigationService1.Navigate("PopisiView", LPopisiVM, "ss", this, true);
            }

        }

        /// <summary>
        /// Backing fields of the bound properties below; OsveziDokumenteZaPrviDok writes several of
        /// them directly, and those writes raise no change notification.
        /// </summary>
        private bool _ProjektDodajanjeMenuVisible;
        private bool _ProjektPopisListBoxEnabled;
        private bool _ProjektPonudbaListBoxEnabled;
        private bool _ProjektSituacijaListBoxEnabled;
        /// <summary>
        /// Document kind shared by OsveziDokumenteZaProjekt, which passes it to DataAccess, and
        /// OdpriDokument, which branches on it.
        /// </summary>
        private string _OdpriDokumentView;
        private string _BarvaAdorner;
        private bool _isReadonly;
        private bool _isProjektReadonly;
        private bool _LahkoUrejamSliko;
        private System.Windows.Visibility _ListBoxItemSituacijaVisible;
        private System.Windows.Visibility _ListBoxItemPopisVisible;
        private System.Windows.Visibility _ListBoxItemPonudbaVisible;
        private int _ListboxEditDefaultItem;
        /// <summary>
        /// Passed as the second argument to both Prt_Pro_Update and Prt_Dok_Update when a grid cell
        /// changes.
        /// </summary>
        private bool _ProjektUpdateOpisov;
        private string _pEditBarva;
        /// <summary>
        /// Starts true from the constructor; the setter raises notification so bound editors
        /// update.
        /// </summary>
        public virtual bool isReadonly
        {
            get { return _isReadonly; }
            set { _isReadonly = value; this.RaisePropertyChanged(x => x.isReadonly); }
        }
        public virtual bool isProjektReadonly
        {
            get { return _isProjektReadonly; }
            set { _isProjektReadonly = value; this.RaisePropertyChanged(x => x.isProjektReadonly); }
        }
        public virtual bool LahkoUrejamSliko
        {
            get { return _LahkoUrejamSliko; }
            set { _LahkoUrejamSliko = value; this.RaisePropertyChanged(x => x.LahkoUrejamSliko); }
        }
        /// <summary>
        /// Setting this through the property changes which screen OdpriDokument opens and is
        /// announced to the view; OsveziDokumenteZaPrviDok sets the same field without
        /// notification.
        /// </summary>
        public virtual string OdpriDokumentView
        {
            get { return _OdpriDokumentView; }
            set { _OdpriDokumentView = value; this.RaisePropertyChanged(x => x.OdpriDokumentView); }
        }
        public virtual bool ProjektDodajanjeMenuVisible
        {
            get { return _ProjektDodajanjeMenuVisible; }
            set { _ProjektDodajanjeMenuVisible = value; this.RaisePropertyChanged(x => x.ProjektDodajanjeMenuVisible); }
        }
        public virtual bool ProjektPopisListBoxEnabled
        {
            get { return _ProjektPopisListBoxEnabled; }
            set { _ProjektPopisListBoxEnabled = value; this.RaisePropertyChanged(x => x.ProjektPopisListBoxEnabled); }
        }
        public virtual bool ProjektPonudbaListBoxEnabled
        {
            get { return _ProjektPonudbaListBoxEnabled; }
            set { _ProjektPonudbaListBoxEnabled = value; this.RaisePropertyChanged(x => x.ProjektPonudbaListBoxEnabled); }
        }
        public virtual bool ProjektSituacijaListBoxEnabled
        {
            get { return _ProjektSituacijaListBoxEnabled; }
            set { _ProjektSituacijaListBoxEnabled = value; this.RaisePropertyChanged(x => x.ProjektSituacijaListBoxEnabled); }
        }
        public virtual System.Windows.Visibility ListBoxItemSituacijaVisible
        {
            get { return _ListBoxItemSituacijaVisible; } 
            set { _ListBoxItemSituacijaVisible = value; this.RaisePropertyChanged(x => x.ListBoxItemSituacijaVisible); }
        }
        public virtual System.Windows.Visibility ListBoxItemPopisVisible
        {
            get { return _ListBoxItemPopisVisible; } 
            set { _ListBoxItemPopisVisible = value; this.RaisePropertyChanged(x => x.ListBoxItemPopisVisible);  }
        }
        public virtual System.Windows.Visibility ListBoxItemPonudbaVisible
        {
            get { return _ListBoxItemPonudbaVisible; }
            set { _ListBoxItemPonudbaVisible = value; this.RaisePropertyChanged(x => x.ListBoxItemPonudbaVisible); }
        }
        public virtual string BarvaAdorner
        {
            get { return _BarvaAdorner; }
            set { _BarvaAdorner = value; this.RaisePropertyChanged(x => x.BarvaAdorner); }
        }
        public virtual int ListboxEditDefaultItem
        {
            get { return _ListboxEditDefaultItem; }
            set { _ListboxEditDefaultItem = value; this.RaisePropertyChanged(x => x.ListboxEditDefaultItem); }
        }

        /// <summary>
        /// Value forwarded to the update calls made when project or document cells change.
        /// </summary>
        public virtual bool ProjektUpdateOpisov
        {
            get { return _ProjektUpdateOpisov; }
            set { _ProjektUpdateOpisov = value; this.RaisePropertyChanged(x => x.ProjektUpdateOpisov); }
        }

        /// <summary>
        /// Edit colour, set to "Khaki" in the constructor.
        /// </summary>
        public virtual string pEditBarva
        {
            get { return _pEditBarva; }
            set { _pEditBarva = value; this.RaisePropertyChanged(x => x.pEditBarva); }
        }

        /// <summary>
        /// Set by OdpriDokument to the opened document and cleared by both import methods.
        /// </summary>
        private int? _idDokUvozen;

        public virtual int? idDokUvozen
        {
            get { return _idDokUvozen; }
            set { _idDokUvozen = value; this.RaisePropertyChanged(x => x.idDokUvozen); }
        }

        /// <summary>
        /// Set to the imported project's id after a successful import, and to the opened project's
        /// id by OdpriDokument.
        /// </summary>
        private int? _idProUvozen;

        public virtual int? idProUvozen
        {
            get { return _idProUvozen; }
            set { _idProUvozen = value; this.RaisePropertyChanged(x => x.idProUvozen); }
        }
        /// <summary>
        /// Configures the screen for one document kind. It stores SelectedItem as the kind, loads
        /// documents for the first project, and puts the first project and its first document into
        /// the selections. It then copies the menu and list flags into backing fields, which raise
        /// no notification. Items1 must be loaded beforehand, otherwise the selections stay empty.
        /// </summary>
        public virtual void OsveziDokumenteZaPrviDok(bool DodajanjeMenuVisible, 
                                                     bool ListBoxItemPopisVisible,
                                                     bool ListBoxItemPonudbaVisible, 
                                                     string SelectedItem, 
                                                     int DefaultListEditItem, 
                                                     bool UrejanjeOpisovTXT,
                                                     bool ListBoxItemSituacijaVisible)
        {

            _OdpriDokumentView = SelectedItem;

            if (Items1 != null && Items1.Count > 0)
            {
                int? LIDPro = Items1[0]._id;
                OsveziDokumenteZaProjekt(LIDPro);

                // Add appends, so if SelectedItems already holds a project, element 0, which the
                // commands read, stays the earlier one.
                SelectedItems.Add(Items1[0]);

                // Dokumenti was just reloaded for Items1 element 0, so the added document belongs
                // to that project.
                if (Dokumenti != null && Dokumenti.Count > 0)
                {
                    SelectedItemsDok.Add(Dokumenti[0]);
                }
            }

            _ProjektDodajanjeMenuVisible = DodajanjeMenuVisible;

            _ListboxEditDefaultItem = DefaultListEditItem;
            _ProjektPopisListBoxEnabled = ListBoxItemPopisVisible;
            _ProjektPonudbaListBoxEnabled = ListBoxItemPonudbaVisible;
            _ProjektSituacijaListBoxEnabled = ListBoxItemSituacijaVisible;

            _ProjektUpdateOpisov = UrejanjeOpisovTXT;

            // "Popis" gets its own adorner colour, and every other kind gets the second one.
            if (SelectedItem == "Popis")
            {
                _BarvaAdorner = "#FF85983F";

                // Without the Popis licence the add menu stays hidden for Popis, whatever
                // DodajanjeMenuVisible asked for.
                if (!(App.Current as App).LicencaPopisAktivna)
                {
                    _ProjektDodajanjeMenuVisible = false;
                }
            }
            else
            {
                _BarvaAdorner = "#FC386389";
            }
        }

        /// <summary>
        /// Saves an edited project row through Prt_Pro_Update with _ProjektUpdateOpisov. The list
        /// is not reloaded afterwards, and a row of another type fails the cast and ends in the
        /// catch.
        /// </summary>
        public virtual void gridPrtPro_CellValueChanged(Object row) 
        {
            try
            {
                DataAccess.Prt_Pro_Update((Prt_Pro)row, _ProjektUpdateOpisov);
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "grdiNivo_CellValueChanged_Error");
                MessageBoxService.ShowMessage((ex.Message));
            }

        }

        public virtual void UrejanjeProjektovToggleSwitchChanged(object parameter)
        {
            var e = parameter as DevExpress.Xpf.Editors.EditValueChangedEventArgs;
        }

    }
}
