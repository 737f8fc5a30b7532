namespace EltaNix.Reports
{
    /// <summary>
    /// Detailed list of a document's items (LPrtNivo), as PrintPrtNivoDetail, but with the print date and
    /// the plain description (Opis), to which KreirajIzpisPrtNivo has already added the notes asked for.
    /// </summary>
    public partial class PrintPrtNivoDetail_txt : PrintPrtNivoDetail
    {
        public PrintPrtNivoDetail_txt()
        {
            InitializeComponent();
        }
    }
}
