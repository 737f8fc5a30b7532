/*
 * Plain property bag with no logic: an ID, an optional status ID, codes, an order number and
 * several description and remark texts.
 */
namespace EltaNix
{
    public class PRT_WSPGru
    {
        public int IDWSPgru { get; set; }
        public int? IDS_Stus { get; set; }
        public string Vari { get; set; }
        public string Sif { get; set; }
        public int Zap { get; set; }
        public string IDS_MerEnot { get; set; }
        public string IntOpomb { get; set; }
        public string Opis { get; set; }
        public string KrOpis { get; set; }
        public string Opom { get; set; }
        public string DodOpmb { get; set; }
        public string Opis_app_Jez { get; set; }        
    }
}
