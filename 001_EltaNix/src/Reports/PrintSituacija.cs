namespace EltaNix.Reports
{
    /// <summary>
    /// Interim statement: last year's carry-over, the current statement and the running total, then the
    /// monthly amounts of this year. The data source is SituacijaIzpisi.IzpisiSituacijo.
    /// </summary>
    public partial class PrintSituacija : DevExpress.XtraReports.UI.XtraReport
    {
        public PrintSituacija()
        {
            InitializeComponent();
        }
    }
}
