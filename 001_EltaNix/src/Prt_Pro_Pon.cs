using System;
using System.Collections.Generic;

namespace EltaNix
{
    /// <summary>
    /// Projekt s ponudbenimi dokumenti
    /// </summary>
    public class Prt_Pro_Pon : Prt_Pro
    {
        /// <summary>
        /// Still a public field, so XmlSerializer keeps writing it; an empty list comes out as an
        /// empty element rather than being left out. It hides Prt_Pro.Prt_Dok, so it carries the same
        /// XML attribute, as XmlSerializer refuses a hiding member whose XML attributes differ.
        /// </summary>
        [System.Obsolete("Not used anymore", false)]
        [System.ComponentModel.Browsable(false)]
        [System.Xml.Serialization.XmlArray("Prt_Dok")]
        public List<Prt_Dok> Prt_Dok = new List<Prt_Dok>();

        /// <summary>
        /// Izvoz Prt_Dok_Pon, potrebno je označiti XmlArray
        /// </summary>
        [System.Xml.Serialization.XmlArray("Prt_Dok_Pon")]//XmlArrayAttribute
        public List<Prt_Dok_Pon> Prt_Dok_Pon = new List<Prt_Dok_Pon>();
    }

    /// <summary>
    /// Definiran XML za prenos v xpert
    /// </summary>
    public class Prt_Dok_Pon
    {
        #region Spremenljivke
        /// <summary>
        /// _id iz Prt_Dok
        /// </summary>
        public System.Int32 IDDok { get; set; }
        /// <summary>
        /// IDDok_Na iz Prt_Dok
        /// </summary>
        public System.Int32? IDDok_Na { get; set; }
        /// <summary>
        /// Guid iz Prt_Dok
        /// </summary>
        public System.Guid Guid { get; set; }
        /// <summary>
        /// PopProcLas iz Prt_Dok
        /// </summary>
        public System.Decimal? PopProcLas { get; set; }
        /// <summary>
        /// DDVProcLas iz Prt_Dok
        /// </summary>
        public System.Decimal? DdvProcLas { get; set; }
        /// <summary>
        /// IDS_Jez_SourceID iz Prt_Dok
        /// </summary>
        public System.String IDS_Jez_SourceID { get; set; }
        /// <summary>
        /// IDS_Val_SourceID iz Prt_Dok
        /// </summary>
        public System.String IDS_Val_SourceID { get; set; }
        /// <summary>
        /// Opis dodatne fakture ponudnika - za izpis v podrobnostih na pooblaščeni banki, dokazilo o kvaliteti(Pon_Opmb_Pon), Oznaka Ponudbe - 9 mestna oznaka ali jo Ponudnik vpiše ali jo zgeneriramo v Xpertu (Pon_Ozn)
        /// </summary>
        public System.String Pon_Opmb_Pon { get; set; }
        /// <summary>
        /// Pon_Ozn
        /// </summary>
        public System.String Pon_Ozn { get; set; }
        /// <summary>
        /// StDecCena iz Prt_Dok
        /// </summary>
        public System.Decimal? StDecCena {get;set;}
        /// <summary>
        /// StDecKol iz Prt_Dok
        /// </summary>
        public System.Decimal? StDecKol { get; set; }
        /// <summary>
        /// StDecVred iz Prt_Dok
        /// </summary>
        public System.Decimal? StDecVred { get; set; }
        /// <summary>
        /// Izvoz PRT_DokAtr, potrebno je označiti XmlArray
        /// </summary>
        [System.Xml.Serialization.XmlArray("PRT_DokAtr")]//XmlArrayAttribute
        public List<PRT_DokAtr> PRT_DokAtr = new List<PRT_DokAtr>();

        /// <summary>
        /// Izvoz PRT_DokTXT, potrebno je označiti XmlArray
        /// </summary>
        [System.Xml.Serialization.XmlArray("PRT_Dok_TXT")]//XmlArrayAttribute
        public List<PRT_Dok_TXT> PRT_Dok_TXT = new List<PRT_Dok_TXT>();

