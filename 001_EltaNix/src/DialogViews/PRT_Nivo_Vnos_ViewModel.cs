/*
 * Drives the dialog for entering or editing a PRT_Nivo entry: its bound properties hold the
 * descriptions, unit, quantity, price and web API choice. UrejanjeRTF opens a rich-text editor
 * dialog for one text and returns the edited HTML. ZazeniWizard loads the lVrstaDel list from the
 * selected web API and runs the wizard dialog. When the wizard saves, ZazeniWizard copies its
 * results into these properties and closes the current dialog. The IDataErrorInfo indexer marks
 * Opis and IDS_MerEnot as required.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.RichEdit;
using DevExpress.XtraRichEdit.API.Native;
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using EltaNix.Properties;

namespace EltaNix.DialogViews
{
    [POCOViewModel]
    public class PRT_Nivo_Vnos_ViewModel : IDataErrorInfo
    {
        /// <summary>
        /// Both dialog services are looked up by key, so the view must register them as dialogRTF
        /// and dialogWizard.
        /// </summary>
        protected IDialogService DialogServiceRTF { get { return this.GetService<IDialogService>("dialogRTF"); } }
        protected IDialogService DialogServiceWizard { get { return this.GetService<IDialogService>("dialogWizard"); } }
        [ServiceProperty]
        public virtual IMessageBoxService MessageBoxService { get { return null; } }
        protected ISplashScreenService SplashScreenService { get { return this.GetService<ISplashScreenService>(); } }

        public virtual double DialogHeight { get; set; }

        public virtual double DialogWidth { get; set; }

        public virtual bool IsHtmlText { get; set; }

        private static readonly Logger nlog = LogManager.GetCurrentClassLogger();
        public virtual string OznWSP { get; set; }
        public virtual string HeaderText { get; set; }
        public virtual string KrOpis { get; set; }
        public virtual string Opis { get; set; }
        public virtual string OrgOpis { get; set; }
        public virtual string OrgOpom { get; set; }
        public virtual string DopoOpis { get; set; }
        public virtual string Opomba { get; set; }
        public virtual string IDS_MerEnot { get; set; }
        public virtual decimal Kol { get; set; }
        public virtual decimal? CenaPpd { get; set; }
        public virtual int? _idNivo { get; set; }
        public bool WizardEnabled { get; set; }
        public virtual string Sif { get; set; }
        public virtual string TrenZapis { get; set; }
        public virtual int? _WebApiID { get; set; }
        public virtual string SifraWebApi { get; set; }

        public string _WebApiName { get; set; }

        public string _WebApiHttpAddres { get; set; }
        public string IDS_Val_SourceID { get; set; }
        public bool ObOdpiranjuZazeniWizard { get; set; }
        public virtual bool ComboWebApiReadonly { get; set; }

        public virtual ObservableCollection<PRT_S_MerEnot_TXT> lMerEnote { get; set; }
        public virtual ObservableCollection<Prt_Nivo> lPrtNivo { get; set; }
        public virtual ObservableCollection<PRTWPF_Web> lPRTWPF_Web { get; set; }
        public List<PRT_NivoWSPVred> lPRT_NivoWspVred { get; set; }
        public virtual bool VnosNivoTip2 { get; set; }
        public virtual bool enabledShrani { get; set; }
        public virtual bool enabledShraniIzhod { get; set; }
        public virtual bool enabledNaprej { get; set; }
        public virtual bool enabledNazaj { get; set; }
        public virtual bool enabledIzhod { get; set; }
        public virtual bool enabledDodaj { get; set; }
        public virtual bool enabledNaZacetek { get; set; }
        public virtual bool enabledNaKonec { get; set; }
        public bool OpomEdit { get; set; }
        public bool NivoTreeAdmPodEdit { get; set; }
        public bool VnosWizard { get; set; }
        public bool UrediWizard { get; set; }


        /// <summary>
        /// Returns Tekst unchanged unless the user confirms with OK. The editor is read-only when
        /// isReadonly or ComboWebApiReadonly is set, but the OK command's CanExecute checks
        /// isReadonly alone. With only ComboWebApiReadonly set, OK therefore stays enabled over a
        /// text that cannot be edited.
        /// </summary>
        public virtual string UrejanjeRTF(string Tekst, bool isReadonly, bool isHtmlText)
        {
            string enehtmlText = Tekst;
            bool isReadonlyToOk = isReadonly || ComboWebApiReadonly ? true : false;
            var RTfModel = DevExpress.Mvvm.POCO.ViewModelSource.Create(() => new RTF_EditViewModel());
            RTfModel.Tekst = Tekst;
            RTfModel.isReadonly = isReadonlyToOk;
            RTfModel.isHtmlText = isHtmlText;

            // The OK command does nothing when run; the dialog result is matched to btnOk by
            // reference below.
            UICommand btnOk = new UICommand()
            {
                Caption = "OK",
                Command = new DelegateCommand<CancelEventArgs>(x => { return; }, x => !isReadonly),
                IsCancel = false,
                IsDefault = true,
            };

            var res = DialogServiceRTF.ShowDialog(
                        dialogCommands: new List<UICommand>() {
                            btnOk,
                            new UICommand { Id = MessageBoxResult.Cancel, Caption = Resources.dialPrintPrt_Nivo_GumbCancel.ToString(), IsCancel = true, IsDefault = false }
                        },
                        title: "Urejanje RTF",
                        viewModel: RTfModel);
            if (ReferenceEquals(res, btnOk))
            {
                var pom = RTfModel.Tekst;
                // On OK, the edited text is loaded as HTML into a temporary RichEditControl and
                // exported again with the body element as root. The returned string is therefore
                // that control's HTML export, not the editor's raw text, and the control is
                // disposed after use.
                using (RichEditControl richEdit = new RichEditControl())
                {
                    richEdit.ExportOptions.HtmlOptions.ExportRootTag = DevExpress.XtraRichEdit.Export.Html.ExportRootTag.Body;
                    richEdit.HtmlText = pom;
                    DocumentRange range = richEdit.Document.Range;
                    enehtmlText = richEdit.HtmlText;
                }
            }

            return enehtmlText;
        }

        /// <summary>
        /// Needs _WebApiID; without it, only the WebApi_OsnovnaPovezava resource message is shown.
        /// </summary>
        public virtual void ZazeniWizard()
        {
            try
            {
                if (_WebApiID.HasValue)
                {
                    SplashScreenService.ShowSplashScreen("Preverjam web dostop");
                    var WizardModel = DevExpress.Mvvm.POCO.ViewModelSource.Create(() => new PRT_Nivo_VnosWizardViewModel());
                    SplashScreenService.ShowSplashScreen(Resources.Wizard_PrenasamIzWebApi.ToString());
                    // The splash screen stays up during the web API call and is hidden before the
                    // result is checked. A null or empty lVrstaDel aborts with the same resource
                    // message in both cases.
                    WizardModel.lVrstaDel = DataAccess.WebApi_PreberiPRT_S_VrsDel(_WebApiID.Value, IDS_Val_SourceID);
                    SplashScreenService.HideSplashScreen();
                    if (WizardModel.lVrstaDel == null)
                    {
                        throw new Exception(Resources.DialogNivoOpisiShow_ErrorWizzardNiAktiven.ToString());
                    }
                    else if (WizardModel.lVrstaDel.Count == 0)
                    {
                        throw new Exception(Resources.DialogNivoOpisiShow_ErrorWizzardNiAktiven.ToString());
                    }
                    // The dialog's current values are copied into the wizard so it starts from
                    // them. ShowDialog gets no dialog commands here, so closing the dialog and
                    // setting the Shrani flag are left to the wizard.
                    WizardModel._idNivo = _idNivo;
                    WizardModel._WebApiId = _WebApiID;
                    WizardModel.CenaPpd = CenaPpd;
                    WizardModel.Opom = Opomba;
                    WizardModel.Kol = Kol;
                    WizardModel.IDS_Val_SourceID = IDS_Val_SourceID;
                    WizardModel._WebApiHttpAddres = _WebApiHttpAddres;
                    this.DialogServiceWizard.ShowDialog(dialogCommands: null, title: Resources.Wizard_naslovOkna.ToString(), viewModel: WizardModel);

                    // Results are copied back only when the wizard sets Shrani. VnosWizard is set
                    // when _idNivo is null and UrediWizard when it has a value, so exactly one of
                    // them is true. Then the dialog hosting this view model is closed.
                    if (WizardModel.Shrani)
                    {
                        this.lPRT_NivoWspVred = WizardModel.lPRT_NivoWspVred;
                        OznWSP = WizardModel.Result.Wsp;
                        KrOpis = WizardModel.Result.KrOpis;
                        Opis = WizardModel.Result.Opis;
                        OrgOpom = WizardModel.Result.OrgOpom;
                        DopoOpis = WizardModel.Result.DopoOpis;
                        Opomba = WizardModel.Result.Opom;
                        IDS_MerEnot = WizardModel.Result.IDS_MerEnot_SourceID;
                        CenaPpd = WizardModel.Result.CenaPpd;
                        Kol = WizardModel.Result.Kol;
                        VnosWizard = _idNivo.HasValue ? false : true;
                        UrediWizard = _idNivo.HasValue ? true : false;
                        var DialogService = (ICurrentWindowService)this.GetService<ICurrentDialogService>();
                        DialogService.Close();
                    }
                }
                else
                {
                    MessageBoxService.ShowMessage(Resources.WebApi_OsnovnaPovezava);
                }
            }
            catch (Exception ex)
            {
                // A failure can happen while the splash screen is shown, as in the web API call,
                // so the splash is hidden if it is still active before the error is logged and
                // shown.
                if (SplashScreenService.IsSplashScreenActive)
                {
                    SplashScreenService.HideSplashScreen();
                }
                nlog.Error(ex, "DialogNivoOpisiShow_Error");
                MessageBoxService.ShowMessage(ex.Message);
            }
        }

        public string Error { get; private set; }

        /// <summary>
        /// Returns an error text for an empty Opis or IDS_MerEnot and an empty string otherwise,
        /// which the binding treats as valid. No other column is ever flagged.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "Opis")
                {
                    if (string.IsNullOrEmpty(Opis))
                    {
                        return Resources.errVnosPodatka.ToString();
                    }
                }
                else if (columnName == "IDS_MerEnot")
                {
                    if (string.IsNullOrEmpty(IDS_MerEnot))
                    {
                        return Resources.errVnosPodatka.ToString();
                    }
                }
                return string.Empty;
            }
        }
    }
}
