using SQLite;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;
using MaxLengthAttribute = SQLite.MaxLengthAttribute;

namespace EltaNix
{
    // DETAIL


    [Table("PRT_Dok")]
    public class Prt_Dok
    {
        /// <summary>
        /// _id is the local row key. Because of AutoIncrement, sqlite-net leaves it out of the
        /// INSERT and writes the new rowid back into it. XmlIgnore keeps it out of the XML, so a
        /// document read from XML arrives with _id at 0 and gets a fresh key when inserted.
        /// </summary>
        [PrimaryKey, AutoIncrement, NotNull, XmlIgnore]
        public int _id { get; set; }

        /// <summary>
        /// Like _id, this link exists only in the local table and is not written to the XML. As an
        /// int?, it stores NULL for a row with no such parent.
        /// </summary>
        [XmlIgnore]
        public int? _id_IDPro_parent { get; set; }

        //IDDOK podpira tudi null
        public int? IDDok { get; set; }

        /// <summary>
        /// IDDok and IDDok_parent have no XmlIgnore, so unlike the _id pair they travel with the
        /// XML and are the ids that survive an export and import. In the Display attributes below,
        /// Order rather than declaration order ranks group 1 as Pon_Ozn 101, IDS_Val_SourceID 102,
        /// IDS_Jez_SourceID 103, Logo 104. Group 3 runs VredBrezPop 301, PopProcLas 302, Vred 303,
        /// DdvProcLas 304, VredBru 305, VredPpd 306. The label key naming PopProc sits on
        /// PopProcLas, and the DdvProc key sits on DdvProcLas, so the Las variants are the
        /// displayed ones.
        /// </summary>
        public int? IDDok_parent { get; set; }

        /// <summary>
        /// IDS_Val
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroup1", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "modulProjektiPonudbaDetailIDS_Val_SourceID", Order = 102)]
        [MaxLength(20)]
        public string IDS_Val_SourceID { get; set; }


        /// <summary>
        /// IDS_Jez
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroup1", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "modulProjektiPonudbaDetailIDS_Jez_SourceID", Order = 103)]
        [MaxLength(20)]
        public string IDS_Jez_SourceID { get; set; }

        /// <summary>
        /// Logo
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroup1", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "modulProjektiPonudbaDetailLogo", Order = 104)]
        public string Logo { get; set; }

        /// <summary>
        /// Pon_Ozn
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroup1", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "modulProjektiPonudbaDetailPon_Ozn", Order = 101)]
        [MaxLength(100)]
        public string Pon_Ozn { get; set; }

        /// <summary>
        /// Pon_Opmb_Pon
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroup2", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "modulProjektiPonudbaDetailPon_Opmb_Pon", Order = 203)]
        public string Pon_Opmb_Pon { get; set; }

        /// <summary>
        /// Vred
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroup3", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "modulProjektiPonudbaDetailVred", Order = 303)]
        public decimal? Vred { get; set; }

        /// <summary>
        /// PopProc
        /// </summary>
        public decimal? PopProc { get; set; }

        /// <summary>
        /// PopProcLas
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroup3", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "modulProjektiPonudbaDetailPopProc", Order = 302)]
        public decimal? PopProcLas { get; set; }



        /// <summary>
        /// DdvProc
        /// </summary>
        public decimal? DdvProc { get; set; }
        /// <summary>
        /// DdvProcLas
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroup3", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "modulProjektiPonudbaDetailDdvProc", Order = 304)]
        public decimal? DdvProcLas { get; set; }

        /// <summary>
        /// CenaPon
        /// </summary>
        public decimal? CenaPon { get; set; }

        /// <summary>
        /// CenaPpd
        /// </summary>
        public decimal? CenaPpd { get; set; }

        /// <summary>
        /// Kol
        /// </summary>
        public decimal? Kol { get; set; }

        /// <summary>
        /// VredPpd
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroup3", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "VredPpd", Order = 306)]
        public decimal? VredPpd { get; set; }


