/*
 * Holds one row of a document import list as settable properties, with a selection flag and an
 * optional parent link.
 */
using DevExpress.Xpf.Core;

namespace EltaNix
{
    public class PRT_Dok_Situacije_Uvoz 
    {
        public bool IsChecked { get; set; }
        public int IDDok { get; set; }
        /// <summary>
        /// Nullable, so a document may have no parent.
        /// </summary>
        public int? IDDok_parent { get; set; }
        public int Obdo { get; set; }
        public string Opis { get; set; }
        public int CanBeImported { get; set; }

        public string OrgKlj { get; set; }
    }
}
