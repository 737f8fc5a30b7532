/*
 * Defines the XmlSerializer shapes for a list of PRTWPF_Nivo items under a Prt_Nivoji root, each
 * written as a Prt_Nivo element with its PRT_NivoWSPVred entries nested inside; PRTWPF_NivoTreePop
 * and DemoDokument each wrap one string.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EltaNix
{
    public class PRTWPF_NivoTreePop
    {
        public string Nivoji { get; set; }
    }

    [XmlRoot(ElementName = "Prt_Nivoji")]
    public class PRTWPF_Nivoji
    {
        /// <summary>
        /// [XmlElement] on the list writes items directly under the root with no wrapper; the list
        /// starts empty, so a root with no Prt_Nivo children yields an empty list, not null.
        /// </summary>
        [XmlElement("Prt_Nivo")]
        public List<PRTWPF_Nivo> Prt_Nivo = new List<PRTWPF_Nivo>();
    }
    public class DemoDokument
    {
        public string Dok { get; set; }
    }
    public class PRTWPF_Nivo
    {
        public int _id { get; set; }
        public int? IDNivo { get; set; }
        public int? IDNivoPrej { get; set; }
        public int? IDNivoPrejCase { get; set; }
        public int? IDS_NivoVrs { get; set; }
        public int? IDS_NivoTip { get; set; }

        public string Sif { get; set; }
        public string IDS_MerEnot_SourceID { get; set; }

        public string KrOpis { get; set; }
        public decimal Kol { get; set; }
        public string OznWSP { get; set; }

        public decimal? CenaPpd { get; set; }

        public int? Zap { get; set; }
        public decimal? VredPpd { get; set; }
        public int? IDS_NivoPostTip { get; set; }

        public string Opis { get; set; }
        public string OrgOpom { get; set; }

        public string Opom { get; set; }

        public string DopoOpis { get; set; }

        public string OrgOpis { get; set; }
        public string MerEnotaKrOpis { get; set; }
        public string MerEnotaOpis { get; set; }
        public string WBSOpis { get; set; }

        /// <summary>
        /// [XmlArray] adds a wrapper element named PRT_NivoWSPVred around items named after their
        /// type; an empty list still writes the empty wrapper.
        /// </summary>
        [XmlArray("PRT_NivoWSPVred")]
        public List<PRT_NivoWSPVred> PRT_NivoWSPVred = new List<PRT_NivoWSPVred>();
    }
}