        /// <summary>
        /// CenaPonBrezPop
        /// </summary>
        public decimal? CenaPonBrezPop { get; set; }

        /// <summary>
        /// CenaPonBrezPopLas
        /// </summary>
        public decimal? CenaPonBrezPopLas { get; set; }

        /// <summary>
        /// VredDdv
        /// </summary>
        public decimal? VredDdv { get; set; }

        /// <summary>
        /// VredBru
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroup3", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "modulProjektiPonudbaDetailVredBru", Order = 305)]
        public decimal? VredBru { get; set; }

        /// <summary>
        /// VredBrezPop
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroup3", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "modulProjektiPonudbaDetailVredBrezPop", Order = 301)]
        public decimal? VredBrezPop { get; set; }

        //Na Browserju podpira null, preden v osnovno tabelo vpišeš prepisani Browser, pripišnjena glava ni popravljena na novo
        public int? IDDok_OsnVar { get; set; }

        //Na Browserju podpira null, preden v osnovno tabelo vpišeš prepisani Browser, pripišnjena glava ni popravljena na novo
        public int? IDS_Var { get; set; }

        /// <summary>
        /// From IDS_DdvDecTip down to OrgKlj, the columns carry no LocalizedCategory or Display, so
        /// they are stored and serialized but get no category, label or order from attributes.
        /// </summary>
        public int? IDS_DdvDecTip { get; set; }

        /// <summary>
        /// VredPop is a plain stored amount, and nothing in this class derives it from the
        /// percentage or value columns above.
        /// </summary>
        public decimal? VredPop { get; set; }

        /// <summary>
        /// StDecCena, StDecKol and StDecVred are nullable like the amounts, so a document that
        /// never set them stores NULL rather than zero.
        /// </summary>
        public decimal? StDecCena { get; set; }

        public decimal? StDecKol { get; set; }

        public decimal? StDecVred { get; set; }

        /// <summary>
        /// PopProcRacNaPost is a column separate from PopProc and PopProcLas; the class keeps no
        /// link between the three.
        /// </summary>
        public decimal? PopProcRacNaPost { get; set; }

        /// <summary>
        /// This MaxLength is the SQLite attribute, which the alias at the top of the file picks
        /// over the DataAnnotations type of the same name. sqlite-net uses it to declare the column
        /// as varchar(50), but SQLite itself does not enforce that length on stored text.
        /// </summary>
        [MaxLength(50)]
        public string OrgKlj { get; set; }

        /// <summary>
        /// bool? gives three states: null, true and false. sqlite-net stores the non-null values as
        /// an integer, so a NULL row stays distinct from false.
        /// </summary>
        public bool? ODS { get; set; }

        /// <summary>
        /// ODSLas is paired with ODS the way PopProcLas is paired with PopProc. Each is its own
        /// column, and nothing here keeps them in step.
        /// </summary>
        public bool? ODSLas { get; set; }

        /// <summary>
        /// VarsProc and VarsProcLas follow the same paired layout as PopProc/PopProcLas and
        /// DdvProc/DdvProcLas, but neither of them carries display attributes.
        /// </summary>
        public decimal? VarsProc { get; set; }

        public decimal? VarsProcLas { get; set; }

        /// <summary>
        /// The Pon_ text columns here have no length attribute, so sqlite-net declares them as
        /// plain varchar. The one exception is Pon_OznDop, which carries MaxLength(255).
        /// </summary>
        public string Pon_KomOpmb { get; set; }

        /// <summary>
        /// Pon_DatIzd is held as a string, not a DateTime?, so any date parsing or formatting
        /// happens outside this class.
        /// </summary>
        public string Pon_DatIzd { get; set; }

        [MaxLength(255)]
        public string Pon_OznDop { get; set; }

        public string Pon_VelPon { get; set; }

        public string Pon_RokOddNar { get; set; }

        public string Pon_UrlPon { get; set; }

        /// <summary>
        /// IDDok_Na is a nullable id that is serialized like IDDok and IDDok_parent. The class
        /// attaches no rule to it.
        /// </summary>
        public int? IDDok_Na { get; set; }

