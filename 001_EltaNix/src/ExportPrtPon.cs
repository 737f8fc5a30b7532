using NLog;
using System;
using System.Collections.Generic;

namespace EltaNix
{
    /// <summary>
    /// Namenjen izvozu ponudbe
    /// </summary>
    public class PrtPon_Dok_Export
    {
        /// <summary>
        /// Izvoz dokumentov, potrebno je označiti XmlArray
        /// </summary>
        [System.Xml.Serialization.XmlArray("PrtDok")] //XmlArrayAttribute
        public List<PrtPon_PrtDok_Export> Prt_Dok = new List<PrtPon_PrtDok_Export>();
        /// <summary>
        /// Izvoz nivojev, potrebno je označiti XmlArray
        /// </summary>
        [System.Xml.Serialization.XmlArray("PrtNivo")] //XmlArrayAttribute
        public List<PrtPon_PrtNivo_Export> Prt_Nivo = new List<PrtPon_PrtNivo_Export>();
    }

    /// <summary>
    /// Spremenljivke iz dokumenta
    /// </summary>
    public class PrtPon_PrtDok_Export
    {
         /// <summary>
         /// Nullable members are left out of the XML by XmlSerializer when null, so importers must
         /// treat a missing element as no value rather than zero.
         /// </summary>
         public System.Int32 IDDOK { get; set; }
         public System.Int32? IDDok_Na { get; set; }
         public System.Decimal? PopProcLas { get; set; }
         public System.Decimal? DDVProcLas { get; set; }
         public System.String Opmb_Pon { get; set; }
    }
    /// <summary>
    /// Spremenljivke iz nivoja
    /// </summary>
    public class PrtPon_PrtNivo_Export
    {
         /// <summary>
         /// The export type keeps the same ID and percentage fields as the document type, so a
         /// level can carry its own discount and VAT apart from the document's.
         /// </summary>
         public System.Int32 IDNivo { get; set; }
         public System.Int32? IDNivo_Na { get; set; }
         public System.Decimal? PopProcLas { get; set; }
         public System.Decimal? DDVProcLas { get; set; }
         /// <summary>
         /// Price without the discount, kept apart from PopProcLas so the receiver can apply the
         /// percentage itself.
         /// </summary>
         public System.Decimal? CenaPonBrezPopLas { get; set; }
         public System.String IDS_Jez_SourceID { get; set; }
         public System.String Opom { get; set; }
    }
}
