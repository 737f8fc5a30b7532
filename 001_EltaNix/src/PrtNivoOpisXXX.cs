/*
 * Holds five free-text strings with no behaviour; OrgOpis, OrgOpom, DopoOpis and Opom share names
 * with properties of PRTWPF_Nivo, and WBS matches PRT_DokSklNivo.WBS.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.ModuleInjection;
using System.Data.SqlClient;
using System.Xml.Serialization;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.Office.History;
using System.Windows;
using DevExpress.Mvvm.Native;
using System.Diagnostics.Eventing.Reader;
using DevExpress.Data.Native;
using DevExpress.Xpf.Core.ConditionalFormatting;

namespace EltaNix
{
    public class PrtNivoOpisXXX
    {
        public string OrgOpis { get; set; }
        public string OrgOpom { get; set; }
        public string DopoOpis { get; set; }
        public string Opom { get; set; }
        public string WBS { get; set; }

    }
}
