/*
 * Defines the record types that carry imported code lists both as XmlSerializer input and as
 * sqlite-net table rows, so the same objects are deserialized and then inserted. Sifr is the XML
 * root. It holds one Sifranti, and Sifranti holds one list per code table. Every class has an
 * auto-increment _id marked XmlIgnore, so the local key never travels in XML and is assigned by
 * SQLite on insert, while the IDS_* and *_SourceID members carry the identifiers from the XML.
 * Members marked Ignore are skipped by sqlite-net and exist only in memory. The web, login,
 * licence, default-value and import-record classes are not reachable from Sifranti.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Windows;
using SQLite;
using System.ComponentModel;
 
namespace EltaNix
{
    /// <summary>
    /// XML root type: with default naming the serializer expects a root element named Sifr with a
    /// Sifranti child. If that child is absent, the field stays null, so callers must check it
    /// before walking the lists.
    /// </summary>
    public class Sifr
    {
        [XmlElement]
        public Sifranti Sifranti;
    }
    /// <summary>
    /// Each list starts out empty, so when the XML omits a whole section, the list stays empty
    /// instead of becoming null. With no XmlArrayItem given, item elements are named after the item
    /// type: for example, the currency section reads as PRT_S_Val containing PRT_S_Val_TXT
    /// elements.
    /// </summary>
    public class Sifranti
    {
        [XmlArray("PRT_S_MerEnot")]
        public List<PRT_S_MerEnot_TXT> PRT_S_MerEnot = new List<PRT_S_MerEnot_TXT>();

        [XmlArray("PRT_S_Val")]
        public List<PRT_S_Val_TXT> PRT_S_Val = new List<PRT_S_Val_TXT>();

        [XmlArray("PRT_S_Jez")]
        public List<PRT_S_Jez_TXT> PRT_S_Jez = new List<PRT_S_Jez_TXT>();

        [XmlArray("PRT_S_DdvTip")]
        public List<PRT_S_DdvTip_TXT> PRT_S_DdvTip = new List<PRT_S_DdvTip_TXT>();

        [XmlArray("PRT_S_NivoPostTip")]
        public List<PRT_S_NivoPostTip_TXT> PRT_S_NivoPostTip = new List<PRT_S_NivoPostTip_TXT>();

        [XmlArray("PRT_S_NivoVrs")]
        public List<PRT_S_NivoVrs_TXT> PRT_S_NivoVrs = new List<PRT_S_NivoVrs_TXT>();

        [XmlArray("PRT_S_NivoTip")]
        public List<PRT_S_NivoTip_TXT> PRT_S_NivoTip = new List<PRT_S_NivoTip_TXT>();

        [XmlArray("PRT_S_NivoPovTip")]
        public List<PRT_S_NivoPovTip_TXT> PRT_S_NivoPovTip = new List<PRT_S_NivoPovTip_TXT>();

        [XmlArray("PRTWPF_News_List")]
        public List<PRTWPF_News> PRTWPF_News_List = new List<PRTWPF_News>();

        [XmlArray("PRTWPF_Disclaimer_List")]
        public List<PRTWPF_Disclaimer> PRTWPF_Disclaimer_List = new List<PRTWPF_Disclaimer>();
      
        /// <summary>
        /// Item elements in this array are matched by the class name Notifikacje, not by the table
        /// name PRTWPF_Notifikacije.
        /// </summary>
        [XmlArray("PRTWPF_Notifikacije_List")]
        public List<Notifikacje> PRTWPF_Notifikacije_List = new List<Notifikacje>();

        [XmlArray("PRT_S_NivoBrat_List")]
        public List<PRT_S_NivoBrat> PRT_S_NivoBrat_List = new List<PRT_S_NivoBrat>();

        [XmlArray("PRT_S_NivoSin_List")]
        public List<PRT_S_NivoSin> PRT_S_NivoSin_List = new List<PRT_S_NivoSin>();

        [XmlArray("PRT_S_PonSklTemplate_List")]
        public List<PRT_S_PonSklTemplate> PRT_S_PonSklTemplate_List = new List<PRT_S_PonSklTemplate>();

        [XmlArray("PRT_S_Faza_List")]
        public List<PRT_S_Faza> PRT_S_Faza_List = new List<PRT_S_Faza>();

        [XmlArray("PRT_S_FazaPov_List")]
        public List<PRT_S_FazaPov> PRT_S_FazaPov_List = new List<PRT_S_FazaPov>();

        [XmlArray("PRT_S_Tip_List")]
        public List<PRT_S_Tip> PRT_S_Tip_List = new List<PRT_S_Tip>();

        [XmlArray("PRT_S_XML_SezAkcPrm_List")]
        public List<PRT_S_XML_SezAkcPrm> PRT_S_XML_SezAkcPrm_List = new List<PRT_S_XML_SezAkcPrm>();

        [XmlArray("PRT_S_VrsCena_List")]
        public List<PRT_S_VrsCena> PRT_S_VrsCena_List = new List<PRT_S_VrsCena>();
    }


  
    /// <summary>
    /// Without a Table attribute, sqlite-net names the table after the class, here PRT_S_Tip.
    /// </summary>
    public class PRT_S_Tip
    {
        /// <summary>
        /// Excluded from XML, so a deserialized record arrives with 0 here. Because the column is
        /// AutoIncrement, sqlite-net leaves it out of the insert and writes the new key back to the
        /// object.
        /// </summary>
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int _id { set; get; }

        /// <summary>
        /// Nullable, so a missing XML element leaves null and the column stores NULL. A plain int
        /// would read as 0 and store 0.
        /// </summary>
        public Nullable<int> IDS_Tip { set; get; }
        public Nullable<int> Zap { set; get; }

        public string Opis { set; get; }
        public string KrOpis { set; get; }
        public string IDS_Jez_SourceID { set; get; }
    
      
    }

    /// <summary>
    /// Also mapped to a table named after the class, since no Table attribute is set.
    /// </summary>
    public class PRT_S_VrsCena
    {
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int _id { set; get; }

        public Nullable<int> IDS_VrsCena { set; get; }

        public Nullable<int> Zap { set; get; }

        public Nullable<int> Indeks { set; get; }
        public string KrOpis { set; get; }

        public string Opis { set; get; }
        public string IDS_Jez_SourceID { set; get; }
    }

    /// <summary>
    /// Phase record; its IDS_Faza values are what PRT_S_FazaPov refers to through IDS_Faza_Iz and
    /// IDS_Faza_V.
    /// </summary>
    [Table("PRT_S_Faza")]
    public class PRT_S_Faza
    {
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int _id { set; get; }

    


        public Nullable<int> IDS_Faza { set; get; }
        public Nullable<int> Zap { set; get; }
        public Nullable<int> Lock { set; get; }

        public string Opis { set; get; }
        public string KrOpis { set; get; }
        public string IDS_Jez_SourceID { set; get; }

        public string Grp { set; get; }
    }

    /// <summary>
    /// Each row pairs a source phase and a target phase with an Akcija string. The link is by value
    /// only, and nothing in the mapping checks that either number exists in PRT_S_Faza.
    /// </summary>
    [Table("PRT_S_FazaPov")]
    public class PRT_S_FazaPov
    {
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int _id { set; get; }

        public Nullable<int> IDS_FazaPov { set; get; }


        /// <summary>
        /// Both ends are nullable, so a row can be stored with either side NULL.
        /// </summary>
        public Nullable<int> IDS_Faza_Iz { set; get; }
        public Nullable<int> IDS_Faza_V { set; get; }

        public string Akcija { set; get; }
    }

    [Table("PRT_S_PonSklTemplate")]
    public class PRT_S_PonSklTemplate
    {
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int _id { set; get; }

        public Nullable<int> idTip { set; get; }
        public string IDS_Jez_SourceID { set; get; }
        public Nullable<int> Zap { set; get; }
        public string Opis { set; get; }
        public string Template { set; get; }
        
    }

    /// <summary>
    /// Holds two IDS_NivoTip values plus an IDS_BratSinTip. The pair is plain integers with no
    /// index or uniqueness declared.
    /// </summary>
    [Table("PRT_S_NivoBrat")]
    public class PRT_S_NivoBrat
    {
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int _id { set; get; }


        public Nullable<int> IDS_NivoBrat { set; get; }

        public Nullable<int> Zap { set; get; }

        public Nullable<int> IDS_NivoTip { set; get; }
        public Nullable<int> IDS_NivoTip2 { set; get; }
        public Nullable<int> IDS_BratSinTip { set; get; }
      
        
    }

    /// <summary>
    /// Same shape as PRT_S_NivoBrat, but the second type column is IDS_NivoTipPrej.
    /// </summary>
    [Table("PRT_S_NivoSin")]
    public class PRT_S_NivoSin
    {
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int _id { set; get; }


        public Nullable<int> IDS_NivoSin { set; get; }

        public Nullable<int> Zap { set; get; }

        public Nullable<int> IDS_NivoTip { set; get; }
        public Nullable<int> IDS_NivoTipPrej { set; get; }
        public Nullable<int> IDS_BratSinTip { set; get; }

     
    }

    [Table("PRT_S_MerEnot_TXT")]
    public class PRT_S_MerEnot_TXT
    {
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int _id { set; get; }

        /// <summary>
        /// The two columns share one index name with Order 1 and 2, so sqlite-net builds a single
        /// unique index over the pair (IDS_MerEnot_SourceID, IDS_Jez_SourceID). Inserting a second
        /// row with the same unit and language pair is rejected by SQLite. Rows with NULL in either
        /// column do not collide, because SQLite treats NULLs in a unique index as distinct.
        /// </summary>
        [MaxLength(50), Indexed(Name = "iPRT_S_MerEnot_TXT", Order = 1, Unique = true)]
        public string IDS_MerEnot_SourceID { set; get; }

        [MaxLength(50), Indexed(Name = "iPRT_S_MerEnot_TXT", Order = 2, Unique = true)]
        public string IDS_Jez_SourceID { set; get; }

        /// <summary>
        /// MaxLength only shapes the declared column type as varchar(n). SQLite does not enforce
        /// the length, so longer text is still stored.
        /// </summary>
        [MaxLength(15)]
        public string KrOpis { set; get; }
        [MaxLength(255)]
        public string Opis { set; get; }

        /// <summary>
        /// bool columns are stored by sqlite-net as integers 0 or 1. In XML they must be xs:boolean
        /// text such as true or false.
        /// </summary>
        public bool OpomEM { set; get; }
        public bool SkrijEM { set; get; }
    }

    

    /// <summary>
    /// Wrapper that nests PRT_S_Val_TXT items under a PRT_S_Val_TXT array element. Sifranti does
    /// not use it; it lists PRT_S_Val_TXT directly.
    /// </summary>
    public class PRT_S_Val
    {
        [XmlArray("PRT_S_Val_TXT")]
        public List<PRT_S_Val_TXT> PRT_S_Val_TXT = new List<PRT_S_Val_TXT>();
    }

    [Table("PRT_S_Val_TXT")]
    public class PRT_S_Val_TXT
    {
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int _id { set; get; }

        /// <summary>
        /// Unlike the unit table, no index is declared here, so duplicate currency and language
        /// pairs are accepted.
        /// </summary>
        [MaxLength(50)]
        public string IDS_Val_SourceID { set; get; }

        [MaxLength(50)]
        public string IDS_Jez_SourceID { set; get; }

        [MaxLength(15)]
        public string KrOpis { set; get; }
        [MaxLength(255)]
        public string Opis { set; get; }
    }


    public class PRT_S_Jez
    {
        [XmlArray("PRT_S_Jez_TXT")]
        public List<PRT_S_Jez_TXT> PRT_S_Jez_TXT = new List<PRT_S_Jez_TXT>();
    }

    [Table("PRT_S_Jez_TXT")]
    public class PRT_S_Jez_TXT
    {
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int _id { set; get; }

        [MaxLength(50)]
        public string IDS_Jez_SourceID { set; get; }

        [MaxLength(10)]
        public string Lang { set; get; }
        /// <summary>
        /// Non-nullable, so a language entry without a Zap element reads and stores 0.
        /// </summary>
        public int Zap { set; get; }
       
       
    }

    public class PRT_S_DdvTip
    {
        /// <summary>
        /// The XML element name comes from the attribute, so the array is read as PRT_S_DdvTip_TXT
        /// regardless of the field being called PRT_S_Jez_TXT.
        /// </summary>
        [XmlArray("PRT_S_DdvTip_TXT")]
        public List<PRT_S_DdvTip_TXT> PRT_S_Jez_TXT = new List<PRT_S_DdvTip_TXT>();
    }

    [Table("PRT_S_DdvTip_TXT")]
    public class PRT_S_DdvTip_TXT
    {
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int _id { set; get; }

        /// <summary>
        /// Plain int: an entry missing this element gets 0, which cannot be told apart from a real
        /// 0.
        /// </summary>
        public int IDS_DdvTip { set; get; }

        [MaxLength(50)]
        public string IDS_Jez_SourceID { set; get; }



        [MaxLength(255)]
        public string Opis { set; get; }

        [MaxLength(15)]
        public string KrOpis { set; get; }


        [MaxLength(255)]
        public string OpisIzp { set; get; }

        [MaxLength(50)]
        public string KrOpisIzp { set; get; }
    }

    public class PRT_S_NivoPostTip
    {
        [XmlArray("PRT_S_NivoPostTip_TXT")]
        public List<PRT_S_NivoPostTip_TXT> PRT_S_NivoPostTip_TXT = new List<PRT_S_NivoPostTip_TXT>();
    }

    [Table("PRT_S_NivoPostTip_TXT")]
    public class PRT_S_NivoPostTip_TXT
    {
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int _id { set; get; }

        public Nullable<int> IDS_NivoPostTip { set; get; }

        [MaxLength(50)]
        public string IDS_Jez_SourceID { set; get; }

        [MaxLength(10)]
        public string Sif { set; get; }
        public int Zap { set; get; }

        [MaxLength(255)]
        public string Opis { set; get; }

        [MaxLength(15)]
        public string KrOpis { set; get; }

        /// <summary>
        /// Marked both Ignore and XmlIgnore, so it is neither a column nor read from XML. It holds
        /// only what code assigns after loading.
        /// </summary>
        [Ignore]
        [XmlIgnore]
        public string DolgNaziv { set; get; }
       
    }


    public class PRT_S_NivoVrs
    {
        [XmlArray("PRT_S_NivoVrs_TXT")]
        public List<PRT_S_NivoVrs_TXT> PRT_S_NivoVrs_TXT = new List<PRT_S_NivoVrs_TXT>();
    }

    /// <summary>
    /// XmlRoot applies only when this type is serialized on its own as the root. Inside Sifranti's
    /// array, the item element name is the type name, which here is the same string.
    /// </summary>
    [Serializable()]
    [System.Xml.Serialization.XmlRoot("PRT_S_NivoVrs_TXT")]
    [Table("PRT_S_NivoVrs_TXT")]
    public class PRT_S_NivoVrs_TXT
    {
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int _id { set; get; }

        /// <summary>
        /// Non-nullable like IDS_NivoTip and IDS_NivoPovTip, unlike the nullable IDS_* keys
        /// elsewhere.
        /// </summary>
        public int IDS_NivoVrs { set; get; }

        [MaxLength(50)]
        public string IDS_Jez_SourceID { set; get; }

      
        public bool Osn { set; get; }


        public bool Fix { set; get; }

        [MaxLength(50)]
        public string Grp { set; get; }
        [MaxLength(15)]
        public string KrOpis { set; get; }

        [MaxLength(255)]
        public string Opis { set; get; }

        /// <summary>
        /// These two references are nullable, so they may be absent, while the flag columns below
        /// always store 0 or 1.
        /// </summary>
        public Nullable<int> IDS_PosrStrSesTipProc { set; get; }
        public Nullable<int> IDS_Prip { set; get; }

        public bool IzPpd { set; get; }
        public bool NaKlj { set; get; }
        public bool Neak { set; get; }
        public bool PosrStrPora { set; get; }
        public bool PosrStrSes { set; get; }
        public bool ZacaZah { set; get; }
    }

    public class PRT_S_NivoTip
    {
        [XmlArray("PRT_S_NivoTip_TXT")]
        public List<PRT_S_NivoTip_TXT> PRT_S_NivoTip_TXT = new List<PRT_S_NivoTip_TXT>();
    }

    [Table("PRT_S_NivoTip_TXT")]
    public class PRT_S_NivoTip_TXT
    {
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int _id { set; get; }

        /// <summary>
        /// Sif is capped at 10 and Tip at 5 in the declared type; as with every MaxLength, SQLite
        /// stores longer values anyway.
        /// </summary>
        public int IDS_NivoTip { set; get; }

        [MaxLength(50)]
        public string IDS_Jez_SourceID { set; get; }

        [MaxLength(10)]
        public string Sif { set; get; }
        public int Zap { set; get; }
        [MaxLength(5)]
        public string Tip { set; get; }

        [MaxLength(15)]
        public string KrOpis { set; get; }

        [MaxLength(255)]
        public string Opis { set; get; }

    }

    public class PRT_S_NivoPovTip
    {
        [XmlArray("PRT_S_NivoPovTip_TXT")]
        public List<PRT_S_NivoPovTip_TXT> PRT_S_NivoPovTip_TXT = new List<PRT_S_NivoPovTip_TXT>();
    }

    [Table("PRT_S_NivoPovTip_TXT")]
    public class PRT_S_NivoPovTip_TXT
    {
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int _id { set; get; }

        public int IDS_NivoPovTip { set; get; }
        public int Zap { set; get; }

        /// <summary>
        /// The largest declared text width in these tables; only the column type reflects it.
        /// </summary>
        [MaxLength(1024)]
        public string Opmb { set; get; }

    }

    /// <summary>
    /// Import log row with both a DateTime column and a separate string column. Nothing here keeps
    /// the two in step, so whoever writes a row sets both.
    /// </summary>
    [Table("UvozSifrantov")]
    public class UvozSifrantov
    {
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int _id { set; get; }

        /// <summary>
        /// Non-nullable DateTime, so an unset value is DateTime.MinValue rather than NULL.
        /// </summary>
        public DateTime DatumUvoza { set; get; }

        public string DatumUvozaString { set; get; }

    }

    [Table("PRTWPF_News")]
    public class PRTWPF_News
    {
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int _id { set; get; }

        /// <summary>
        /// Nullable source key. _id remains the only primary key, so two rows may carry the same
        /// IDS_PRTWPF_News.
        /// </summary>
        public Nullable<int> IDS_PRTWPF_News { set; get; }

        [MaxLength(50)]
        public string IDS_Jez_SourceID { set; get; }

        public string Tip { get; set; }
        public string Tekst { get; set; }

      
    }

    [Table("PRTWPF_Disclaimer")]
    public class PRTWPF_Disclaimer
    {
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int _id { set; get; }

        /// <summary>
        /// Same layout as news, plus version, confirmation date and flags, which are nullable ints
        /// rather than bools, so NULL, 0 and 1 are three distinct stored states.
        /// </summary>
        public Nullable<int> IDS_PRTWPF_Disclaimer { set; get; }

        [MaxLength(50)]
        public string IDS_Jez_SourceID { set; get; }

        public string Tip { get; set; }
        public string Tekst { get; set; }
        public Nullable<int> DisclaimerVersion { set; get; }
        public string DatumPotrditve { get; set; }
        public Nullable<int> Potrjen { set; get; }
        public Nullable<int> Veljaven { set; get; }
     
    }

    [Table("PRTWPF_Notifikacije")]
    public class Notifikacje
    {
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int _id { set; get; }

        /// <summary>
        /// A second identifier that is serialized and stored, kept apart from the local
        /// auto-increment _id.
        /// </summary>
        public int _idXPERT { set; get; }

        public Nullable<int> Verzija { set; get; }


        public string DatumKreiranja { set; get; }

        public string IDS_Jez_SourceID { set; get; }
        public string Tekst { get; set; }
        public string DolgTekst { get; set; }
        [MaxLength(50)]
        public string Tip { get; set; }
      
        public string Ikona { get; set; }
        public string DatumPotrditve { get; set; }
        public Nullable<int> Potrjen { set; get; }

        public string Barva { get; set; }

        /// <summary>
        /// Neither a column nor an XML member; a freshly loaded notification has 0 here until code
        /// sets it.
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public int VrsticaBold { set; get; }
    }

    /// <summary>
    /// Has both _id, the local auto-increment key, and a nullable id column. They are separate
    /// columns, and only _id is the primary key.
    /// </summary>
    [Table("PRTWPF_Web")]
    public class PRTWPF_Web
    {
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int _id { set; get; }

        public string Description { set; get; }
        public string HttpAddress { get; set; }
        public string ValidUntil { get; set; }
        public Nullable<bool> IsValid { set; get; }
        public string IDSource { get; set; }
        public Nullable<int> SourceID_IDS_User { set; get; }
        public Nullable<bool> IsDefault { set; get; }

        public Nullable<int> id { set; get; }


        public Nullable<bool> isMaster { get; set; }
        public string Code { get; set; }



     



    }

    [Table("PRTWPF_Web_Logins")]
    public class PRTWPF_Web_Login
    {
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int _id { set; get; }


        /// <summary>
        /// Plain int reference stored as given; nothing in the mapping ties it to a PRTWPF_Web row.
        /// </summary>
        public int PRTWPF_Web_Id { set; get; }

        public string UserName { set; get; }
        public string FirstName { set; get; }
        public string LastName { set; get; }

        /// <summary>
        /// PasswordPropertyText only tells property-grid style editors to mask the text. The value
        /// is stored in SQLite and serialized to XML like any other string.
        /// </summary>
        [PasswordPropertyText]
        public string Password { set; get; }

        public string Company { set; get; }
        public string Email { set; get; }
        public bool IsRegistred { set; get; }
        public string RegistredDate { set; get; }
        public string PasswordChangedDate { set; get; }

        public string isocodealpha2 { set; get; }
    
        public string PhoneNumber { get; set; }

    }

    [Table("PRTWPF_Web_Licence")]
    public class PRTWPF_Web_Licence
    {
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int _id { set; get; }

    
        /// <summary>
        /// Non-nullable, so a licence row created without setting it stores 0.
        /// </summary>
        public int PRTWPF_Web_Login_Id { get; set; }

        public Nullable<int> PRTWPF_Licenca_Id { get; set; }


        public Nullable<int> Tip { get; set; }

        public string IDS_Jez_SourceID { get; set; }

        public string Naziv { get; set; }
        public string MacAddress { get; set; }
        public string DatVel { get; set; }
        public string DatAkt { get; set; }
        public string Lic { get; set; }

        public Nullable<int> LicencaID { get; set; }

        public bool AktivnaLicenca { get; set; }

        /// <summary>
        /// These members have Ignore but not XmlIgnore. sqlite-net skips them, but XmlSerializer
        /// would still write and read them if this type were serialized.
        /// </summary>
        [Ignore]
        public bool ZapisSiveBarve { get; set; }


        /// <summary>
        /// Only the string forms DatAkt and DatVel are stored. After a load from SQLite, these
        /// DateTime copies are null until code fills them.
        /// </summary>
        [Ignore]
        public Nullable<DateTime> DatAktDT { get; set; }

        [Ignore]
        public Nullable<DateTime> DatVelDT { get; set; }
     

    }

    [Table("PRTWPF_Web_LicenceTXT")]
    public class PRTWPF_Web_LicenceTXT
    {
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int _id { set; get; }


        /// <summary>
        /// Holds the licence's number plus a language key and name, giving one row per licence and
        /// language. No unique index prevents repeats.
        /// </summary>
        public int PRTWPF_Web_Licenca_id { get; set; }
        public string IDS_Jez_SourceID { get; set; }
        public string Naziv { get; set; }
    }

    [Table("PRTWPF_Def_Values")]
    public class PRTWPF_Def_Values
    {
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int _id { set; get; }

        /// <summary>
        /// Only GroupOrder, GroupId, ValueType, ValueStr and ValueOrder are stored. Every Ignore
        /// member below is view state that exists only in memory.
        /// </summary>
        public int GroupOrder { set; get; }

        public int GroupId { set; get; }

        [Ignore]
        public string GroupName { set; get; }

        public int ValueType { set; get; }

        public string ValueStr { set; get; }

        public int ValueOrder { set; get; }

        [Ignore]
        public string ValueTypeName { set; get; }

        [Ignore]
        public bool CheckEditIsChecked { set; get; }

        /// <summary>
        /// Visibility is the WPF enum whose default is Visible. A row just loaded from SQLite
        /// therefore has both editors visible, both disabled and CheckEditIsChecked false until
        /// code sets them.
        /// </summary>
        [Ignore]
        public System.Windows.Visibility TextEditVisible { set; get; }

        [Ignore]
        public System.Windows.Visibility CheckEditVisible { set; get; }


        [Ignore]
        public bool TextEditEnabled { set; get; }

        [Ignore]
        public bool CheckEditEnabled { set; get; }

        


    }

    [Table("PRT_S_XML_SezAkcPrm")]
    public class PRT_S_XML_SezAkcPrm
    {
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int _id { set; get; }

        [MaxLength(100)]
        public string Prm { set; get; }
       

        [MaxLength(50)]
        public string IDS_Jez_SourceID { set; get; }

        [MaxLength(255)]
        public string Opis { set; get; }

        /// <summary>
        /// Stored as 0 or 1. Zap is a non-nullable int, so an entry without it reads and stores 0.
        /// </summary>
        public bool PrivVred { set; get; }

        public int Zap { set; get; }

        [MaxLength(50)]
        public string Akcija { set; get; }

        /// <summary>
        /// DataView is capped at 100 in the declared type, twice the width given to Akcija.
        /// </summary>
        [MaxLength(100)]
        public string DataView { set; get; }
    }

}