        /// <summary>
        /// PelvonorWebApiWebId is a nullable int that is stored and exported like the other ids. No
        /// attribute limits or labels it.
        /// </summary>
        public int? PelvonorWebApiWebId { get; set; }

        /// <summary>
        /// Dok_demo is an int?, not a bool?, so any value besides null is stored as written.
        /// </summary>
        public int? Dok_demo { get; set; }

        /// <summary>
        /// DatumUrejanja, DatumKopiranja, DatumUvoza and Komentar are kept in the table but left
        /// out of the XML. An exported document therefore drops them, and an imported one arrives
        /// with them null.
        /// </summary>
        [XmlIgnore]
        public string DatumUrejanja { get; set; }

        /// <summary>
        /// _id_parent is a second local parent link beside _id_IDPro_parent, and it is likewise
        /// absent from the XML.
        /// </summary>
        [XmlIgnore]
        public int? _id_parent { get; set; }

        [XmlIgnore]
        public string DatumKopiranja { get; set; }

        [XmlIgnore]
        public string DatumUvoza { get; set; }

        [XmlIgnore]
        public string Komentar { get; set; }


        /// <summary>
        /// Opis carries a category and a label but also Ignore and XmlIgnore, so it lives only in
        /// memory. sqlite-net creates no column for it and the XML omits it, so only code that sets
        /// it directly gives it a value, and that value is gone after a reload.
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroup2", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "modulProjektiPonudbaDetailOpis", Order = 202)]//Je IZDELEK OP_IDS_OPIS
        [XmlIgnore]
        [Ignore]
        public string Opis { get; set; }

        /// <summary>
        /// KrOpis shares that memory-only treatment. Its Order of 201 places it before Opis at 202
        /// and Pon_Opmb_Pon at 203 in group 2.
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroup2", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "modulProjektiPonudbaDetailKrOpis", Order = 201)]//Je IZDELEK OP_IDS_OPIS
        [XmlIgnore]
        [Ignore]
        public string KrOpis { get; set; }

        /// <summary>
        /// The Edit flags are plain bool, so they are false on every newly built or freshly loaded
        /// object. Ignore and XmlIgnore keep them out of both the table and the XML, so a true
        /// value never survives a save or an export.
        /// </summary>
        [XmlIgnore, Ignore]      
        public bool DokPopProcLasEdit { get; set; }


        /// <summary>
        /// DokDDVProcEdit is memory-only like the flag above, and this class never reads it.
        /// </summary>
        [XmlIgnore, Ignore]        
        public bool DokDDVProcEdit { get; set; }

        /// <summary>
        /// DokOpmbEditEdit is kept under its name as it stands, since any code that binds to it by
        /// name would break if it were renamed.
        /// </summary>
        [XmlIgnore,Ignore]        
        public bool DokOpmbEditEdit { get; set; }

        /// <summary>
        /// Dok_Val_Edit and Dok_Jez_Edit sit beside the IDS_Val_SourceID and IDS_Jez_SourceID
        /// columns in name only; nothing in this class ties a flag to a column.
        /// </summary>
        [XmlIgnore, Ignore]        
        public bool Dok_Val_Edit { get; set; }

        [XmlIgnore, Ignore]        
        public bool Dok_Jez_Edit { get; set; }

        /// <summary>
        /// Dok_AdmPod_Edit is the last of the memory-only flags and, like the others, starts false.
        /// </summary>
        [XmlIgnore, Ignore]        
        public bool Dok_AdmPod_Edit { get; set; }


        /// <summary>
        /// ImagePath is neither stored nor serialized, so it has to be set again after every load.
        /// </summary>
        [XmlIgnore, Ignore]        
        public string ImagePath { get; set; }

        /// <summary>
        /// Apart from _id, Guid is the only stored column that cannot be null. sqlite-net stores it
        /// as text, and since it has no XmlIgnore it is written to the XML. It therefore survives
        /// an export and import, while _id does not.
        /// </summary>
        public Guid Guid { get; set; }