        /// <summary>
        /// Izvoz PRT_NivoPov, potrebno je označiti XmlArray
        /// </summary>
        [System.Xml.Serialization.XmlArray("PRT_NivoPov")]//XmlArrayAttribute
        public List<PRT_NivoPov> PRT_NivoPov = new List<PRT_NivoPov>();
        /// <summary>
        /// Izvoz prt_Nivo, potrebno je označiti XmlArray
        /// </summary>
        [System.Xml.Serialization.XmlArray("Prt_Nivo")]//XmlArrayAttribute
        public List<Prt_Nivo_Pon> Prt_Nivo = new List<Prt_Nivo_Pon>();
        #endregion
    }

    /// <summary>
    /// One level of the offer tree; rows point to their parent by id, so the flat Prt_Nivo list
    /// must include every level an id refers to.
    /// </summary>
    public class Prt_Nivo_Pon
    {
        #region Spremenljivke
        public System.Int32 IDNivo { get; set; }

        /// <summary>
        /// Parent level id; null marks a top level. Rebuilding the tree depends on these ids
        /// matching IDNivo values in the same document.
        /// </summary>
        public System.Int32? IDNivoPrej { get; set; }

        public System.Int32? IDNivoPrejCase { get; set; }

        public System.Int32? IDS_NivoVrs { get; set; }

        public System.Int32? IDS_NivoTip { get; set; }

        /// <summary>
        /// Nullable so a level not linked to another one is written without this element instead of
        /// as zero.
        /// </summary>
        public System.Int32? IDNivo_Na { get; set; }

        /// <summary>
        /// Non-nullable, so a quantity is always written, and an unset one appears as 0.
        /// </summary>
        public System.Decimal Kol { get; set; }

        public System.String IDS_MerEnot_SourceID { get; set; }

        public System.Int32? Zap { get; set; }

        public System.String Sif { get; set; }

        public System.Int32? IDS_NivoPostTip { get; set; }

        public System.String SourceID { get; set; }

        public System.Int32? ZapDok { get; set; }

        /// <summary>
        /// Depth in the tree; it is stored and not derived here, so after moving levels it has to
        /// be kept in step with IDNivoPrej.
        /// </summary>
        public System.Int32? Globina { get; set; }

        public System.String OrgKlj { get; set; }

        public System.String OznWSP { get; set; }
        /// <summary>
        /// Lock and LockChld are nullable, so a missing flag stays distinct from false once read
        /// back.
        /// </summary>
        public System.Boolean? Lock { get; set; }
        public System.Boolean? LockChld { get; set; }
        public System.String SifraWebApi { get; set; }
        /// <summary>
        /// Nullable percentages: null means no value given, which is not the same as 0 percent.
        /// </summary>
        public System.Decimal? PopProcLas { get; set; }
        public System.Decimal? DdvProcLas { get; set; }
        public System.Decimal? CenaPonBrezPopLas { get; set; }
        public System.String Opom { get; set; }
        /// <summary>
        /// Written together with OrgKlj; both are expected to be filled by UpdateOrgKljOrgID before
        /// the export runs.
        /// </summary>
        public System.Int32? OrgID { get; set; }
        /// <summary>
        /// Izvoz PRT_NivoWSPVred, potrebno je označiti XmlArray
        /// </summary>
        [System.Xml.Serialization.XmlArray("PRT_NivoWSPVred")]//XmlArrayAttribute
        public List<PRT_NivoWSPVred> PRT_NivoWSPVred = new List<PRT_NivoWSPVred>();
        /// <summary>
        /// Izvoz PRT_Nivo_TXT, potrebno je označiti XmlArray
        /// </summary>
        [System.Xml.Serialization.XmlArray("PRT_Nivo_TXT")]//XmlArrayAttribute
        public List<PRT_Nivo_TXT> PRT_Nivo_TXT = new List<PRT_Nivo_TXT>();

        #endregion
    }
}
