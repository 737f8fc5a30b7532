namespace EltaNix.Reports
{
    /// <summary>
    /// Recapitulation of an interim statement: as PrintPrtDokRekapitulacija (the same groups down to the
    /// chosen depth), with their cumulative and monthly billed values, then the statement summary
    /// (lPrtDokDdvVertical, Vred and VredMes).
    /// </summary>
    public partial class PrintPrtDokRekapitulacijaSituacija : PrintPrtDokRekapitulacija
    {
        public PrintPrtDokRekapitulacijaSituacija()
        {
            InitializeComponent();
        }
    }
}