        /// <summary>
        /// PRT_Dok_TXT is a public field, not a property, so sqlite-net skips it and only
        /// XmlSerializer sees it; XmlArray names the wrapping element. The initializer gives each
        /// newly constructed object an empty list rather than null, so callers can Add without a
        /// check.
        /// </summary>
        [XmlArray("PRT_Dok_TXT")]
        public List<PRT_Dok_TXT> PRT_Dok_TXT = new List<PRT_Dok_TXT>();


        /// <summary>
        /// Prt_Nivo follows the same XML-only pattern. lPrt_Nivo further down holds the same
        /// element type but carries XmlIgnore, so only this list is exported.
        /// </summary>
        [XmlArray("Prt_Nivo")]
        public List<Prt_Nivo> Prt_Nivo = new List<Prt_Nivo>();


        /// <summary>
        /// PoslPar_Pon_Naziv
        /// </summary>
        /// 
        [LocalizedCategory("PrtDokPropertyGridGroupIzvajalec", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "PoslPar_Pon_Naziv", Order = 503)]
        [MaxLength(255)]
        public string PoslPar_Pon_Naziv { get; set; }

        /// <summary>
        /// PoslPar_Pon_Kraj
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroupIzvajalec", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "PoslPar_Pon_Kraj", Order = 505)]
        [MaxLength(255)]
        public string PoslPar_Pon_Kraj { get; set; }

        /// <summary>
        /// PoslPar_Pon_IDDDV
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroupIzvajalec", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "PoslPar_Pon_IDDDV", Order = 510)]
        [MaxLength(255)]
        public string PoslPar_Pon_IDDDV { get; set; }

        /// <summary>
        /// PoslPar_Pon_TRR
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroupIzvajalec", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "PoslPar_Pon_TRR", Order = 515)]
        [MaxLength(50)]
        public string PoslPar_Pon_TRR { get; set; }

        /// <summary>
        /// Izdelal
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroupIzvajalec", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "Izdelal", Order = 520)]
        [MaxLength(255)]
        public string Izdelal { get; set; }

        /// <summary>
        /// Kraj
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroupIzvajalec", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "Kraj", Order = 525)]
        [MaxLength(255)]
        public string Kraj { get; set; }

        /// <summary>
        /// PodpIzv
        /// <summary>
        [LocalizedCategory("PrtDokPropertyGridGroupIzvajalec", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "PodpIzv", Order = 530)]
        [MaxLength(255)]
        public string PodpIzv { get; set; }

        /// <summary>
        /// PodpIzvNaziv
        /// <summary>
        [LocalizedCategory("PrtDokPropertyGridGroupIzvajalec", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "PodpIzvNaziv", Order = 535)]
        [MaxLength(255)]
        public string PodpIzvNaziv { get; set; }

        /// <summary>
        /// StrNosilec
        /// <summary>
        [LocalizedCategory("PrtDokPropertyGridGroupIzvajalec", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "StrNosilec", Order = 540)]
        [MaxLength(255)]
        public string StrNosilec { get; set; }

        //NAROČNIK

        /// <summary>
        /// PoslPar_Nar_Naziv
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroupNarocnik", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "PoslPar_Nar_Naziv", Order = 603)]
        [MaxLength(255)]
        public string PoslPar_Nar_Naziv { get; set; }

        /// <summary>
        /// PoslPar_Nar_Kraj
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroupNarocnik", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "PoslPar_Nar_Kraj", Order = 610)]
        [MaxLength(255)]
        public string PoslPar_Nar_Kraj { get; set; }

        /// <summary>
        /// PoslPar_Nar_IDDDV
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroupNarocnik", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "PoslPar_Nar_IDDDV", Order = 615)]
        [MaxLength(255)]
        public string PoslPar_Nar_IDDDV { get; set; }

        /// <summary>
        /// PoslPar_Nar_TRR
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroupNarocnik", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "PoslPar_Nar_TRR", Order = 620)]
        [MaxLength(50)]
        public string PoslPar_Nar_TRR { get; set; }

