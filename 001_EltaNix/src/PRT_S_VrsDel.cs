/*
 * Plain data holder with an ID, nullable related IDs, codes, order and description texts, plus a
 * list of PRT_WSPGru entries.
 */
using System.Collections.Generic;

namespace EltaNix
{
    public class PRT_S_VrsDel
    {
        public int IDS_VrsDel { get; set; }
        public int? IDS_VrsDelPrej { get; set; }
        public int? IDS_Stus { get; set; }
        public string Sif { get; set; }
        public int? Zap { get; set; }
        public string Grp{ get; set; }
        public bool WSP { get; set; }
        public int Wiz { get; set; }
        public string Opis { get; set; }
        public string KrOpis { get; set; }
        public string Opis_app_Jez { get; set; }
        public List<PRT_WSPGru> PRT_WSPgru { get; set; }
        public string Grupa { get; set; }
        public PRT_S_VrsDel()
        {            
            // The list starts empty rather than null, so callers can add entries or loop over it
            // without a null check.
            this.PRT_WSPgru = new List<PRT_WSPGru>();
        }
    }
}
