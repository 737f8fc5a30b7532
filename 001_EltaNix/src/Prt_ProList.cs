/*
 * Describes project records and their text rows, so that one class shape serves both sqlite-net
 * tables and XmlSerializer export and import. Prt_ProList is the XML root collection, and each
 * Prt_Pro carries its text rows, documents and attributes as nested XML arrays. Attributes split
 * the members three ways. XmlIgnore keeps local keys and some columns out of XML, and
 * SQLite.Ignore keeps runtime-only values out of the table. LocalizedCategory with Display gives
 * each editable property a resource-keyed caption, group and order in a property grid.
 */
using System.Collections.Generic;

namespace EltaNix
{
    /// <summary>
    /// XmlElement writes each project as a direct Prt_Pro child element, with no extra list
    /// wrapper.
    /// </summary>
    public class Prt_ProList
    {
        [System.Xml.Serialization.XmlElement("Prt_Pro")]
        public List<Prt_Pro> Prt_Pro = new List<Prt_Pro>();
    }

    /// <summary>
    /// _id is a local autoincrement key kept out of XML, while IDPro is serialized, so only IDPro
    /// appears in exported data.
    /// </summary>
    [SQLite.Table("PRT_Pro")]
    public class Prt_Pro
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement, SQLite.NotNull]
        [System.Xml.Serialization.XmlIgnore]
        public int _id { get; set; }

        /// <summary>
        /// Stored in the table but left out of XML.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string _DatUvoza { get; set; }
        public int IDPro { get; set; }

        /// <summary>
        /// Display Order sorts entries in the grid. Group 1 uses 100 to 104, and its two source ID
        /// fields use 301 and 305, so they sort after the rest. Group 2 uses 201 to 203, and
        /// SQLite.MaxLength sets the column size.
        /// </summary>
        [LocalizedCategory(
            "PrtProPropertyGridGroup1",
            typeof(Properties.Resources))]
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiProjektiDetailOzn", Order = 100)]
        [SQLite.MaxLength(255)]
        public string Ozn { get; set; }

        [LocalizedCategory(
            "PrtProPropertyGridGroup1",
            typeof(Properties.Resources))]
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiPonudbaDetailIDS_Jez_SourceID", Order = 301)]
        [SQLite.MaxLength(20)]
        public string IDS_Jez_SourceID { get; set; }

        [LocalizedCategory(
            "PrtProPropertyGridGroup2",
            typeof(Properties.Resources))]
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiProjektiDetailOpmb", Order = 203)]
        public string Opmb { get; set; }
        /// <summary>
        /// Kljuc, like LogoMin, SliMin and Pro_demo, has no grid attributes but is still stored and
        /// serialized.
        /// </summary>
        public string Kljuc { get; set; }

        [LocalizedCategory(
            "PrtProPropertyGridGroup1",
            typeof(Properties.Resources))]
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiProjektiDetailUrl", Order = 103)]
        [SQLite.MaxLength(1000)]
        public string Url { get; set; }

        [LocalizedCategory(
            "PrtProPropertyGridGroup1",
            typeof(Properties.Resources))]
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiProjektiDetailLogo", Order = 102)]
        public string Logo { get; set; }
        public string LogoMin { get; set; }

        [LocalizedCategory(
            "PrtProPropertyGridGroup1",
            typeof(Properties.Resources))]
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(Properties.Resources), Name = "ProjektiVnosSli", Order = 101)]
        public string Sli { get; set; }
        public string SliMin { get; set; }

        [LocalizedCategory(
            "PrtProPropertyGridGroup1",
            typeof(Properties.Resources))]
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiPonudbaDetailIDS_Val_SourceID", Order = 305)]
        [SQLite.MaxLength(20)]
        public string IDS_Val_SourceID { get; set; }

        /// <summary>
        /// Stored locally but not exported.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string DatumPreracuna { get; set; }

        /// <summary>
        /// Pro_AdmPod_Edit, Test and ImagePath live only in memory and are neither stored nor
        /// serialized.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [SQLite.Ignore]
        public bool Pro_AdmPod_Edit { get; set; }

        [LocalizedCategory(
            "PrtProPropertyGridGroup2",
            typeof(Properties.Resources))]
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiProjektiDetailOpis", Order = 202)]
        [SQLite.MaxLength(255)]
        public string Opis { get; set; }

        [LocalizedCategory(
            "PrtProPropertyGridGroup2",
            typeof(Properties.Resources))]
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiProjektiDetailKrOpis", Order = 201)]
        [SQLite.MaxLength(15)]
        public string KrOpis { get; set; }

        [LocalizedCategory(
            "PrtProPropertyGridGroup1",
            typeof(Properties.Resources))]
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiProjektiDetailNosilecProjekta", Order = 104)]
        [SQLite.MaxLength(100)]
        public string NosilecProjekta { get; set; }
        public int? Pro_demo { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        [SQLite.Ignore]
        public string Test { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        [SQLite.Ignore]
        public string ImagePath { get; set; }


        /// <summary>
        /// XmlArray writes a wrapper element around the items. For PRT_ProAtr the wrapper is named
        /// Prt_ProAtr, with casing that differs from the field name.
        /// </summary>
        [System.Xml.Serialization.XmlArray("PRT_Pro_TXT")]
        public List<PRT_Pro_TXT> PRT_Pro_TXT = new List<PRT_Pro_TXT>();

        [System.Xml.Serialization.XmlArray("Prt_Dok")]
        public List<Prt_Dok> Prt_Dok = new List<Prt_Dok>();

        [System.Xml.Serialization.XmlArray("Prt_ProAtr")]
        public List<PRT_ProAtr> PRT_ProAtr = new List<PRT_ProAtr>();
    }

    /// <summary>
    /// Text row for a project, linked by IDPro while _IDPro_parent stays out of XML. Opis and
    /// KrOpis keep the same 255 and 15 limits as on Prt_Pro.
    /// </summary>
    [SQLite.Table("PRT_Pro_TXT")]
    public class PRT_Pro_TXT
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement, SQLite.NotNull]
        [System.Xml.Serialization.XmlIgnore]
        public int _id { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public int? _IDPro_parent { get; set; }

        public int IDPro { get; set; }


        [SQLite.MaxLength(20)]
        public string IDS_Jez_SourceID { get; set; }

        [SQLite.MaxLength(255)]
        public string Opis { get; set; }
        [SQLite.MaxLength(15)]
        public string KrOpis { get; set; }
    }

    /// <summary>
    /// Text row for a document. IDDok is a string here, and _id_IDDok_parent is serialized while
    /// _id_parent is not.
    /// </summary>
    [SQLite.Table("PRT_Dok_TXT")]
    public class PRT_Dok_TXT
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement, SQLite.NotNull]
        [System.Xml.Serialization.XmlIgnore]
        public int _id { get; set; }

        public int? _id_IDDok_parent { get; set; }

        public string IDDok { get; set; }

        [SQLite.MaxLength(20)]
        public string IDS_Jez_SourceID { get; set; }

        [SQLite.MaxLength(255)]
        public string Opis { get; set; }
        [SQLite.MaxLength(15)]
        public string KrOpis { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public int? _id_parent { get; set; }
    }
}