        /// <summary>
        /// PodpNar
        /// <summary>
        [LocalizedCategory("PrtDokPropertyGridGroupNarocnik", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "PodpNar", Order = 625)]
        [MaxLength(255)]
        public string PodpNar { get; set; }

        /// <summary>
        /// PodpNarNaziv
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroupNarocnik", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "PodpNarNaziv", Order = 630)]
        [MaxLength(255)]
        public string PodpNarNaziv { get; set; }

        //INŽENIR

        /// <summary>
        /// PoslPar_Inz_Naziv
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroupInzenirNadzor", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "PoslPar_Inz_Naziv", Order = 703)]
        [MaxLength(255)]
        public string PoslPar_Inz_Naziv { get; set; }

        /// <summary>
        /// PoslPar_Inz_Kraj
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroupInzenirNadzor", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "PoslPar_Inz_Kraj", Order = 710)]
        [MaxLength(255)]
        public string PoslPar_Inz_Kraj { get; set; }

        /// <summary>
        /// PoslPar_Inz_IDDDV
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroupInzenirNadzor", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "PoslPar_Inz_IDDDV", Order = 715)]
        [MaxLength(255)]
        public string PoslPar_Inz_IDDDV { get; set; }

        /// <summary>
        /// PoslPar_Inz_TRR
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroupInzenirNadzor", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "PoslPar_Inz_TRR", Order = 720)]
        [MaxLength(50)]
        public string PoslPar_Inz_TRR { get; set; }

        /// <summary>
        /// PodpInz
        /// <summary>
        [LocalizedCategory("PrtDokPropertyGridGroupInzenirNadzor", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "PodpInz", Order = 725)]
        [MaxLength(255)]
        public string PodpInz { get; set; }

        /// <summary>
        /// PodpInzNaziv
        /// <summary>
        [LocalizedCategory("PrtDokPropertyGridGroupInzenirNadzor", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "PodpInzNaziv", Order = 730)]
        [MaxLength(255)]
        public string PodpInzNaziv { get; set; }

        //OSTALO

        /// <summary>
        /// VelPon
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroupOstalo", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "VelPon", Order = 803)]
        [MaxLength(255)]
        public string VelPon { get; set; }

        //<summary>
        // VrsCena
        // </summary>
        [LocalizedCategory("PrtDokPropertyGridGroupOstalo", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "VrsCena", Order = 810)]
        [MaxLength(255)]
        public string VrsCena { get; set; }

        /// <summary>
        /// IDS_VrsCena uses the same label key and the same Order of 810 in the same category as
        /// the VrsCena string above, so the two show up under one label and one position.
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroupOstalo", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "VrsCena", Order = 810)]
        public int? IDS_VrsCena { get; set; }


        /// <summary>
        /// The block from here to VredIzvMes holds nullable amounts with no display attributes.
        /// Each one may be NULL on its own, and C# lifted arithmetic then yields null: VredObr +
        /// VredObrDdv is null whenever either operand is null, even if the other is 100.
        /// </summary>
        public decimal? KolIzv { get; set; }

        /// <summary>
        /// KolObr pairs with KolObrMes below, as KolIzv pairs with KolIzvMes. Each is an
        /// independent column, and nothing in this class keeps one in step with the other.
        /// </summary>
        public decimal? KolObr { get; set; }

        public decimal? KolIzvMes { get; set; }

        public decimal? KolObrMes { get; set; }

        /// <summary>
        /// VredObrBrezPop and VredObr are both stored as written, and this class never computes
        /// either one from CenaObr, CenaObrBrezPop or the quantities.
        /// </summary>
        public decimal? VredObrBrezPop { get; set; }

        public decimal? VredObr { get; set; }

        public decimal? VredObrBrezPopMes { get; set; }

        public decimal? VredObrMes { get; set; }

        public decimal? VredObrDdv { get; set; }

        public decimal? VredObrMesDdv { get; set; }

