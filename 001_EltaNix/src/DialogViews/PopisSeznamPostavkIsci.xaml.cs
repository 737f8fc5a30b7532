/*
 * Lets the user filter documents by project id, document id and description, and shows the results
 * in a grid. Each filter editor's Validate handler, while the value is changing, writes its filter
 * into the view model and reruns the search. OsveziDokumente reads from local data when
 * IzvorPodatkov is "Lokalno" and from the web API otherwise, and the control then rebinds the grid
 * to SeznamDok. A double-click stores the focused row's id and its "id - description" label in the
 * view model and closes the dialog through the POCO dialog service.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Editors;

namespace EltaNix.DialogViews
{
    public partial class PopisSeznamPostavkIsci : UserControl
    {
        private static readonly NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();
        public PopisSeznamPostavkIsci()
        {
            InitializeComponent();
        }

        private void btnIsci_Click(object sender, RoutedEventArgs e)
        {
            OsveziSeznamDokumentov();
        }

        /// <summary>
        /// OsveziDokumente logs and swallows its own load errors, leaving SeznamDok as it was, so
        /// this catch mainly sees binding failures. Setting ItemsSource to null first makes the
        /// grid rebind even when SeznamDok is the same instance.
        /// </summary>
        private void OsveziSeznamDokumentov()
        {
            try
            {
                PopisSeznamPostavkIsciViewModel viewModel = this.DataContext as PopisSeznamPostavkIsciViewModel;
                viewModel.OsveziDokumente();

                grdSeznamDok.ItemsSource = null;
                grdSeznamDok.ItemsSource = viewModel.SeznamDok;
                grdSeznamDok.RefreshData();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "OsveziSeznamDokumentov");
                MessageBox.Show(ex.Message);
            }
        }

        private void grdSeznamDok_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The focused row is used, not the row under the mouse pointer.
                int rowHandle = tableView1.FocusedRowHandle;
                PopisSeznamPostavkIsciViewModel viewModel = this.DataContext as PopisSeznamPostavkIsciViewModel;
                viewModel.OznacenIdDok = Convert.ToString(grdSeznamDok.GetCellValue(rowHandle, "_id"));
                // Shown as "_id - Opis"; a null Opis cell is shown as an empty description.
                viewModel.OznacenIdDokName = string.Format("{0} - {1}", grdSeznamDok.GetCellValue(rowHandle, "_id").ToString(), Convert.ToString(grdSeznamDok.GetCellValue(rowHandle, "Opis")));
                viewModel.ZapriDialog();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "grdSeznamDok_MouseDoubleClick");
                MessageBox.Show(ex.Message);
            }
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Runs one search with the current filters, then puts focus in the description box.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            OsveziSeznamDokumentov();
            this.txtDokument.Focus();
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            PopisSeznamPostavkIsciViewModel viewModel = this.DataContext as PopisSeznamPostavkIsciViewModel;
            viewModel.ZapriDialog();
        }

        /// <summary>
        /// Serves the project-id editor txtidPro. A null value gives an empty filter and clears the
        /// error state, "0" is treated as no filter and empties the box, and any other text is used
        /// as typed. The filter is pushed and the search rerun only while the value is changing, so
        /// typing "0" sets IDPro to "" and lists every project.
        /// </summary>
        private void TextEdit_Validate(object sender, ValidationEventArgs e)
        {
            string retVal = "";

            if (e.Value == null)
            {
                this.txtidPro.ShowError = false;
                retVal = "";
            }
            else if (e.Value.ToString() == "0")
            {
                retVal = "";
                this.txtidPro.EditValue = "";
            }
            else
            {
                retVal = e.Value.ToString();
            }

            if (e.UpdateSource == DevExpress.Xpf.Editors.Validation.Native.UpdateEditorSource.ValueChanging)
            {
                PopisSeznamPostavkIsciViewModel viewModel = this.DataContext as PopisSeznamPostavkIsciViewModel;
                viewModel.IDPro = retVal;
                OsveziSeznamDokumentov();
            }
        }

        /// <summary>
        /// Same rules as the project-id handler, applied to txtIdDok and IDDok.
        /// </summary>
        private void txtIdDok_Validate(object sender, ValidationEventArgs e)
        {
            string retVal = "";

            if (e.Value == null)
            {
                this.txtIdDok.ShowError = false;
                retVal = "";
            }
            else if (e.Value.ToString() == "0")
            {
                retVal = "";
                this.txtIdDok.EditValue = "";
            }
            else
            {
                retVal = e.Value.ToString();
            }

            if (e.UpdateSource == DevExpress.Xpf.Editors.Validation.Native.UpdateEditorSource.ValueChanging)
            {
                PopisSeznamPostavkIsciViewModel viewModel = this.DataContext as PopisSeznamPostavkIsciViewModel;
                viewModel.IDDok = retVal;
                OsveziSeznamDokumentov();
            }
        }

        /// <summary>
        /// Unlike the id editors, "0" gets no special handling here; only null becomes an empty
        /// Opis.
        /// </summary>
        private void txtDokument_Validate(object sender, ValidationEventArgs e)
        {
            if (e.Value == null)
            {
                this.txtDokument.ShowError = false;
            }

            if (e.UpdateSource == DevExpress.Xpf.Editors.Validation.Native.UpdateEditorSource.ValueChanging)
            {
                PopisSeznamPostavkIsciViewModel viewModel = this.DataContext as PopisSeznamPostavkIsciViewModel;
                viewModel.Opis = e.Value == null ? "" : e.Value.ToString();
                OsveziSeznamDokumentov();
            }
        }
    }

    [POCOViewModel]
    public class PopisSeznamPostavkIsciViewModel
    {
        private static readonly NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();
        public virtual string Opis { get; set; }
        public virtual string IDDok { get; set; }
        public virtual string IDPro { get; set; }
        public virtual string OznacenIdDok { get; set; }
        public virtual string OznacenIdDokName { get; set; }
        public virtual int? OznaceniWebId { get; set; }
        public virtual string IzvorPodatkov { get; set; }

        /// <summary>
        /// Used only by the web-API branch of OsveziDokumente.
        /// </summary>
        public virtual int PRTWPF_Web_id { get; set; }
        public virtual string idsValSource { get; set; }
        public virtual string DemoPodatki { get; set; }


        /// <summary>
        /// Replaced with a new collection on each successful refresh, not filled in place.
        /// </summary>
        public virtual ObservableCollection<Prt_Dok> SeznamDok { get; set; }

        protected virtual ICurrentDialogService DialogWindowService
        {
            get { return null; }
        }

        /// <summary>
        /// Resolved through GetService on every access.
        /// </summary>
        protected ISplashScreenService SplashScreenService
        {
            get { return this.GetService<ISplashScreenService>(); }
        }

        /// <summary>
        /// Empty IDDok or IDPro becomes null, meaning no filter, so "15" gives 15 and "" gives
        /// null. Non-numeric text makes int.Parse throw; the catch then hides the splash screen and
        /// logs the error, and SeznamDok keeps its previous value. The local branch passes the
        /// project id, "SeznamPostavk", the document id and Opis. The web branch ignores these
        /// filters and passes only PRTWPF_Web_id, idsValSource and DemoPodatki.
        /// </summary>
        public virtual void OsveziDokumente()
        {
            try
            {
                this.SplashScreenService.ShowSplashScreen();
                this.SplashScreenService.SetSplashScreenState(EltaNix.Properties.Resources.KreiramSeznamDokumentovSplashScreen);
                int? idDok = !string.IsNullOrEmpty(IDDok) ? (int?)int.Parse(IDDok) : (int?)null;
                int? idPro = !string.IsNullOrEmpty(IDPro) ? (int?)int.Parse(IDPro) : (int?)null;
                if (IzvorPodatkov == "Lokalno")
                {
                    SeznamDok = DataAccess.PreberiDokumenteZaProjekt(idPro, "SeznamPostavk", idDok, Opis);
                }
                else
                {
                    SeznamDok = DataAccess.WebApi_PreberiPrioDok(PRTWPF_Web_id, idsValSource,DemoPodatki);
                }
                if(this.SplashScreenService.IsSplashScreenActive)
                    this.SplashScreenService.HideSplashScreen();

            }
            catch (Exception ex)
            {
                if (this.SplashScreenService.IsSplashScreenActive)
                    this.SplashScreenService.HideSplashScreen();
                nlog.Error(ex, "OsveziDokumente");
            }
        }

        /// <summary>
        /// Closes through the ICurrentDialogService got from GetService, not through the
        /// DialogWindowService property.
        /// </summary>
        public virtual void ZapriDialog()
        {
            var dialogService = this.GetService<ICurrentDialogService>();
            dialogService.Close();
        }

        public string Error { get; private set; }
    }
}
