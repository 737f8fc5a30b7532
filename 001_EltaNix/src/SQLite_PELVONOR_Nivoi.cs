/*
 * Defines sqlite-net table classes whose properties are filtered for two separate paths: [Ignore]
 * keeps a property out of the SQLite table and [XmlIgnore] keeps it out of XmlSerializer output. A
 * property with both exists only in memory, one with [Ignore] alone travels in XML but is not
 * stored, and one with [XmlIgnore] alone is stored but not exported. Every auto-increment key here
 * is marked [XmlIgnore], so XML never carries local row ids.
 */
using SQLite;
using System;
using System.Xml.Serialization;

namespace EltaNix
{
    /// <summary>
    /// _id, _id_IDDok_parent and _id_parent are stored but not exported, while IDNivoPov,
    /// IDNivo_IZ, IDNivo_NA and IDS_NivoPovTip travel in XML as well.
    /// </summary>
    [Table("PRT_NivoPov")]
    public class PRT_NivoPov
    {
        [XmlIgnore]
        [PrimaryKey, AutoIncrement, NotNull]
        public int _id { get; set; }
        [XmlIgnore]
        public int? _id_IDDok_parent { get; set; }
        public int? IDNivoPov { get; set; }
        public int? IDNivo_IZ { get; set; }
        public int? IDNivo_NA { get; set; }
        public int? IDS_NivoPovTip { get; set; }
        [XmlIgnore]
        public int? _id_parent { get; set; }

        /// <summary>
        /// OrgKlj_IZ, OrgID_IZ, OrgKlj_NA and OrgID_NA carry both attributes, so their values live
        /// only while the object is in memory and are lost on save or export.
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public string OrgKlj_IZ { get; set; }
        
        [XmlIgnore]
        [Ignore]
        public Int64? OrgID_IZ { get; set; }
        [XmlIgnore]
        [Ignore]
        public string OrgKlj_NA { get; set; }
        [XmlIgnore]
        [Ignore]
        public Int64? OrgID_NA { get; set; }
    }

    /// <summary>
    /// These items are serialized inside PRTWPF_Nivo.PRT_NivoWSPVred, so the attributes here decide
    /// which of their values appear in that XML.
    /// </summary>
    [Table("PRT_NivoWSPVred")]
    public class PRT_NivoWSPVred
    {
        [XmlIgnore]
        [PrimaryKey, AutoIncrement, NotNull]
        public int _id { get; set; }
        [XmlIgnore]
        public int IDNivoWSPVred { get; set; }
        [XmlIgnore]
        public int? lastUserId { get; set; }
        [XmlIgnore]
        public string lastChange { get; set; }
        public int? _IdNivo { get; set; }
        /// <summary>
        /// These int and bool members are not nullable, so an element missing from incoming XML
        /// leaves them at 0 or false rather than null.
        /// </summary>
        public int IDWSPVred { get; set; }
        public bool Dopo { get; set; }
        public string Vred { get; set; }
        public int IDS_VrsDel { get; set; }
        public int IDWSPGru { get; set; }
        public int IDWSPSkup { get; set; }
        public int IDWSPKor { get; set; }

        [XmlIgnore]
        public string OrgKlj { get; set; }
        [XmlIgnore]
        public int? OrgID { get; set; }

        /// <summary>
        /// Runtime-only id, neither a column nor exported; the stored and exported id is _IdNivo.
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public int? IDNivo { get; set; }

    }

    [Table("PRT_DokDdv")]
    public class PRT_DokDdv
    {
        [XmlIgnore]
        [PrimaryKey, AutoIncrement, NotNull]
        public int _id { get; set; }
        [XmlIgnore]
        public int? _id_IDDok_parent { get; set; }

        public int? IDDok { get; set; }
        public int? IDDokDDV { get; set; }
        public Decimal? DdvProc { get; set; }

        public int? IDS_DdvTip { get; set; }
        public Decimal? VredBrezPop { get; set; }
        public Decimal? VredPopIzr { get; set; }
        public Decimal? VredPop { get; set; }

        public Decimal? Vred { get; set; }
        public Decimal? VredDdv { get; set; }
        public Decimal? VredDdvIzr { get; set; }
        public Decimal? VredBru { get; set; }

        public Decimal? VredObrBrezPop { get; set; }
        public Decimal? VredObrPop { get; set; }
        public Decimal? VredObr { get; set; }
        public Decimal? VredObrDdv { get; set; }
        public Decimal? VredObrBru { get; set; }

        [XmlIgnore]
        public int? _id_parent { get; set; }
        public Decimal? VredObrPodrBrezPop { get; set; }


        /// <summary>
        /// The three Podr_ values are held only in memory, unlike VredObrPodrBrezPop above, which
        /// is both stored and exported.
        /// </summary>
        [Ignore]
        [XmlIgnore]
        public Decimal? Podr_VredObrPodrBrezPop { get; set; }

        [Ignore]
        [XmlIgnore]
        public Decimal? Podr_Popust { get; set; }