        /// <summary>
        /// VredObrBru and VredObrMesBru are stored values, not derived here from VredObr,
        /// VredObrDdv or their Mes counterparts. Code that changes one of them has to set the
        /// related totals itself.
        /// </summary>
        public decimal? VredObrBru { get; set; }

        public decimal? VredObrMesBru { get; set; }

        public decimal? CenaObr { get; set; }

        public decimal? CenaObrBrezPop { get; set; }

        /// <summary>
        /// VredIzvNep and VredIzvNepMes open the Izv value group, which mirrors the Obr group above
        /// column for column except for the Ddv and Bru totals.
        /// </summary>
        public decimal? VredIzvNep { get; set; }

        public decimal? VredIzvNepMes { get; set; }

        public decimal? VredIzvBrezPop { get; set; }

        public decimal? VredIzv { get; set; }

        public decimal? VredIzvBrezPopMes { get; set; }

        public decimal? VredIzvMes { get; set; }

        /// <summary>
        /// VredPotrNarBrezPopMes
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroupVredSituacijeBrezPop", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "VredPotrNarBrezPopMes", Order = 900)]
        public Decimal? VredPotrNarBrezPopMes { get; set; }

        /// <summary>
        /// VredPotrNarBrezPop
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroupVredSituacijeBrezPop", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "VredPotrNarBrezPop", Order = 905)]
        public Decimal? VredPotrNarBrezPop { get; set; }

        /// <summary>
        /// VredPotrNarMes
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroupVredSituacijeSPopustom", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "VredPotrNarMes", Order = 1000)]
        public Decimal? VredPotrNarMes { get; set; }

        /// <summary>
        /// VredPotrNar
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroupVredSituacijeSPopustom", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "VredPotrNar", Order = 1005)]
        public Decimal? VredPotrNar { get; set; }

        /// <summary>
        /// VredPotrNarMesDdv
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroupVredSituacijeSDDV", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "VredPotrNarMesDdv", Order = 1050)]
        public Decimal? VredPotrNarMesDdv { get; set; }

        /// <summary>
        /// VredPotrNarDdv
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroupVredSituacijeSDDV", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "VredPotrNarDdv", Order = 1055)]
        public Decimal? VredPotrNarDdv { get; set; }

        /// <summary>
        /// VredPotrNarMesBru
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroupVredSituacijeSDDV", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "VredPotrNarMesBru", Order = 1060)]
        public Decimal? VredPotrNarMesBru { get; set; }

        /// <summary>
        /// VredPotrNarBru
        /// </summary>
        [LocalizedCategory("PrtDokPropertyGridGroupVredSituacijeSDDV", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "VredPotrNarBru", Order = 1065)]
        public Decimal? VredPotrNarBru { get; set; }



        /// <summary>
        /// IDS_Faza 
        /// </summary>
        [LocalizedCategory("PropertyGroupSituacijeOsnPodatki", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "SituacijaFaza", Order = 102)]
        public int? IDS_Faza { get; set; }

        /// <summary>
        /// IDS_SitTip 
        /// <summary>
        [LocalizedCategory("PropertyGroupSituacijeOsnPodatki", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "SituacijaTip", Order = 110)]
        public int? IDS_SitTip { get; set; }

        /// <summary>
        /// Obdo 
        /// <summary>
        [LocalizedCategory("PropertyGroupSituacijeOsnPodatki", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "SituacijaObdobje", Order = 115)]
        public int? Obdo { get; set; }

        /// <summary>
        /// OpisSituacija
        /// </summary>
        [LocalizedCategory("PropertyGroupSituacijeOsnPodatki", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "modulProjektiPonudbaDetailOpis", Order = 120)]//Je IZDELEK OP_IDS_OPIS
        [XmlIgnore]
        [Ignore]
        public string OpisSituacija { get; set; }

        /// <summary>
        /// KrOpisSituacija
        /// </summary>
        [LocalizedCategory("PropertyGroupSituacijeOsnPodatki", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "modulProjektiPonudbaDetailKrOpis", Order = 125)]//Je IZDELEK OP_IDS_OPIS
        [XmlIgnore]
        [Ignore]
        public string KrOpisSituacija { get; set; }

