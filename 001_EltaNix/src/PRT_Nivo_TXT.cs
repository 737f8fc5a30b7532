/*
 * Maps level text rows to the SQLite table PRT_Nivo_TXT and doubles as an XML shape. Members
 * marked XmlIgnore, like the local key and parent links, live only in the database.
 */
using SQLite;
using System.Xml.Serialization;

namespace EltaNix
{
    [Table("PRT_Nivo_TXT")] public class PRT_Nivo_TXT
    {
        private const string Group5 = "Opis/Opomba postavke";

        [PrimaryKey, AutoIncrement, NotNull, XmlIgnore]
        public int _id { get; set; }

        [XmlIgnore]
        public int? _id_IDNivo_parent { get; set; }        

        public int IDNivo { get; set; }

        [MaxLength(20)]
        public string IDS_Jez_SourceID { get; set; }

        public string Opis { get; set; }

        private string _KrOpis;
        /// <summary>
        /// The 15-character limit is declared twice: once for the SQLite column and once for
        /// DataAnnotations validation.
        /// </summary>
        [MaxLength(15)]
        [System.ComponentModel.DataAnnotations.MaxLength(15)]
        public string KrOpis { get; set; }

        public string OrgOpis { get; set; }
        public string OrgOpom { get; set; }

        public string Opom { get; set; }
        public string DopoOpis { get; set; }
        [XmlIgnore]
        public int? _id_parent { get; set; }
        [XmlIgnore]
        public string OrgKlj { get; set; }
        [XmlIgnore]
        public int? OrgID { get; set; }
    }
}
