/*
 * Plain data holders with no logic. Prt_NivoDragDrop and Prt_PrtDokSklNivoDragDrop use
 * auto-properties, while Prt_NivoPredhodnaSituacija keeps its ids and decimals in public fields;
 * none carries a table attribute.
 */
using SQLite;

namespace EltaNix
{
    public class Prt_NivoDragDrop
    {
        public int _id { get; set; }
        public int? IDNivoPrej { get; set; }
        public int? IDNivoPrejCase { get; set; }
        public int? Zap { get; set; }
        public string Sender { get; set; }
        public int? IDS_NivoTip { get; set; }
        public int? XpertWebApiWebId { get; set; }
    }
    public class Prt_PrtDokSklNivoDragDrop
    {
        public int _id { get; set; }
        public int idTip { get; set; }
    }

    /// <summary>
    /// Every member is a nullable public field, so any value left unset stays null rather than
    /// zero.
    /// </summary>
    public class Prt_NivoPredhodnaSituacija
    {
        public int? _idDok;
        public int? _idDokParent;
        public int? IDNivo;
        public int? IDNivoPog;
        public decimal? KolIzv;
        public decimal? KolObr;
        public decimal? VredObrBrezPop;
        public decimal? VredObr;
        public decimal? VredObrDdv;
        public decimal? VredObrBru;
        public decimal? VredIzvNep;
    }

}
