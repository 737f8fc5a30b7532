/*
 * Backs a DevExpress POCO view that lists the situation documents (document type 60) under one
 * parent document and project, and lets the user add, edit, delete, change phase, export and
 * import them. The shared state is the project and parent ids (IdPro, IdDok_Parent) plus the grid
 * selections (SelectedItemsDok, SelectedItemsDokParent, SelectedItemsPrt_Pro), so these must be
 * set before the commands run. Edits go through the dialog in VpisEditSituacije, which writes
 * Prt_Dok and PRT_Dok_TXT rows in a SQLite transaction. For edits, SpremeniStatusSituacije then
 * applies the phase change, and PreberiSituacije reloads Dokumenti afterwards. Phase values 610 to
 * 640 gate what is allowed: a new entry or an import is refused while any sibling situation is in
 * phase 610, 620 or 630, and a row in phase 640 cannot be deleted or saved from the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using SQLite;
using DevExpress.Xpf.Grid;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using System.ComponentModel;
using System.Collections.ObjectModel;
using RestSharp;
using Newtonsoft.Json.Linq;
using DevExpress.Mvvm.POCO;
using System.IO;
using Ionic.Zip;
using GemBox.Spreadsheet;
using DevExpress.Data.Filtering;

namespace EltaNix.Views {
    /// <summary>
    /// The POCO attribute lets ViewModelSource generate a subclass that adds change notification to
    /// the virtual auto-properties and supplies the virtual service properties, so instances must
    /// come from Create or ViewModelSource.Create rather than plain new.
    /// </summary>
    [POCOViewModel]
    public class SituacijeViewModel : BaseViewModel {
        #region NLog_implement
        //Inicializiranje NLog
        private static readonly NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();
        #endregion
        /// <summary>
        /// Three phase lists are loaded with the same filter. lPRT_S_FazaGrid and lPRT_S_FazaVGrid
        /// are later replaced by the allowed transitions after a status change, while this one
        /// keeps the full list.
        /// </summary>
        public virtual ObservableCollection<PRT_S_Faza> lPRT_S_FazaGridView { get; set; }
        private ObservableCollection<PRT_S_Faza> _lPRT_S_FazaGrid;
        public ObservableCollection<PRT_S_Faza> lPRT_S_FazaGrid {
            get { return _lPRT_S_FazaGrid; }
            set { _lPRT_S_FazaGrid = value; this.RaisePropertyChanged(x => x.lPRT_S_FazaGrid); }
        }
        
        public virtual ObservableCollection<PRT_S_Tip> lPRT_S_Tip { get; set; }
        /// <summary>
        /// Parent document whose child situations this view shows; it filters PreberiSituacije,
        /// DovolimVnosSituacije and the import, and becomes IDDok_parent of each new situation.
        /// </summary>
        private int? _IdDok_Parent;
        public int? IdDok_Parent {
            get { return _IdDok_Parent; }
            set { _IdDok_Parent = value; this.RaisePropertyChanged(x => x.IdDok_Parent); }
        }
        /// <summary>
        /// Project id; BrisiSituacijo reads IdPro.Value, so it must be set before deleting.
        /// </summary>
        private int? _IdPro;
        public int? IdPro {
            get { return _IdPro; }
            set { _IdPro = value; this.RaisePropertyChanged(x => x.IdPro); }
        }
        /// <summary>
        /// Getter-only so the bound grid fills this same collection; the actions read only index 0,
        /// and an empty selection makes that index throw inside the callers' try blocks.
        /// </summary>
        public ObservableCollection<Prt_Dok> SelectedItemsDok { get; } = new ObservableCollection<Prt_Dok>();
        private ObservableCollection<Prt_Dok> _SelectedItemsDokParent;
        /// <summary>
        /// The new-situation branch passes element 0 to KreirajObd, so the parent grid must have a
        /// selection before adding.
        /// </summary>
        public virtual ObservableCollection<Prt_Dok> SelectedItemsDokParent {
            get { return _SelectedItemsDokParent; }
            set { _SelectedItemsDokParent = value; this.RaisePropertyChanged(x => x.SelectedItemsDokParent); }
        }
        private ObservableCollection<Prt_Pro> _SelectedItemsPrt_Pro;
        /// <summary>
        /// OdpriDokument hands element 0 to the opened document view.
        /// </summary>
        public virtual ObservableCollection<Prt_Pro> SelectedItemsPrt_Pro {
            get { return _SelectedItemsPrt_Pro; }
            set { _SelectedItemsPrt_Pro = value; this.RaisePropertyChanged(x => x.SelectedItemsPrt_Pro); }
        }
        private bool _ToggleSwitchEnabled;
        public virtual bool ToggleSwitchEnabled {
            get { return _ToggleSwitchEnabled; }
            set { _ToggleSwitchEnabled = value; this.RaisePropertyChanged(x => x.ToggleSwitchEnabled); }
        }
        private ObservableCollection<Prt_Dok> _Dokumenti;
        public virtual ObservableCollection<Prt_Dok> Dokumenti {
            get { return _Dokumenti; }
            set { _Dokumenti = value; this.RaisePropertyChanged(x => x.Dokumenti); }
        }
        private bool _isReadonly;
        /// <summary>
        /// Starts true from the constructor, which writes the backing field directly.
        /// </summary>
        public virtual bool isReadonly {
            get { return _isReadonly; }
            set { _isReadonly = value; this.RaisePropertyChanged(x => x.isReadonly); }
        }
        private int? _IDS_FazaCombo;
        public virtual int? IDS_FazaCombo {
            get { return _IDS_FazaCombo; }
            set { _IDS_FazaCombo = value; RaisePropertyChanged("IDS_FazaCombo"); }
        }
        private ObservableCollection<PRT_S_Faza> _lPRT_S_FazaVGrid;
        public virtual ObservableCollection<PRT_S_Faza> lPRT_S_FazaVGrid {
            get { return _lPRT_S_FazaVGrid; }
            set { _lPRT_S_FazaVGrid = value; RaisePropertyChanged("lPRT_S_FazaVGrid"); }
        }
        /// <summary>
        /// Result of KreirajObd: Obdobje1 is the period as a yyyymm integer, PrviDan and ZadnjiDan
        /// are the first and last day of that month, and the texts prefill the dialog.
        /// </summary>
        public class Obdobje {
            public int Obdobje1 { get; set; }
            public DateTime ZadnjiDan { get; set; }
            public DateTime PrviDan { get; set; }
            public string Opis { get; set; }
            public string KrOpis { get; set; }
            public string OpmbRac { get; set; }
        }

        /// <summary>
        /// Resolved through GetService on every access rather than cached.
        /// </summary>
        public virtual ISplashScreenService SplashScreenService { get { return this.GetService<ISplashScreenService>(); } }
        protected IDialogService DialogVnosDokumenta { get { return this.GetService<IDialogService>("DialogVnosDokumenta"); } }
        /// <summary>
        /// These getters return null on purpose: the generated POCO subclass overrides virtual
        /// service properties to look up services registered on the view.
        /// </summary>
        public virtual CurrentItemHandle.IGridControlService GridControlServicePrtDok { get { return null; } }
        /// <summary>
        /// PreferParents lets the dispatcher be found on an enclosing view when this one does not
        /// register it.
        /// </summary>
        [ServiceProperty(SearchMode = ServiceSearchMode.PreferParents)]
        protected virtual IDispatcherService DispatcherService { get { return null; } }
        public virtual IMessageBoxService MessageBoxService { get { return null; } }
        public virtual IOpenFileDialogService OpenFileDialogService { get { return null; } }
        public virtual ISaveFileDialogService SaveFileDialogService { get { return null; } }
        public virtual IDataErrorInfo DataErrorInfo { get { return null; } }

        protected IDialogService DialogSeznamAkcij { get { return this.GetService<IDialogService>("DialogSeznamAkcij"); } }

        /// <summary>
        /// Factory for the generated POCO subclass, needed for the notifying properties and the
        /// services.
        /// </summary>
        public static SituacijeViewModel Create() {
            return ViewModelSource.Create(() => new SituacijeViewModel());
        }
        /// <summary>
        /// The constructor hits the database right away through PreberiSifrante, so creating the
        /// view model needs a reachable data store.
        /// </summary>
        public SituacijeViewModel() {
            _isReadonly = true;
            PreberiSifrante();
        }
        /// <summary>
        /// Each list is set to null before it is reloaded, so every bound control gets a change
        /// notification even when the new list holds equal content. All phase lists use the same
        /// filter string passed to DataAccess.
        /// </summary>
        public void PreberiSifrante() {
            lPRT_S_FazaGrid = null;
            lPRT_S_Tip = null;
            lPRT_S_FazaGridView = null;

            lPRT_S_FazaGrid = DataAccess.PreberiPRT_S_Faza("Sit, EltaNix");
            lPRT_S_FazaVGrid = DataAccess.PreberiPRT_S_Faza("Sit, EltaNix");
            lPRT_S_FazaGridView = DataAccess.PreberiPRT_S_Faza("Sit, EltaNix");
            lPRT_S_Tip = Vrni_S_Tip();
        }

        /// <summary>
        /// Builds the child document view model from the first selected situation and project, lets
        /// it read its levels, and sets this as its parent before navigating. Any failure,
        /// including an empty selection, is logged and shown.
        /// </summary>
        public virtual void OdpriDokument() {
            try {
                var vm = ViewModelSource.Create(() => new SituacijeDokumentViewModel());
                vm.SelectedItemsDok = this.SelectedItemsDok[0];
                vm.SelectedItems = this.SelectedItemsPrt_Pro[0];
                vm.PreberiPrtNivo();
                ((ISupportParentViewModel)vm).ParentViewModel = this;
                NavigationService1.Navigate("SituacijeDokumentView", vm, "ss", this, true);                
            } catch (Exception e) {
                nlog.Error(e, "Situacije_OdpriDokument");
                MessageBoxService.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Called after a grid cell edit; a null row is ignored, and failures are logged with the
        /// id of the first selected row.
        /// </summary>
        public virtual void gridDok_cellValueChanged(object row) {
            try {
                if (row != null) {
                    this.UpdatePrtDok((Prt_Dok)row);
                }                               
            } catch (Exception e) {
                nlog.Error(e, string.Format("gridDok_cellValueChanged_error_IdDok:{0}", SelectedItemsDok[0]._id));
                MessageBoxService.ShowMessage(e.Message);
            }
        }
        /// <summary>
        /// Saves an edited grid row together with its text row. The text row is the one linked by
        /// _id_IDDok_parent whose language matches the app culture. Both updates run in one
        /// transaction; on failure it rolls back and rethrows a new exception that carries only the
        /// message.
        /// </summary>
        public virtual void UpdatePrtDok(Prt_Dok d) {
            SQLiteConnection sqlCon = mFunctions.SQLConnection();
            string Jezik = ((App)Application.Current).pCulture;

            // Both sides are upper-cased, so "sl-si" and "SL-SI" match the same text row.
            PRT_Dok_TXT currentPrtDokTXTd = sqlCon.Table<PRT_Dok_TXT>().Where(r => r._id_IDDok_parent == d._id && r.IDS_Jez_SourceID.ToUpper() == Jezik.ToUpper()).FirstOrDefault();
            if (currentPrtDokTXTd != null) {
                currentPrtDokTXTd.KrOpis = d.KrOpisSituacija;
                currentPrtDokTXTd.Opis = d.OpisSituacija;
            }

            sqlCon.BeginTransaction();
            try {
                sqlCon.Update(d);
                sqlCon.Update(currentPrtDokTXTd);
                sqlCon.Commit();
            } catch (Exception ex) {
                sqlCon.Rollback();
                throw new Exception(ex.Message);
            }

        }
        /// <summary>
        /// Dokumenti is cleared first, so the grid drops the old rows. It is then filled with the
        /// "Situacija" documents of IdPro under IdDok_Parent.
        /// </summary>
        public virtual void PreberiSituacije() {
            try {
                Dokumenti = null;
                Dokumenti = DataAccess.PreberiDokumenteZaProjekt(IdPro, "Situacija", null, null, IdDok_Parent);
            } catch (Exception e) {
                nlog.Error(e, "Situacije_PreberiSituacije");
                MessageBoxService.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Phase 640 cannot be deleted and raises the resource message. Any other phase is removed
        /// through mFunctions.PrtProDelete for the first selected row. The list is not reloaded
        /// here.
        /// </summary>
        public virtual void BrisiSituacijo() {
            try {
                int _idPS = SelectedItemsDok[0].IDS_Faza.Value;
                if (_idPS == 640) {                    
                    throw new Exception(EltaNix.Properties.Resources.SituacijaErrBrisanje.ToString());
                } else {
                    //Brišem situacijo
                    mFunctions.PrtProDelete(IdPro.Value, false, SelectedItemsDok[0]._id);
                }
            } catch (Exception e) {
                nlog.Error(e, "Situacije_BrisiSituacijo");
                MessageBoxService.ShowMessage(e.Message);
            }
        }
        /// <summary>
        /// Shows the add dialog (Tip "VNOS") or the edit dialog and applies the button pressed. It
        /// returns false only when an exception was caught and shown, and true for success or
        /// Cancel.
        /// </summary>
        public virtual bool VpisEditSituacije(string Tip) {
            bool _close = true;
            try {
                // A parent document is required because the new row and the sibling checks depend
                // on it.
                if (!_IdDok_Parent.HasValue) {
                    throw new Exception(EltaNix.Properties.Resources.SitacijeParentDokumentNiIzbran.ToString());
                }

                DialogViews.SituacijaVnosEditViewModel model = ViewModelSource.Create(() => new DialogViews.SituacijaVnosEditViewModel());                

                model.lTip = Vrni_S_Tip();

                // Edit mode: with no selection the model keeps its defaults, and the dialog still
                // opens.
                if (Tip != "VNOS") {
                    if (SelectedItemsDok.Count > 0) {
                        // Offers only the phases reachable from the row's current phase.
                        model.lFaze = DataAccess.PreberiPRT_S_Faza_Prehodi(SelectedItemsDok[0].IDS_Faza.Value, "Sit, EltaNix");
                        
                        model.IDS_Faza = SelectedItemsDok[0].IDS_Faza;
                        model.IDS_Tip = SelectedItemsDok[0].IDS_SitTip;
                        model.Obdobje = SelectedItemsDok[0].Obdo;
                        model.KrOpis = SelectedItemsDok[0].KrOpisSituacija;
                        model.Opis = SelectedItemsDok[0].OpisSituacija;
                        model.DatStoritev = SelectedItemsDok[0].DatOprSto.HasValue ? SelectedItemsDok[0].DatOprSto : null;
                        model.DatZacObdobja = SelectedItemsDok[0].DatOd.HasValue ? SelectedItemsDok[0].DatOd :null;
                        model.DatOdd = SelectedItemsDok[0].DatOdd.HasValue ? SelectedItemsDok[0].DatOdd : null;
                        model.DatKonecObdobja = SelectedItemsDok[0].DatDo.HasValue ? SelectedItemsDok[0].DatDo : null;
                        model.Ozn = SelectedItemsDok[0].Ozn;
                        model.DatKoKrOpisRacnecObdobja = SelectedItemsDok[0].KrOpisRac;
                        // A phase-640 row opens read-only, which also disables the OK command
                        // below.
                        model.isReadonly = (SelectedItemsDok[0].IDS_Faza == 640) ? true : false;
                        model.OpmbRac = SelectedItemsDok[0].OpmbRac;
                        // For phases 630 and 640 the move button is enabled only if no sibling has
                        // a later period. For example, with Obdo 202403 and a sibling at 202404 it
                        // stays disabled.
                        if (SelectedItemsDok[0].IDS_Faza == 630 | SelectedItemsDok[0].IDS_Faza == 640) {
                            //Gumb je Enabled, če obstaja na trenutno situacijo ena situacija v Fazoh Potrjena ali Zaključena, potem ni možno prestaviti na fazo Uporabljena.
                            model.btnPrestaviStatusEnabled = DovolimPrestavimFazoSituacije(SelectedItemsDok[0].Obdo, SelectedItemsDok[0].IDDok_parent);
                        } else {
                            model.btnPrestaviStatusEnabled = false;
                        }
                        model.Vnos = false;
                    }
                } else {
                    // Adding is refused while any sibling is still in phase 610, 620 or 630.
                    if (!DovolimVnosSituacije()) {
                        throw new Exception(EltaNix.Properties.Resources.SituacijeVnosPredhodnoNezakljuceneSit.ToString());
                    }
                    model.lFaze = Vrni_S_Faze();                    
                    int n_offsetDays = 1;
                    // Derives the next period and default texts from the sibling with the highest
                    // period under the selected parent.
                    Obdobje novaSituacija = KreirajObd(n_offsetDays, "", SelectedItemsDokParent[0]);                 
                    
                    // New situations start in phase 610 with type 1.
                    model.IDS_Faza = new int? (610);
                    model.IDS_Tip = new int? (1);
                    model.KrOpis = novaSituacija.KrOpis;
                    model.Opis = novaSituacija.Opis;
                    model.DatStoritev = new DateTime? (novaSituacija.ZadnjiDan);
                    model.DatZacObdobja = new DateTime? (novaSituacija.PrviDan);
                    model.Obdobje = new int? (novaSituacija.Obdobje1);
                    model.DatKonecObdobja = new DateTime? (novaSituacija.ZadnjiDan);
                    // With PrviDan 2024-03-01 this gives DatOdd 2024-04-01.
                    model.DatOdd = new DateTime?(novaSituacija.PrviDan.AddMonths(1)); // Situacija yyyy-mm + 1
                    model.isReadonly = false;
                    model.OpmbRac= novaSituacija.OpmbRac;
                    model.btnPrestaviStatusEnabled = false;
                }
                // Its execute action is empty. CanExecute enables it only when Ozn, KrOpis and
                // Opis have no validation errors and the model is not read-only.
                UICommand command = new UICommand() {
                    Caption = (Tip == "VNOS") ? EltaNix.Properties.Resources.VnosDokumentaVpisiDokument.ToString() : "Uredi",
                    IsCancel = false,
                    IsDefault = true,
                    Alignment = DialogButtonAlignment.Right,
                    Command = new DelegateCommand<CancelEventArgs>(x => { return; }, x => ((model.HasError(t => t.Ozn) == false)
                                                                                        && (model.HasError(t => t.KrOpis) == false)
                                                                                        && (model.HasError(t => t.Opis) == false)
                                                                                        && (model.isReadonly != true))),
                    Id = MessageBoxResult.OK
                };
                // Shares Id OK with the save command, so the result below is told apart by
                // comparing command instances, not Ids.
                UICommand PrestaviStatus = new UICommand() {
                    Caption = EltaNix.Properties.Resources.SituacijaVnosEditPrestaviFazo.ToString(),
                    IsCancel = false,
                    IsDefault = false,
                    Alignment = DialogButtonAlignment.Left,
                    Command = new DelegateCommand<CancelEventArgs>(x => { return; }, x => (model.btnPrestaviStatusEnabled)),
                    Id = MessageBoxResult.OK
                };
                UICommand command2 = new UICommand() {
                    Id = MessageBoxResult.Cancel,
                    Caption = EltaNix.Properties.Resources.dialPrintPrt_Nivo_GumbCancel.ToString(),
                    IsCancel = true,
                    IsDefault = false,
                    Alignment = DialogButtonAlignment.Right
                };
                UICommand uICommand = null;
                // ShowDialog returns the command the user clicked, or null if the dialog closed
                // another way.
                uICommand = DialogVnosDokumenta.ShowDialog(
                    dialogCommands: new List<UICommand>() { PrestaviStatus, command, command2 },
                    title: "",
                    viewModel: model
                );

                if (Equals(uICommand, command)) {
                    SQLiteConnection SQLconn = mFunctions.SQLConnection();
                    if (Tip == "VNOS") {
                        // The parent row supplies VAT rates, currency and OrgKlj. If it is
                        // missing, the dereference throws and the outer catch returns false.
                        Prt_Dok PrtDokParent = SQLconn.Table<Prt_Dok>().Where((Prt_Dok t) => t._id == _IdDok_Parent).FirstOrDefault();

                        Prt_Dok SQLNewEntryPrtDok = new Prt_Dok();
                        SQLNewEntryPrtDok.IDS_Faza = 610; //Nov, ki šele ima odprt vpisn Nivo_Gradnje
                        SQLNewEntryPrtDok.IDS_SitTip = model.IDS_Tip;
                        SQLNewEntryPrtDok.Obdo = model.Obdobje;
                        SQLNewEntryPrtDok.KrOpis = model.KrOpis;
                        SQLNewEntryPrtDok.Opis = model.Opis;
                        SQLNewEntryPrtDok.DatOprSto = model.DatStoritev;
                        SQLNewEntryPrtDok.DatOd = model.DatZacObdobja;
                        SQLNewEntryPrtDok.DatOdd = model.DatOdd;
                        SQLNewEntryPrtDok.DatDo = model.DatKonecObdobja;
                        SQLNewEntryPrtDok.Ozn = model.Ozn;
                        SQLNewEntryPrtDok.KrOpisRac = model.DatKoKrOpisRacnecObdobja;
                        // The document language is the current app culture, the same key
                        // UpdatePrtDok later matches on.
                        SQLNewEntryPrtDok.IDS_Jez_SourceID = ((App)System.Windows.Application.Current).pCulture;
                        SQLNewEntryPrtDok.IDS_DokTip = 60; //Situacija
                        SQLNewEntryPrtDok.OpmbRac = model.OpmbRac;
                        SQLNewEntryPrtDok.IDDok_parent = _IdDok_Parent;
                        SQLNewEntryPrtDok._id_IDPro_parent = _IdPro;
                        SQLNewEntryPrtDok.DdvProc = PrtDokParent.DdvProc;
                        SQLNewEntryPrtDok.DdvProcLas = PrtDokParent.DdvProcLas;
                        SQLNewEntryPrtDok.IDS_Val_SourceID = PrtDokParent.IDS_Val_SourceID;
                        SQLNewEntryPrtDok.Guid = Guid.NewGuid();

                        SQLNewEntryPrtDok.OrgKlj = PrtDokParent.OrgKlj;

                        // Decimal-place defaults: a missing or empty setting gives 0, while a
                        // non-numeric one throws before the transaction begins.
                        string _SteviloDecimalkCena = mFunctions.VrniDefaultNastavitev("StDecCena", null, null);
                        string _SteviloDecimalkKol = mFunctions.VrniDefaultNastavitev("StDecKol", null, null);
                        string _SteviloDecimalkVred = mFunctions.VrniDefaultNastavitev("StDecVred", null, null);
                        SQLNewEntryPrtDok.StDecCena = (string.IsNullOrEmpty(_SteviloDecimalkCena)) ? 0 : Convert.ToDecimal(_SteviloDecimalkCena);
                        SQLNewEntryPrtDok.StDecKol = (string.IsNullOrEmpty(_SteviloDecimalkKol)) ? 0 : Convert.ToDecimal(_SteviloDecimalkKol);
                        SQLNewEntryPrtDok.StDecVred = (string.IsNullOrEmpty(_SteviloDecimalkVred)) ? 0 : Convert.ToDecimal(_SteviloDecimalkVred);

                        // The id lookup, both inserts and the commit share one transaction; the
                        // finally block closes the connection whatever the outcome.
                        SQLconn.BeginTransaction();
                        try {
                            //Poišči zadnji IDNivo
                            PRT_Dok_TXT SQLNewEntryPrtDok_Txt;
                            int num;
                            //https://stackoverflow.com/questions/692856/safely-getting-the-last-inserted-row-with-sqlite
                            string strQuery = "select seq as IDNivo from sqlite_sequence where name='PRT_Dok'";
                            // sqlite_sequence holds the last AUTOINCREMENT value for PRT_Dok,
                            // mapped into IDNivo through the column alias.
                            Prt_Nivo _PrtNivo = SQLconn.Query<Prt_Nivo>(strQuery).FirstOrDefault();
                            // The next id is seq + 1, or 1 when there is no row or the value is 0.
                            // For example, seq 57 gives 58, the key the insert receives when
                            // nothing else inserts first.
                            int _newIDNivo = (_PrtNivo == null || _PrtNivo.IDNivo == null || _PrtNivo.IDNivo == 0) ? 1 : _PrtNivo.IDNivo.Value + 1;

                            // The predicted id is stored in IDDok and also links the text row
                            // below, so both must agree with the inserted row's key.
                            SQLNewEntryPrtDok.IDDok = _newIDNivo;

                            //Pridobi trenutno te iste situacije prvos
                            int kol_situacij = SQLconn.Table<Prt_Dok>().Where(d => d._id_parent == _IdDok_Parent).Count();

                            // Reads the parent row again to copy its offer price and, when the
                            // count above is non-zero, its executed and billed quantities. The
                            // monthly quantities always start at 0.
                            Prt_Dok currentSituacija = SQLconn.Table<Prt_Dok>().Where(d => d._id == _IdDok_Parent).FirstOrDefault();
                            SQLNewEntryPrtDok.CenaObrBrezPop = currentSituacija.CenaPonBrezPop;
                            SQLNewEntryPrtDok.KolIzv = (kol_situacij == 0) ? 0 : currentSituacija.KolIzv;
                            SQLNewEntryPrtDok.KolObr = (kol_situacij == 0) ? 0 : currentSituacija.KolObr;
                            SQLNewEntryPrtDok.KolIzvMes = 0m;
                            SQLNewEntryPrtDok.KolObrMes = 0m;

                            num = SQLconn.Insert(SQLNewEntryPrtDok);

                            // Creates the text row in the current culture, keyed by the predicted
                            // id, which is how UpdatePrtDok and the edit branch find it.
                            SQLNewEntryPrtDok_Txt = new PRT_Dok_TXT();
                            SQLNewEntryPrtDok_Txt.IDS_Jez_SourceID = ((App)System.Windows.Application.Current).pCulture;
                            SQLNewEntryPrtDok_Txt.Opis = model.Opis;
                            SQLNewEntryPrtDok_Txt.KrOpis = model.KrOpis;
                            SQLNewEntryPrtDok_Txt._id_IDDok_parent = _newIDNivo;
                            SQLconn.Insert(SQLNewEntryPrtDok_Txt);

                            SQLconn.Commit();
                        } catch (Exception ex) {
                            SQLconn.Rollback();
                            throw new Exception(ex.Message);
                        } finally {
                            SQLconn.Close();
                        }

                        // Reloads before MoveLast so the grid can move to the new row.
                        PreberiSituacije();
                        //Pomakni se v GridControlu na zadnjo Vrstico                        
                        this.GridControlServicePrtDok.MoveLast();
                    } else {
                        // Id and old phase are taken before the grid is reloaded and the selection
                        // changes.
                        int _currId = SelectedItemsDok[0]._id;
                        int oldFaza = SelectedItemsDok[0].IDS_Faza.Value;
                        // The fields are copied onto a fresh database row, not onto the grid item.
                        // IDS_Faza is written here and again by SpremeniStatusSituacije.
                        Prt_Dok d = SQLconn.Table<Prt_Dok>().Where(s => s._id == _currId).FirstOrDefault();
                        if (d != null) {
                            d.IDS_Faza = model.IDS_Faza;
                            d.IDS_SitTip = model.IDS_Tip;
                            d.Obdo = model.Obdobje;
                            d.KrOpis = model.KrOpis;
                            d.Opis = model.Opis;
                            d.DatOprSto = model.DatStoritev;
                            d.DatOd = model.DatZacObdobja;
                            d.DatOdd = model.DatOdd;
                            d.DatDo = model.DatKonecObdobja;
                            d.Ozn = model.Ozn;
                            d.KrOpisRac = model.DatKoKrOpisRacnecObdobja;
                            d.OpmbRac = model.OpmbRac;
                        }

                        string Jezik = ((App)Application.Current).pCulture;
                        // Finds the text row the same way UpdatePrtDok does.
                        PRT_Dok_TXT currentPrtDokTXT = SQLconn.Table<PRT_Dok_TXT>().Where(r => r._id_IDDok_parent == _currId && r.IDS_Jez_SourceID.ToUpper() == Jezik.ToUpper()).FirstOrDefault();
                        if (currentPrtDokTXT != null) {
                            currentPrtDokTXT.KrOpis = model.KrOpis;
                            currentPrtDokTXT.Opis = model.Opis;
                        }

                        SQLconn.BeginTransaction();
                        try {
                            SQLconn.Update(d);
                            SQLconn.Update(currentPrtDokTXT);
                            SQLconn.Commit();
                        } catch (Exception ex) {
                            SQLconn.Rollback();
                            throw new Exception(ex.Message);
                        }

                        //Spremeni status situacije
                        if (!SpremeniStatusSituacije(_currId, model.IDS_Faza.Value, oldFaza)) {
                            throw new Exception(EltaNix.Properties.Resources.SituacijeSpremembeStatusaNapaka.ToString());
                        }

                        PreberiSituacije();
                    }
                }
                // Move-status button: sets phase 620 directly on the first selected row with a
                // single update. It goes without a transaction and without the item copy that
                // SpremeniStatusSituacije does for 620.
                if (Equals(uICommand, PrestaviStatus)) {
                    SQLiteConnection sqlConn = mFunctions.SQLConnection();
                    int _currId = SelectedItemsDok[0]._id;
                    int oldFaza = SelectedItemsDok[0].IDS_Faza.Value;

                    Prt_Dok pD = sqlConn.Table<Prt_Dok>().Where(s => s._id == _currId).FirstOrDefault();

                    pD.IDS_Faza = 620; //Faza = Potrjeno <STATUSI_SITUACIJ>
                    sqlConn.Update(pD);

                    PreberiSituacije();
                }
            } catch (Exception ex) {
                nlog.Error(ex, "Situacije_VpisiNovoSituacijo_UrejanjeSituacije");
                MessageBoxService.ShowMessage(ex.Message);
                _close = false;
            }
            return _close;
        }

        /// <summary>
        /// Applies a phase change under a splash screen. Any target other than 640 is written
        /// directly, and 620 also copies items into the document when it has none yet. Phase 640
        /// runs Situacije.ZakljucevanjeSituacije, which receives the first selected grid row rather
        /// than _idDok, so the selection must still be that document. It returns false after
        /// showing any exception, and the connection is closed in finally.
        /// </summary>
        public bool SpremeniStatusSituacije(int _idDok, int IDS_FazaNew, int IDS_FazaCurr) {
            bool Uspesno = true;
            SQLiteConnection sqlConn = mFunctions.SQLConnection();
            try {
                SplashScreenService.ShowSplashScreen(null);

                Prt_Dok pD = sqlConn.Table<Prt_Dok>().Where(s => s._id == _idDok).FirstOrDefault();
                if (pD != null) {
                    if (IDS_FazaNew != 640) { //Potrjena ali Novo, brez računanja
                        pD.IDS_Faza = IDS_FazaNew;
                        sqlConn.Update(pD);

                        if(IDS_FazaNew == 620) {
                        SplashScreenService.SetSplashScreenState(EltaNix.Properties.Resources.SituacijaSpremembaStatusaSituacijeVpisPostavk.ToString());
                        //Potrdim situacijo, prekopiram Postavko iz zadnje potrjene
                        Prt_Nivo checkFillPrtNivo = sqlConn.Table<Prt_Nivo>().Where(s => s._id_IDDok_parent == pD._id).FirstOrDefault();
                            if (checkFillPrtNivo == null) {
                                mFunctions.PrtDokKopirajNew(IdDok_Parent.Value, true, pD._id, true);
                            }
                        }
                    } else {
                        // The "1/8" prefix is the first of the step counters shown during the 640
                        // calculation.
                        SplashScreenService.SetSplashScreenState(string.Format("1/8 {0}", EltaNix.Properties.Resources.SituacijaPreracunSituacije.ToString()));
                        bool Izracun = Situacije.ZakljucevanjeSituacije(SelectedItemsDok[0], 640, SplashScreenService);
                    }
                    // After the change both phase lists hold only the transitions allowed from the
                    // new phase.
                    lPRT_S_FazaVGrid = DataAccess.PreberiPRT_S_Faza_Prehodi(IDS_FazaNew, "Sit, EltaNix");
                    lPRT_S_FazaGrid = DataAccess.PreberiPRT_S_Faza_Prehodi(IDS_FazaNew, "Sit, EltaNix");
                                        
                }
                if(SplashScreenService.IsSplashScreenActive)
                    SplashScreenService.HideSplashScreen();
            } catch (Exception ex) {
                MessageBox.Show(ex.Message);
                nlog.Error(ex, "SpremeniStatusSituacije");
                Uspesno = false;                
            } finally {
                SplashScreenService.HideSplashScreen();
                sqlConn.Close();
            }
            return Uspesno;
        }

        /// <summary>
        /// Returns false if any child of IdDok_Parent is in phase 610, 620 or 630. With no
        /// children, or with children only in other phases, it returns true.
        /// </summary>
        public bool DovolimVnosSituacije() {
            bool DovolimVnos = true;
            SQLiteConnection sqlConn = mFunctions.SQLConnection();
            Prt_Dok prtDok = sqlConn.Table<Prt_Dok>().Where(f => f.IDDok_parent == IdDok_Parent && 
                                                            f.IDS_Faza != null && 
                                                            (f.IDS_Faza == 610 || f.IDS_Faza == 620 || f.IDS_Faza == 630)).FirstOrDefault();
            if(prtDok != null) {
                DovolimVnos = false;
            }
            sqlConn.Close();
            return DovolimVnos;
        }

        /// <summary>
        /// Returns false if any sibling under the same parent has a period greater than _Obdo. For
        /// example, with _Obdo 202402 and a sibling at 202403 it returns false; with none later it
        /// returns true.
        /// </summary>
        public bool DovolimPrestavimFazoSituacije(int? _Obdo, int? _idDok_parent) {
            bool Prestavi = true;
            SQLiteConnection sqlConn = mFunctions.SQLConnection();
            Prt_Dok prtDok = sqlConn.Table<Prt_Dok>().Where(f => f.IDDok_parent == _idDok_parent &&
                                                            f.Obdo > _Obdo).FirstOrDefault();
            if (prtDok != null) {
                Prestavi = false;
            }
            sqlConn.Close();
            return Prestavi;
        }

        /// <summary>
        /// Builds the current period as yyyymm. The month is prefixed with "0" and the last two
        /// characters are kept, so 3 becomes "03" and 11 becomes "011" then "11"; March 2024 gives
        /// 202403.
        /// </summary>
        public int KreirajObdobje() {
            string nowMonth = string.Format("0{0}", DateTime.Now.Month);
            nowMonth = nowMonth.Substring(nowMonth.Length - 2);

            string Obdobje = string.Format("{0}{1}", DateTime.Now.Year , nowMonth);
            return Convert.ToInt32(Obdobje);
        }

        /// <summary>
        /// Proposes the next period. It starts from the month before today and moves forward one
        /// month at a time while the latest situation's Obdo is at least the candidate. For
        /// example, on 2024-05-15 the start is 202404; a latest Obdo of 202405 moves it to 202405
        /// and then 202406, where the loop stops. With no situations it keeps the previous month,
        /// and a null Obdo also ends the loop at once.
        /// </summary>
        public Obdobje KreirajObd(int Zap, string DatZadnjePotrjeneSituacije, Prt_Dok PrtDokParent) {
            //Pridobi zadnjo/ali trenutno situacijo
            SQLiteConnection sqlConn = mFunctions.SQLConnection();
            // Takes the type-60 child with the highest Obdo as the reference, and counts all of
            // them for the ordinal in the texts.
            Prt_Dok PRTDokSit = sqlConn.Table<Prt_Dok>().Where(d => d.IDDok_parent == PrtDokParent._id && d.IDS_DokTip == 60).OrderByDescending(o => o.Obdo).FirstOrDefault();
            int prtDokSit_cnt = sqlConn.Table<Prt_Dok>().Where(d => d.IDDok_parent == PrtDokParent._id && d.IDS_DokTip == 60).Count();

            Obdobje novaSituacija = new Obdobje();
            DateTime currDateNow = DateTime.Now;
            // AddMonths handles the year change, so 2024-01-10 gives 2023-12-01.
            DateTime currDateStart = new DateTime(currDateNow.AddMonths(-1).Year, currDateNow.AddMonths(-1).Month, 1);

            string nowMonth = string.Format("0{0}", currDateStart.Month);
            string OpmbRac = string.Empty;
            int Obdobje1 = Convert.ToInt32(string.Format("{0}{1}", currDateStart.Year, nowMonth.Substring(nowMonth.Length - 2)));
            if (PRTDokSit != null) {
                bool NiNovegaDatuma = false;
                while (!NiNovegaDatuma) {
                    if (PRTDokSit.Obdo >= Obdobje1) {
                        currDateStart = currDateStart.AddMonths(1);
                        nowMonth = string.Format("0{0}", currDateStart.Month);
                        Obdobje1 = Convert.ToInt32(string.Format("{0}{1}", currDateStart.Year, nowMonth.Substring(nowMonth.Length - 2)));
                    } else {
                        NiNovegaDatuma = true;
                    }
                }
                // The OpmbRac text is carried over from the latest situation; with none it stays
                // empty.
                OpmbRac = PRTDokSit.OpmbRac;
            }


            novaSituacija.PrviDan = currDateStart;
            // Adding a month and subtracting a day gives the month end: 2024-02-01 gives
            // 2024-02-29.
            novaSituacija.ZadnjiDan = currDateStart.AddMonths(1).AddDays(-1);
            // The long description is the ordinal (count + 1), the resource text and the month
            // name in the current culture with the year. With 2 existing situations and June 2024
            // it starts with "3".
            novaSituacija.Opis = string.Format("{0} {1} - {2} {3}", (prtDokSit_cnt + 1), EltaNix.Properties.Resources.SituacijaKreiranjeNoveSituacije.ToString(), 
                                                                    System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(currDateStart.Month), currDateStart.Year);
            novaSituacija.KrOpis = string.Format("{0} {1}", (prtDokSit_cnt + 1), EltaNix.Properties.Resources.SituacijaKreiranjeNoveSituacije.ToString());
            novaSituacija.Obdobje1 = Obdobje1;
            novaSituacija.OpmbRac = OpmbRac;

            return novaSituacija;
        }

        //Preberi S_Tip
        private ObservableCollection<PRT_S_Tip> Vrni_S_Tip() {
            // The empty collection created here is replaced by the DataAccess result.
            ObservableCollection<PRT_S_Tip> lTip = new ObservableCollection<PRT_S_Tip>();
            lTip = DataAccess.PreberiPRT_S_Tip();
            return lTip;
        }
        //Preberi S_Faze
        private ObservableCollection<PRT_S_Faza> Vrni_S_Faze() {
            ObservableCollection<PRT_S_Faza> lFaze = new ObservableCollection<PRT_S_Faza>();
            lFaze = DataAccess.PreberiPRT_S_Faza("Sit, EltaNix");
            return lFaze;
        }

        /// <summary>
        /// Exports the first selected situation through ExportXML, passing the row's id and Obdo as
        /// trailing arguments. Nothing happens without a selection, and _id_IDPro_parent.Value must
        /// be set.
        /// </summary>
        public virtual void IzvoziDokument() {
            if (SelectedItemsDok.Count > 0) {
                bool _export = ExportXML.IzvoziDokVXml(SelectedItemsDok[0]._id, SelectedItemsDok[0]._id_IDPro_parent.Value, SelectedItemsDok[0].IDDok,
                                                         MessageBoxService, SplashScreenService, SaveFileDialogService, true, SelectedItemsDok[0]._id, SelectedItemsDok[0].Obdo);
            }
        }

        /// <summary>
        /// Same export call for the first selected row, but with only the named IzvozSituacij flag
        /// set instead of the trailing id and period.
        /// </summary>
        public virtual void IzvoziVseSituacije() {
            if (SelectedItemsDok.Count > 0) {                
            bool _export = ExportXML.IzvoziDokVXml(SelectedItemsDok[0]._id, SelectedItemsDok[0]._id_IDPro_parent.Value, SelectedItemsDok[0].IDDok,
                                                    MessageBoxService, SplashScreenService, SaveFileDialogService, IzvozSituacij: true);
            }
        }
        /// <summary>
        /// Imports situations from a zip the user picks, under the same open-phase rule as adding.
        /// Only the first archive entry is used. It is extracted into a Working folder, passed to
        /// mFunctions.ImportDocument with IdDok_Parent, and then deleted. Errors are logged, the
        /// splash is hidden and the message is shown.
        /// </summary>
        public virtual void UvoziSituacije() {
            string filePathWork = "";
            mFunctions.retProjektUvoz _return = new mFunctions.retProjektUvoz();
            try {
                if (!DovolimVnosSituacije()) {
                    throw new Exception(EltaNix.Properties.Resources.SituacijaNeDovolimUvozaNezakljuceneSituacije.ToString());
                } else {
                    OpenFileDialogService.Title = EltaNix.Properties.Resources.ImportXLSServiceTitle.ToString();
                    bool? result = OpenFileDialogService.ShowDialog();
                    if (result == true) {
                        SplashScreenService.ShowSplashScreen(null);
                        SplashScreenService.SetSplashScreenState(EltaNix.Properties.Resources.SplashScreenImporting.ToString());
                        string filePath = Path.Combine(OpenFileDialogService.File.DirectoryName, OpenFileDialogService.File.Name);
                        // The Working folder sits under the process current directory, not the
                        // application folder.
                        string folderPathWork = string.Format(@"{0}\Working", Environment.CurrentDirectory);
                        using (ZipFile zip1 = Ionic.Zip.ZipFile.Read(filePath)) {
                            ZipEntry e = zip1[0];
                            if (e != null) {
                                filePathWork = string.Format(@"{0}\{1}", folderPathWork, e.FileName);
                                // Rejects an entry whose name resolves outside the Working folder,
                                // such as "..\x.xml", before anything is deleted or extracted.
                                if (!JeZnotrajMape(folderPathWork, filePathWork)) {
                                    throw new InvalidDataException(string.Format("Invalid entry name in archive: {0}", e.FileName));
                                }
                                // Removes a leftover file of the same name, which would otherwise
                                // make the extraction stop.
                                if (File.Exists(filePathWork)) { //Ne izbriši lastnega projekta
                                    File.Delete(filePathWork);
                                }
                                e.ExtractWithPassword(folderPathWork, "ZIP_PASSWORD_PLACEHOLDER");
                                // The import gets the parent id, the action-list dialog and this
                                // view model, so it can work against the current parent.
                                _return = mFunctions.ImportDocument(filePathWork, false, string.Empty, SplashScreenService, true, this.IdDok_Parent, DialogSeznamAkcij, this);
                                if (File.Exists(filePathWork))
                                    File.Delete(filePathWork);
                            }
                        }
                        // The list is reloaded only after a confirmed file choice; cancelling the
                        // dialog leaves everything unchanged.
                        PreberiSituacije();
                        SplashScreenService.HideSplashScreen();
                    }
                }
            } catch (Exception ex) {
                nlog.Error(ex, "UvozSituacij_SituacijeViewModel_Error");
                SplashScreenService.HideSplashScreen();
                MessageBoxService.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Both paths are resolved with GetFullPath, so ".." segments are collapsed before
        /// comparing. The base gets exactly one trailing separator, so with base "C:\app\Working"
        /// the path "C:\app\Working2\a.xml" fails, while "C:\app\Working\a.xml" passes. The
        /// comparison ignores case.
        /// </summary>
        private static bool JeZnotrajMape(string baseFolder, string path) {
            string basePath = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

    }
}
