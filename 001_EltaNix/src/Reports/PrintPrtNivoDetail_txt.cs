namespace EltaNix.Reports
{
    /// <summary>
    /// Detailed list of a document's items (LPrtNivo), with the plain description (Opis), to which
    /// KreirajIzpisPrtNivo has already added the notes asked for.
    /// </summary>
    public partial class PrintPrtNivoDetail_txt : DevExpress.XtraReports.UI.XtraReport
    {
        public PrintPrtNivoDetail_txt()
        {
            InitializeComponent();
        }
    }
}