        /// <summary>
        /// ValDni is a nullable int with no display attributes. Nothing in this class checks it
        /// against any range.
        /// </summary>
        public int? ValDni { get; set; }

        [StringLength(255)]
        public int? Ozn_Pog { get; set; }

        /// <summary>
        /// StringLength comes from DataAnnotations and is a different type from the SQLite
        /// MaxLength used earlier in this class. The two attribute styles are mixed from here on.
        /// </summary>
        [StringLength(50)]
        public string OznNar { get; set; }

        /// <summary>
        /// DatPodp is one of several DateTime? columns. Null means the date is unset rather than
        /// some default date.
        /// </summary>
        public DateTime? DatPodp { get; set; }
        /// <summary>
        /// IDS_LogoEU and IDS_Logo further down are plain strings with no length attribute,
        /// separate from the Logo property near the top.
        /// </summary>
        public string IDS_LogoEU { get; set; }

        /// <summary>
        /// Nasl through Naziv form a block of text columns that each carry a StringLength value and
        /// no display attributes. They are stored and serialized like the rest.
        /// </summary>
        [StringLength(255)]
        public string Nasl { get; set; }

        [StringLength(100)]
        public string StrMst { get; set; }

        [StringLength(100)]
        public string Tel { get; set; }

        [StringLength(100)]
        public string MatSif { get; set; }

        [StringLength(255)]
        public string Trr { get; set; }

        [StringLength(100)]
        public string IDDdv { get; set; }

        [StringLength(255)]
        public string Naziv { get; set; }

        public string IDS_Logo { get; set; }
        /// <summary>
        /// NazivTipOpis is a stored, serialized column, unlike the Ignore-marked Opis and KrOpis
        /// texts.
        /// </summary>
        [StringLength(255)]
        public string NazivTipOpis { get; set; }


        /// <summary>
        /// OpmbRac 
        /// <summary>
        [LocalizedCategory("PropertyGroupSituacijeOsnPodatki", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "OpmbRac", Order = 130)]
        public string OpmbRac { get; set; }
        /// <summary>
        /// OpmbRacNoga has no display attributes, unlike OpmbRac just above it, whose Order of 130
        /// puts it last in the OsnPodatki category after IDS_Faza 102, IDS_SitTip 110, Obdo 115,
        /// OpisSituacija 120 and KrOpisSituacija 125.
        /// </summary>
        public string OpmbRacNoga { get; set; }

        /// <summary>
        /// TrrBank and TrrBankBIC are two separate text columns with StringLength 255 and 50.
        /// </summary>
        [StringLength(255)]
        public string TrrBank { get; set; }

        [StringLength(50)]
        public string TrrBankBIC { get; set; }

        /// <summary>
        /// PostSt carries StringLength(10) and VrsDokErac below carries StringLength(5); these are
        /// the shortest limits declared in this class.
        /// </summary>
        [StringLength(10)]
        public string PostSt { get; set; }

        [StringLength(5)]
        public string VrsDokErac { get; set; }  
        /// <summary>
        /// IDDok_Pog is a nullable id that is exported with the XML. In the date category that
        /// follows, Order ranks DatOprSto 200, DatOdd 205, DatOd 210 and DatDo 215, and the Racun
        /// category ranks Ozn 300 before KrOpisRac 305. DatPotr, DatVPotr, DatRac and ZapSt carry
        /// no display attributes.
        /// </summary>
        public int? IDDok_Pog { get; set; }

        /// <summary>
        /// DatOdd 
        /// <summary>
        [LocalizedCategory("PropertyGroupSituacijeDatumi", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "SituacijaOddaja", Order = 205)]
        public DateTime? DatOdd { get; set; }

        /// <summary>
        /// DatPotr 
        /// <summary>
        public DateTime? DatPotr { get; set; }