        [Ignore]
        [XmlIgnore]
        public Decimal? Podr_DDV { get; set; }

    }

    [Table("PRT_DokAtr")]
    public class PRT_DokAtr
    {
        [XmlIgnore]
        [PrimaryKey, AutoIncrement, NotNull]
        public int _id { get; set; }
        [XmlIgnore]
        public int? _id_IDDok_parent { get; set; }

        /// <summary>
        /// Tvred, Dvred and Nvred give two string slots and one decimal slot per row; PRT_ProAtr
        /// below has the same shape keyed by IDPro instead of IDDok.
        /// </summary>
        public int? IDDokAtr { get; set; }
        public int? IDDok { get; set; }
        public string Tvred { get; set; }
        public string Dvred { get; set; }
        public Decimal? Nvred { get; set; }

        [XmlIgnore]
        public int? _id_parent { get; set; }
        public string SifAtr { get; set; }

    }

    [Table("PRT_ProAtr")]
    public class PRT_ProAtr
    {
        [XmlIgnore]
        [PrimaryKey, AutoIncrement, NotNull]
        public int _id { get; set; }
        [XmlIgnore]
        public int? _id_IDPro_parent { get; set; }

        public int? IDProAtr { get; set; }
        public int? IDPro { get; set; }
        public string Tvred { get; set; }
        public string Dvred { get; set; }
        public Decimal? Nvred { get; set; }

        [XmlIgnore]
        public int? _id_parent { get; set; }
        public string SifAtr { get; set; }

    }

    [Table("PRT_DokSkl")]
    public class PRT_DokSkl
    {
        [XmlIgnore]
        [PrimaryKey, AutoIncrement, NotNull]
        public int _id { get; set; }
        public int? _idDok { get; set; }
        public int? Varianta { get; set; }
        public int? IDDok_pog { get; set; }
    }

    [Table("PRT_DokSklNivo")]
    public class PRT_DokSklNivo
    {
        [XmlIgnore]
        [PrimaryKey, AutoIncrement, NotNull]
        public int _id { get; set; }
        public int? _PRT_DokSkl { get; set; }
        public int? idTip { get; set; }
        public string WBS { get; set; }
        public int? Globina { get; set; }
        public int? Zap { get; set; }
        public string Opis { get; set; }
        public int? _idParent { get; set; }
        public int? GlRekapitulacija { get; set; }
        /// <summary>
        /// TipOpis and TemplateNaziv are not columns but, lacking [XmlIgnore], are still written to
        /// XML.
        /// </summary>
        [Ignore]
        public string TipOpis { get; set; }
        [Ignore]
        public string TemplateNaziv { get; set; }

        /// <summary>
        /// Controls that show the object as text display Opis; a null Opis makes ToString return
        /// null.
        /// </summary>
        public override string ToString()
        {
            return Opis;
        }
    }

    [Table("PRT_SitPodr")]
    public class PRT_SitPodr
    {
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int IDSSitPodr { get; set; }
        public int IDDok_Pog { get; set; }
        [MaxLength(30)]
        public string IDS_VrsDel { get; set; }
        public int ObdoInd { get; set; }
        public decimal? IndexObr { get; set; }
        public decimal? VredObrNarBrezPopMes { get; set; }
        public decimal? VredObrPodrBrezPopMes { get; set; }
        public DateTime? lastChange { get; set; }
        public int? parent_IDSSitPodr { get; set; }
        public string IDS_VrsDelOpis { get; set; }
        /// <summary>
        /// Obdelan, DdvProc and Ods are not stored but are still serialized to XML, since they lack
        /// [XmlIgnore].
        /// </summary>
        [Ignore]
        public int? Obdelan { get; set; }
        [Ignore]
        public decimal? DdvProc { get; set; }
        [Ignore]
        public bool? Ods { get; set; }


    }
    [Table("PRT_SitPodrDdv")]
    public class PRT_SitPodrDdv
    {
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int IDSSitPodrDdv { get; set; }
        public int IDSSitPodr { get; set; }
        /// <summary>
        /// DdvProc and IDS_DdvTip are non-nullable here, so they read as 0 when unset, whereas
        /// PRT_DokDdv keeps DdvProc nullable.
        /// </summary>
        public decimal DdvProc { get; set; }
        public int IDS_DdvTip { get; set; }
        public decimal? VredObrNarBrezPopMes { get; set; }
        public decimal? VredObrPodrBrezPopMes { get; set; }
        public DateTime? lastChange { get; set; }
        public int? parent_IDSSitPodrDdv { get; set; }
        public decimal? PopProc { get; set; }

        [Ignore]
        [XmlIgnore]
        public decimal? Podr_VredObrPodrBrezPop { get; set; }
        [Ignore]
        [XmlIgnore]
        public decimal? Podr_Popust { get; set; }

        [Ignore]
        [XmlIgnore]
        public decimal? Podr_DDV { get; set; }

    }



}
