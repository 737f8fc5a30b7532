/*
 * View model behind the PRT_SitPodr window. It holds the rows that DataAccess.PreberiPRT_SitPodr
 * reads for the IDDOK_Pog key, plus the read-only and column-colour flags the view binds to.
 * OsveziPodatke is the one reload path: it runs at construction, after recalculation and after the
 * write-back. Setting IDDOK_Pog does not reload by itself, so a new key only shows after another
 * call. Recalculation and write-back cast ParentViewModel to SituacijeDokumentViewModel, so the
 * parent must be of that type. Dialog services come from the DevExpress POCO runtime through the
 * virtual service properties.
 */
namespace EltaNix.DialogViews
{
    #region Using directives
    using System;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Windows;
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.DataAnnotations;
    using DevExpress.Mvvm.POCO;
    using DevExpress.Xpf.DocumentViewer;
    using DevExpress.Xpf.Grid;
    using NLog;
    using SQLite;
    using EltaNix.Common;
    using EltaNix.Properties;
    using EltaNix.Views;
    using System.IO.Packaging;
    using System.Diagnostics;
    using System.Windows.Controls;
    using DevExpress.Xpf.Bars;
    using System.Security.Policy;
    using DevExpress.Xpf.PdfViewer;
    using Newtonsoft.Json;
    using System.Security.AccessControl;
    using DevExpress.Utils.About;
    using DevExpress.XtraPrinting;
    using DevExpress.Xpf.Printing;
    using DevExpress.XtraPrinting.Drawing;
    using System.Drawing.Printing;
    #endregion
    [POCOViewModel]
    public class PRT_SitPodrViewModel : BaseViewModel
    {
        #region Variables

        private System.Collections.ObjectModel.ObservableCollection<EltaNix.PRT_SitPodr> _ocPRT_SitPodr;

        private static Logger nlog = LogManager.GetCurrentClassLogger();
        #endregion Variables

        #region Constructor

        /// <summary>
        /// Starts read-only with PrikaziBarvoKoloneDet at its default false, the same pairing the
        /// view's checked toggle sets. The first load runs while IDDOK_Pog still holds its default
        /// 0.
        /// </summary>
        public PRT_SitPodrViewModel()
        {
            _isReadonly = true;
            OsveziPodatke();
        }
        #endregion

        #region Properties
        /// <summary>
        /// These getters return null here. The POCO-generated subclass overrides them to return the
        /// services registered on the view, and both the export and its error message depend on
        /// that.
        /// </summary>
        public virtual ISaveFileDialogService SaveFileDialogService { get { return null; } }
        public virtual IMessageBoxService MessageBoxService { get { return null; } }
        /// <summary>
        /// Raises change notification on every set, even when the value does not change.
        /// </summary>
        public virtual bool isReadonly
        {
            get
            {
                return _isReadonly;
            }
            set
            {
                _isReadonly = value;
                this.RaisePropertyChanged<PRT_SitPodrViewModel, bool>(x => x.isReadonly);
            }
        }

        public virtual bool isReadonlyForma
        {
            get
            {
                return _isReadonlyForma;
            }
            set
            {
                _isReadonlyForma = value;
                this.RaisePropertyChanged<PRT_SitPodrViewModel, bool>(x => x.isReadonlyForma);
            }
        }

        public virtual int IDDOK_Pog
        {
            get
            {
                return _IDDOK_Pog;
            }
            set
            {
                _IDDOK_Pog = value;
                this.RaisePropertyChanged<PRT_SitPodrViewModel, int>(x => x.IDDOK_Pog);
            }
        }

        public virtual bool PrikaziBarvoKoloneDet
        {
            get
            {
                return _PrikaziBarvoKoloneDet;
            }
            set
            {
                _PrikaziBarvoKoloneDet = value;
                this.RaisePropertyChanged<PRT_SitPodrViewModel, bool>(x => x.PrikaziBarvoKoloneDet);
            }
        }

        public virtual ObservableCollection<EltaNix.PRT_SitPodr> ocPRT_SitPodr
        {
            get
            {
                return this._ocPRT_SitPodr;
            }
            set
            {
                _ocPRT_SitPodr = value;
                RaisePropertyChanged("ocPRT_SitPodr");
            }
        }

        #endregion

        #region Methods
        private bool _isReadonly;
        private bool _isReadonlyForma;
        private int _IDDOK_Pog;
        private bool _PrikaziBarvoKoloneDet;

        /// <summary>
        /// Osvezitev podrazitev.
        /// </summary>
        public void OsveziPodatke()
        {
            // Setting null first raises two change notifications, so the bound grid always sees
            // the source change and rebinds.
            ocPRT_SitPodr = null;
            ocPRT_SitPodr = DataAccess.PreberiPRT_SitPodr(IDDOK_Pog);
        }

        /// <summary>
        /// Izvoz liste v format XLS.
        /// </summary>
        public virtual void IzvoziDokumentXLS(TableView tableView)
        {
            try
            {
                SaveFileDialogService.Title = Properties.Resources.ExportXLSServiceTitle;
                SaveFileDialogService.DefaultExt = "xls";
                // IDDOK_Pog is passed as the first format argument. With a template containing {0}
                // and key 42, the suggested name contains 42.
                SaveFileDialogService.DefaultFileName = string.Format(Properties.Resources.PRT_SitPodr_ServiceDialogIzvozFN.ToString(), IDDOK_Pog);
                bool? result = SaveFileDialogService.ShowDialog();

                // The result is nullable. Only an explicit true writes the file; false or null
                // does nothing.
                if (result == true)
                {
                    var file = SaveFileDialogService.GetFullFileName();

                    tableView.ExportToXls(file);

                    // OK opens the exported file with the program the shell associates with its
                    // extension. Cancel only closes the message.
                    if (System.Windows.MessageBox.Show(Properties.Resources.exportXLSMsgBoxKoncanIzvoz, "", System.Windows.MessageBoxButton.OKCancel) == System.Windows.MessageBoxResult.OK)
                    {
                        if (File.Exists(file))
                        {
                            Process.Start(file);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures from the dialog or from the grid export end here. They are logged and
                // their message is shown to the user.
                nlog.Error(ex, "Podrazitve_IzvozXLS_Error");
                MessageBoxService.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        ///  Ponovno izracuna situacijo.
        /// </summary>
        public virtual void PreracunSituacije()
        {
            ((SituacijeDokumentViewModel)ParentViewModel).PreracunajDokument();
        }

        /// <summary>
        /// Calls Situacije.SituacijaVpisiPodrazitveZaNazaj with the documents selected in the
        /// parent view model, then reloads. On failure the exception is only logged, the user sees
        /// no message, and the reload is skipped, so the grid keeps its previous rows.
        /// </summary>
        public virtual void VpisPodrazitevZaNazaj()
        {
            try
            {
                Situacije.SituacijaVpisiPodrazitveZaNazaj(((Views.SituacijeDokumentViewModel)ParentViewModel).SelectedItemsDok);
                OsveziPodatke();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "SituacijePodrazitve_VpisZaNazaj");
            }
        }
        #endregion

    }
}
