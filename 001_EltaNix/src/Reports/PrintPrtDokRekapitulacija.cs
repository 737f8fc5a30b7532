using System;
using System.Drawing.Printing;

namespace EltaNix.Reports
{
    /// <summary>
    /// Recapitulation of a document: its groups down to the chosen depth with their values, then the value
    /// summary (lPrtDokDdvVertical). The data source is the collection of PonudbeReportClass.PrintPrtNivo.
    /// </summary>
    public partial class PrintPrtDokRekapitulacija : DevExpress.XtraReports.UI.XtraReport
    {
        public PrintPrtDokRekapitulacija()
        {
            InitializeComponent();
        }

        private void Detail1_BeforePrint(object sender, PrintEventArgs e)
        {
            // Only groups (IDS_NivoTip 1) are recapitulated, down to the depth chosen in the print
            // dialog; without one, only the top level.
            int? globina = ((PonudbeReportClass.PrintPrtNivo)GetCurrentRow()).LParametri[0].Globina;
            e.Cancel = Convert.ToInt32(DetailReport.GetCurrentColumnValue("IDS_NivoTip")) != 1
                || Convert.ToInt32(DetailReport.GetCurrentColumnValue("Globina")) > (globina ?? 1);
        }
    }
}
