namespace EltaNix.Reports
{
    /// <summary>
    /// Cover page of an interim statement: base, price increase (only when IzpisiPodrazitev), discount,
    /// net, VAT and gross, each as contract, previous cumulative, current cumulative and monthly amount.
    /// The data source is SituacijaIzpisi.IzpisiSituacijoPrvaStran.
    /// </summary>
    public partial class PrintSituacijaPrvaStran : DevExpress.XtraReports.UI.XtraReport
    {
        public PrintSituacijaPrvaStran()
        {
            InitializeComponent();
        }
    }
}