        /// <summary>
        /// KrOpisRac 
        /// </summary>
        [LocalizedCategory("PropertyGroupSituacijeRacun", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "SituacijaKrOpisRacuna", Order = 305)]
        public string KrOpisRac { get; set; }

        /// <summary>
        /// ZapSt 
        /// <summary>
        public int? ZapSt { get; set; }

        /// <summary>
        /// DatRac 
        /// </summary>
        public DateTime? DatRac { get; set; }

        /// <summary>
        /// DatOprSto 
        /// </summary>
        [LocalizedCategory("PropertyGroupSituacijeDatumi", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "SituacijaStoritev", Order = 200)]
        public DateTime? DatOprSto { get; set; }

        /// <summary>
        /// Ozn 
        /// <summary>
        [LocalizedCategory("PropertyGroupSituacijeRacun", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "SituacijaOznakaRacuna", Order = 300)]
        public string Ozn { get; set; }

        /// <summary>
        /// DatVPotr 
        /// <summary>
        public DateTime? DatVPotr { get; set; }

        /// <summary>
        /// DatOd 
        /// </summary>
        [LocalizedCategory("PropertyGroupSituacijeDatumi", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "SituacijaZacetekObdobja", Order = 210)]
        public DateTime? DatOd { get; set; }

        /// <summary>
        /// DatDo 
        /// <summary>
        [LocalizedCategory("PropertyGroupSituacijeDatumi", typeof(EltaNix.Properties.Resources))]
        [Display(ResourceType = typeof(EltaNix.Properties.Resources), Name = "SituacijaKonecObdobja", Order = 215)]
        public DateTime? DatDo { get; set; }

        /// <summary>
        /// Prt_Dok_Sit holds nested objects of this same class, so the XML can nest documents to
        /// any depth, each child carrying its own lists and its own Prt_Dok_Sit. Because the list
        /// is a field, sqlite-net does not store it, so children reach the table only if they are
        /// inserted on their own.
        /// </summary>
        [XmlArray("Prt_Dok")]
        public List<Prt_Dok> Prt_Dok_Sit = new List<Prt_Dok>();

        /// <summary>
        /// IDS_DokTip is a nullable type id. Nothing in this class restricts its values or ties it
        /// to IDS_SitTip.
        /// </summary>
        public int? IDS_DokTip { get; set; }

        /// <summary>
        /// VredObrPodrBrezPop and its Mes variant below sit outside the Obr block above but follow
        /// its pattern: stored and exported, with no display attributes.
        /// </summary>
        public decimal? VredObrPodrBrezPop { get; set; }

        public decimal? VredObrPodrBrezPopMes { get; set; }

        /// <summary>
        /// PRT_DokDdv is an XML-only child list that starts empty on construction, like
        /// PRT_Dok_TXT.
        /// </summary>
        [XmlArray("PRT_DokDdv")]
        public List<PRT_DokDdv> PRT_DokDdv = new List<PRT_DokDdv>();

        /// <summary>
        /// PRT_DokAtr follows the same pattern, with its XML element named after the field.
        /// </summary>
        [XmlArray("PRT_DokAtr")]
        public List<PRT_DokAtr> PRT_DokAtr = new List<PRT_DokAtr>();

        /// <summary>
        /// The field is named Prt_SitPodr while its element type is PRT_SitPodr. XmlArray uses the
        /// field's spelling, so that is the element name the XML must carry.
        /// </summary>
        [XmlArray("Prt_SitPodr")]
        public List<PRT_SitPodr> Prt_SitPodr = new List<PRT_SitPodr>();

        /// <summary>
        /// PRT_NivoPov is the last exported child list. It is separate from Prt_Nivo and lPrt_Nivo
        /// even though its name is similar.
        /// </summary>
        [XmlArray("PRT_NivoPov")]
        public List<PRT_NivoPov> PRT_NivoPov = new List<PRT_NivoPov>();

        //Neuporabljeno za premeščanje v browserju
        [XmlIgnore]
        public List<Prt_Nivo> lPrt_Nivo = new List<Prt_Nivo>();

    }
}
