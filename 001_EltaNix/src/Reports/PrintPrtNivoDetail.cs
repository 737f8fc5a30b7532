namespace EltaNix.Reports
{
    /// <summary>
    /// Detailed list of a document's items (LPrtNivo), with the rich description (OrgOpis) printed as
    /// HTML. The data source is the collection of PonudbeReportClass.PrintPrtNivo.
    /// </summary>
    public partial class PrintPrtNivoDetail : DevExpress.XtraReports.UI.XtraReport
    {
        public PrintPrtNivoDetail()
        {
            InitializeComponent();
        }
    }
}
