namespace EltaNix.Reports
{
    /// <summary>
    /// Cover page of an offer or bill of quantities: the document, project, parties and date, then the
    /// value summary (lPrtDokDdvVertical). The data source is the one-element collection that
    /// PonudbeReportClass.KreirajIzpisPrtNivo builds for "PrvaStran"; callers add the Datum parameter.
    /// </summary>
    public partial class PrintPrtDokPrvaStran : DevExpress.XtraReports.UI.XtraReport
    {
        public PrintPrtDokPrvaStran()
        {
            InitializeComponent();
        }
    }
}
