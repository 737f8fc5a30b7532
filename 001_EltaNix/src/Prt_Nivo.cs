/*
 * Defines one row of the PRT_Nivo table as a plain property bag. The same object is stored through
 * sqlite-net, serialized through XmlSerializer and shown in a localized property grid. Persistence
 * is controlled per member: [Ignore] keeps a property out of the table, and [XmlIgnore] keeps it
 * out of the XML, so many display and sync helpers exist only in memory. Display and
 * LocalizedCategory attributes choose the grid label, the category group and the order inside it.
 * Child rows travel as list fields that are filled when XML is read. Clone produces a shallow
 * copy, so a clone and its source share those lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using SQLite;

namespace EltaNix
{
    /// <summary>
    /// The table name is given explicitly, so the class name can change without moving the table.
    /// SQLite compares table names without regard to case, so "PRT_Nivo" and "Prt_Nivo" would name
    /// the same table. The class implements ICloneable only through the shallow Clone at the end.
    /// </summary>
    [Table("PRT_Nivo")]
    public class Prt_Nivo : ICloneable
    {
        /// <summary>
        /// ID
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "_id")]
        [PrimaryKey, AutoIncrement, NotNull]
        [XmlIgnore]
        public int _id { get; set; }

        /// <summary>
        /// ID nadrejenega dokumenta
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "_id_IDDok_parent")]
        [XmlIgnore]
        public int? _id_IDDok_parent { get; set; }
        /// <summary>
        /// ID nivoja
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "IDNivo")]
        public int? IDNivo { get; set; }
        /// <summary>
        /// Predhodni ID nivo
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "IDNivoPrej")]
        public int? IDNivoPrej { get; set; }
        /// <summary>
        /// IDNivoPrej case
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "IDNivoPrejCase")]
        public int? IDNivoPrejCase { get; set; }
        /// <summary>
        /// ID vrste nivoja
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "IDS_NivoVrs")]
        public int? IDS_NivoVrs { get; set; }
        /// <summary>
        /// ID tipa nivoja
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "IDS_NivoTip")]
        public int? IDS_NivoTip { get; set; }

        /// <summary>
        /// The amount fields in this price block are nullable decimals, so null ("not entered")
        /// stays distinct from a real zero, both in SQLite and in the grid. All of them sit in
        /// category Group3. Their Order values run 301 to 307 and set the row order inside that
        /// category: this one comes first and CenaPon comes fifth.
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup3", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiNivoDetailTip2CenaPonBrezPopLas", Order = 301)]
        public decimal? CenaPonBrezPopLas { get; set; }
        /// <summary>
        /// cena brez popusta skupaj
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup3", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiNivoDetailTip2CenaPon", Order = 305)]
        public decimal? CenaPon { get; set; }
        /// <summary>
        /// Order 302 places this field right after CenaPonBrezPopLas, even though it is declared
        /// later in the file. Grid order follows the Order value, not the order of declaration.
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup3", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiNivoDetailTip2CenaPonBrezPop", Order = 302)]
        public decimal? CenaPonBrezPop { get; set; }
        /// <summary>
        /// Order 306 puts this field after CenaPon (305) and before Vred (307), so the value
        /// without discount is shown just above the value with it.
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup3", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiNivoDetailTip2VredBrezPop", Order = 306)]
        public decimal? VredBrezPop { get; set; }

        /// <summary>
        /// Order 303 puts the LAS discount percentage between the two no-discount prices and the
        /// plain PopProc (304), so each "Las" figure appears above its plain counterpart.
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup3", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiNivoDetailTip2PopProcLas", Order = 303)]
        public decimal? PopProcLas { get; set; }

        /// <summary>
        /// Order 307 makes this the last of the core value rows in Group3. Only VredPonBrezPop,
        /// which also uses 307, and Var at 310 come later.
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup3", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiNivoDetailTip2Vred", Order = 307)]
        public decimal? Vred { get; set; }
        /// <summary>
        /// popust skupaj
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup3", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiNivoDetailTip2PopProc", Order = 304)]
        public decimal? PopProc { get; set; }
        /// <summary>
        /// šifra
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup1", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiNivoDetailTip2Sif", Order = 101)]
        [SQLite.MaxLength(50)]
        public string Sif { get; set; }
        /// <summary>
        /// Merska enota
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup1", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiNivoDetailTip2IDS_MerEnot", Order = 103)]
        [SQLite.MaxLength(50)]
        public string IDS_MerEnot_SourceID { get; set; }

        /// <summary>
        /// This field is persisted and serialized with a limit of 50 characters. It reuses the
        /// Display name key and Order 103 that IDS_MerEnot_SourceID uses, so its grid label comes
        /// from that same resource entry.
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup1", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiNivoDetailTip2IDS_MerEnot", Order = 103)]
        [SQLite.MaxLength(50)]
        public string KrOpisSituacija { get; set; }
        /// <summary>
        /// kratek opis
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup2", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiNivoDetailTip2KrOpis", Order = 201)]
        [XmlIgnore]
        [Ignore]
        public String KrOpis { get; set; }
        /// <summary>
        /// kolicina
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiNivoDetailTip2Kol", Order = 104)]
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup1", typeof(Properties.Resources))]
        public decimal Kol { get; set; }
        /// <summary>
        /// šifra
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiNivoDetailTip2OznWSP", Order = 102)]
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup1", typeof(Properties.Resources))]
        [SQLite.MaxLength(100)]
        public string OznWSP { get; set; }
        /// <summary>
        /// cena na enoto
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup3", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiNivoDetailTip2CenaPpd", Order = 290)]
        public decimal? CenaPpd { get; set; }
        /// <summary>
        /// ddv (%)
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup4", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiNivoDetailTip1DdvProc", Order = 402)]
        public decimal? DdvProc { get; set; }
        /// <summary>
        /// ddv las (%)
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup4", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiNivoDetailTip1DdvProcLas", Order = 401)]
        public decimal? DdvProcLas { get; set; }
        /// <summary>
        /// Zaporedna št.
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "Zap")]
        public int? Zap { get; set; }

        /// <summary>
        /// vrednost po popustu
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup3", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "modulPopisiiNivoDetailTip2VredPpd", Order = 291)]
        public virtual decimal? VredPpd { get; set; }
        /// <summary>
        /// ID tipa postavke
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup1", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "IDS_NivoPostTip", Order = 105)]
        public int? IDS_NivoPostTip { get; set; }
        /// <summary>
        /// vrednost ddv
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "VredDdv")]
        public decimal? VredDdv { get; set; }
        /// <summary>
        /// vrednost brez ddv
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "VredBru")]
        public decimal? VredBru { get; set; }
        /// <summary>
        /// vrednost popusta
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "VredPop")]
        public decimal? VredPop { get; set; }
        /// <summary>
        /// Codebook delo
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "SourceID")]
        public String SourceID { get; set; }
        /// <summary>
        /// Zaporedna št. dokumenta
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "ZapDok")]
        public int? ZapDok { get; set; }
        /// <summary>
        /// Globina
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "Globina")]
        public int? Globina { get; set; }
        /// <summary>
        /// Porgram, vir podatkov, za XLS import
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "OrgKlj")]
        [SQLite.MaxLength(50)]
        public string OrgKlj { get; set; }
        /// <summary>
        /// OrgID
        /// </summary>
        public Int32? OrgID { get; set; }
        /// <summary>
        /// ODS and ODSLas are nullable bools, so each can be true, false or unset (null). In
        /// Group4, ODSLas has Order 405 and ODS has 406. This keeps the LAS variant first, the same
        /// way DdvProcLas (401) comes before DdvProc (402).
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup4", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "ODS", Order = 406)]
        public bool? ODS { get; set; }
        /// <summary>
        /// This is the LAS counterpart of ODS. Its lower Order value puts it one row above ODS in
        /// Group4.
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup4", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "ODSLas", Order = 405)]
        public bool? ODSLas { get; set; }
        /// <summary>
        /// This Display attribute gives no Order and no LocalizedCategory. The property is still
        /// persisted and serialized, and the grid falls back to its default placement for it.
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "VarsProc")]
        public decimal? VarsProc { get; set; }
        /// <summary>
        /// This is the LAS counterpart of VarsProc, with the same attribute pattern. It is stored
        /// as its own nullable column.
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "VarsProcLas")]
        public decimal? VarsProcLas { get; set; }
        /// <summary>
        /// ID nasleda 
        /// </summary>
        public int? IDNivo_Na { get; set; }
        /// <summary>
        /// id preskočenega nivoja
        /// </summary>
        public int? IDNivoPog { get; set; }
        /// <summary>
        /// Lock
        /// </summary>
        public bool? Lock { get; set; }
        /// <summary>
        /// This field carries no attributes, so it is both a table column and an XML element,
        /// alongside Lock. Being a nullable bool, it leaves room for an unset state separate from
        /// false.
        /// </summary>
        public bool? LockChld { get; set; }
        #region Pelvonor web
        /// <summary>
        /// source baze za web api, ki so v lokanli bazi
        /// </summary>
        [XmlIgnore]
        public string XpertBazaSource { get; set; }
        /// <summary>
        /// ID Webapi
        /// </summary>
        [XmlIgnore]
        public int? XpertWebApiWebId { get; set; }
        #endregion
        /// <summary>
        /// Datum urejanja
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "DatumUrejanja")]
        [XmlIgnore]
        public string DatumUrejanja { get; set; }
        /// <summary>
        /// Opis vrstice (dolg)
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "Opis")]
        [XmlIgnore]
        [Ignore]
        public string Opis { get; set; }
        /// <summary>
        /// Prikaz tipa 1
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public bool PrikaziTip1 { get; set; }
        /// <summary>
        /// Orig opis
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup2", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiNivoDetailTip2OrgOpom", Order = 203)]
        [XmlIgnore]
        [Ignore]
        public string OrgOpom { get; set; }
        /// <summary>
        /// Opis
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup2", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiNivoDetailTip2Opom", Order = 205)]
        [XmlIgnore]
        [Ignore]
        public string Opom { get; set; }
        /// <summary>
        /// Prt_Nivo_TXT ID
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public Int32? Prt_Nivo_TXT_id { get; set; }
        /// <summary>
        /// Dopolnilni opis
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup2", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiNivoDetailTip2DopoOpis", Order = 204)]
        [XmlIgnore]
        [Ignore]
        public string DopoOpis { get; set; }
        /// <summary>
        /// Org Opis
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup2", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiNivoDetailTip2OrgOpis", Order = 202)]
        [XmlIgnore]
        [Ignore]
        public string OrgOpis { get; set; }

        /// <summary>
        /// WBS opis
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "WBSOpis")]
        [XmlIgnore]
        [Ignore]
        public string WBSOpis { get; set; }
        /// <summary>
        /// Marked with both [Ignore] and [XmlIgnore], this field is never loaded from SQLite or
        /// XML. It stays null until code assigns it, so it serves display only.
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "MerEnotaKrOpis")]
        [XmlIgnore]
        [Ignore]
        public string MerEnotaKrOpis { get; set; }
        /// <summary>
        /// This is the same in-memory-only pattern as MerEnotaKrOpis. It has a Display name but no
        /// category, and nothing restores it after a reload.
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "MerEnotaOpis")]
        [XmlIgnore]
        [Ignore]
        public string MerEnotaOpis { get; set; }

        /// <summary>
        /// Sifra okolja web
        /// </summary>
        [XmlIgnore]
        public int? PRTWPF_WebID { get; set; }
        /// <summary>
        /// Šifra okolj XPERTweb
        /// </summary>
        public string SifraWebApi { get; set; }
    
        /// <summary>
        /// Stevilka stranke/podjetja
        /// </summary>
        [Ignore]
        public decimal ss { get; set; }

        /// <summary>
        /// ID parent
        /// </summary>
        [XmlIgnore]
        public Int32? _id_parent { get; set; }

        /// <summary>
        /// This field shares Order 307 with Vred inside Group3. Their relative position in the grid
        /// is therefore not fixed by Order alone.
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup3", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "modulProjektiNivoDetailTip2VredPonBrezPop", Order = 307)]
        public decimal? VredPonBrezPop { get; set; }
        /// <summary>
        /// Order 310 is the highest value in Group3, so this field is listed last in that category.
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup3", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "Var", Order = 310)]
        public decimal? Var { get; set; }


        #region tree selection
        /// <summary>
        /// The four lists below are public fields, not properties. XmlSerializer handles public
        /// fields, but sqlite-net builds its column mapping from properties only, so none of these
        /// lists is ever a table column. Each list is created inline, so it is never null after
        /// construction. XmlSerializer fills it under the element name given in XmlArray.
        /// </summary>
        [XmlArray("PRT_Nivo_TXT")]
        public List<PRT_Nivo_TXT> PRT_Nivo_TXT = new List<PRT_Nivo_TXT>();
        /// <summary>
        /// Child levels of the same type are held here for tree building. The [XmlIgnore] attribute
        /// keeps the list out of XML, so a deserialized node always starts with an empty child
        /// list, and callers must attach sublevels themselves. The tree can nest to any depth
        /// through this list.
        /// </summary>
        [XmlIgnore]
        public List<Prt_Nivo> lstPodnivoji = new List<Prt_Nivo>();
        /// <summary>
        /// Per-level related rows are serialized under the "PRT_NivoWSPVred" wrapper element. The
        /// list is created empty, so deserializing a node that has no such element leaves it empty
        /// rather than null.
        /// </summary>
        [XmlArray("PRT_NivoWSPVred")]
        public List<PRT_NivoWSPVred> PRT_NivoWSPVred = new List<PRT_NivoWSPVred>();
        /// <summary>
        /// Quantity rows tied to this level use the same pattern: serialized under "PRT_NivoKol",
        /// never stored as a column, and empty by default.
        /// </summary>
        [XmlArray("PRT_NivoKol")]
        public List<PRT_NivoKol> PRT_NivoKol = new List<PRT_NivoKol>();
        #endregion
        #region Tip 3
        /// <summary>
        /// In Group6, the monthly executed quantity KolIzvMes (Order 600) is listed before this
        /// cumulative one (605). In the same way, Group7 lists KolObrMes (700) before KolObr (705).
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup6", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "KolIzv", Order = 605)]
        public decimal? KolIzv { get; set; }
        /// <summary>
        /// kolicina izvedena na mesec
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup7", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "KolObr", Order = 705)]
        public decimal? KolObr { get; set; }
        /// <summary>
        /// kolicina izveden na mesec
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup6", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "KolIzvMes", Order = 600)]
        public decimal? KolIzvMes { get; set; }
        /// <summary>
        /// kolicina izveden na mesec
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup7", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "KolObrMes", Order = 700)]
        public decimal? KolObrMes { get; set; }

        /// <summary>
        /// vrednost obracunane kolicine
        /// </summary>
        public decimal? VredObr { get; set; }
        /// <summary>
        /// vrednost obracunane kolicine mesec
        /// </summary>
        public decimal? VredObrMes { get; set; }
        /// <summary>
        /// vrednost obracunane kolicine ddv
        /// </summary>
        public decimal? VredObrDdv { get; set; }
        /// <summary>
        /// vrednost obracunane kolicine ddv 
        /// </summary>
        public decimal? VredObrMesDdv { get; set; }
        /// <summary>
        /// vrednost obracunane kolicine brez ddv
        /// </summary>
        public decimal? VredObrBru { get; set; }
        /// <summary>
        /// vrednost obracunane kolicine brez ddv 
        /// </summary>
        public decimal? VredObrMesBru { get; set; }
        /// <summary>
        /// Cena obracuna
        /// </summary>
        public decimal? CenaObr { get; set; }
        /// <summary>
        /// Cena obracuna brez popusta
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup8", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "CenaObrBrezPop", Order = 715)]
        public decimal? CenaObrBrezPop { get; set; }
        /// <summary>
        /// vrednost obracunane kolicine
        /// </summary>
        public decimal? VredIzvNep { get; set; }
        /// <summary>
        /// vrednost obracunane kolicine mesec
        /// </summary>
        public decimal? VredIzvNepMes { get; set; }
        /// <summary>
        /// ID tipa zaokrozevanja
        /// </summary>
        public int? IDS_DdvDecTip { get; set; }
        /// <summary>
        /// vrednost izvedena brez popusta mesec
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup6", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "VredIzvBrezPopMes", Order = 610)]
        public decimal? VredIzvBrezPopMes { get; set; }
        /// <summary>
        /// vrednost izvedena brez popusta
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup6", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "VredIzvBrezPop", Order = 615)]
        public decimal? VredIzvBrezPop { get; set; }
        /// <summary>
        /// vrednost obracunana brez popusta mesec
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup7", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "VredObrBrezPopMes", Order = 710)]
        public decimal? VredObrBrezPopMes { get; set; }
        /// <summary>
        /// vrednost obracunana brez popusta
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup7", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "VredObrBrezPop", Order = 715)]
        public decimal? VredObrBrezPop { get; set; }

        /// <summary>
        /// vrednost izvedena mesec
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup9", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "VredIzvPotrMes", Order = 900)]
        public decimal? VredIzvPotrMes { get; set; }
        /// <summary>
        /// vrednost izvedena 
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup9", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "VredIzvPotr", Order = 905)]
        public decimal? VredIzvPotr { get; set; }
        /// <summary>
        /// vrednost narastla obračunska brez popusta na mesec
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup10", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "VredObrNarBrezPopMes", Order = 950)]
        public decimal? VredObrNarBrezPopMes { get; set; }

        /// <summary>
        ///  vrednost narastla obračunska brez popusta
        /// </summary>
        [LocalizedCategory("PrtNivoTreeViewPropertyGridGroup10", typeof(Properties.Resources))]
        [Display(ResourceType = typeof(Properties.Resources), Name = "VredObrNarBrezPop", Order = 955)]
        public decimal? VredObrNarBrezPop { get; set; }
        #endregion

        /// <summary>
        /// This JSON text is neither persisted nor serialized to XML. Whatever fills it does so at
        /// runtime, and the value is lost on save and reload.
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public string PRT_Nivo_Txt_json{ get; set; }
        /// <summary>
        /// This is an in-memory JSON counterpart for the PRT_NivoWSPVred list. Like the field
        /// above, it is excluded from both the table and the XML.
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public string PRT_NivoWSPVred_json { get; set; }

        /// <summary>
        /// A transient selection flag. Being nullable, it adds a third "unknown" state to selected
        /// and not selected, and it is lost on save.
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public bool? Selected { get; set; }
        /// <summary>
        /// This field holds the parent's OrgKlj in memory only. It lets a node carry its parent's
        /// key without a stored column.
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public string OrgKlj_parent { get; set; }
        /// <summary>
        /// This field is declared as Int64? while OrgID is Int32?. A child's OrgID widens into it
        /// implicitly, but copying this value back into OrgID needs an explicit cast, which can
        /// overflow.
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public Int64? OrgID_parent { get; set; }
        /// <summary>
        /// The syn_ flags that follow are all in-memory nullable bools, excluded from both SQLite
        /// and XML. Each one marks a kind of change for a sync pass: insert, delete, or an update
        /// of a given field group. After a reload, each flag is null again.
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public bool? syn_Insert { get; set; }
        /// <summary>
        /// This flag marks the row for deletion during sync. Because it is never persisted, a
        /// reload discards a pending delete mark.
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public bool? syn_Deleted { get; set; }
        /// <summary>
        /// This flag marks a change to CenaPpd for sync. It is independent of the fixed-price flag
        /// that follows.
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public bool? syn_updCenaPpd { get; set; }
        /// <summary>
        /// This flag marks a fixed-price update for sync. It is transient, like every syn_ field.
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public bool? syn_updCenaFix { get; set; }
        /// <summary>
        /// This flag marks a change to the quantity (Kol) for sync.
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public bool? syn_updKol { get; set; }
        /// <summary>
        /// This is a sync flag named for EM. Its meaning is not shown in this code, and it is
        /// transient like the others.
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public bool? syn_updEM { get; set; }
        /// <summary>
        /// This flag marks a change to IDS_NivoTip for sync.
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public bool? syn_updIDS_NivoTip { get; set; }
        /// <summary>
        /// This flag marks a change to the description texts for sync. Those texts are themselves
        /// excluded from storage.
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public bool? syn_updOpis { get; set; }
        /// <summary>
        /// This flag marks a change to OznWSP for sync.
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public bool? syn_updWSP { get; set; }
        /// <summary>
        /// This flag marks a structural change, such as parent links or ordering, for sync.
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public bool? syn_updStruktura { get; set; }
        /// <summary>
        /// The public parameterless constructor is required by XmlSerializer. It also meets the
        /// new() constraint that sqlite-net places on types it materializes from query results.
        /// Removing it, or adding only constructors that take arguments, would break both loading
        /// paths.
        /// </summary>
        public Prt_Nivo()
        {
        }
        /// <summary>
        /// This field is persisted with a 30-character limit, shorter than the 50 used by the other
        /// SourceID-style strings. It has no XmlIgnore, so it is also written to XML.
        /// </summary>
        [SQLite.MaxLength(30)]
        public string IDS_VrsDel_SourceID { get; set; }
        /// <summary>
        /// The readable text for IDS_VrsDel_SourceID is kept in memory only and must be resolved
        /// again after loading.
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public string IDS_VrsDel_SourceID_Opis { get; set; }
        #region Ikone
        /// <summary>
        /// This holds the icon name for the info column. It is transient and not stored or
        /// serialized.
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public string NivoInfoKolonaIkona{ get; set; }
        #endregion
        /// <summary>
        /// The object's text form is WBSOpis, so lists and trees that call ToString display that
        /// text.
        /// </summary>
        public override String ToString()
        {
            // WBSOpis carries both [Ignore] and [XmlIgnore], so a row just read from SQLite or XML
            // returns null here until code sets WBSOpis.
            return this.WBSOpis;
        }
        #region EDIT
        /// <summary>
        /// Popust  LAS lahko editiramo
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public bool PopProcLasEdit { get; set; }
        /// <summary>
        /// DDV  LAS lahko editiramo
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public bool DDVProcLasEdit { get; set; }
        /// <summary>
        /// Opombo lahko editiramo
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public bool OpomEdit { get; set; }
        /// <summary>
        /// Ceno brez popusta  LAS lahko editiramo
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public bool CenaPonBrezPopLasEdit { get; set; }
        /// <summary>
        /// Drevo nivojev lahko editiramo
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public Boolean NivoTreeEdit { get; set; }
        /// <summary>
        /// This is a transient tree-level lock flag. It is non-nullable, so it defaults to false on
        /// every new or loaded object.
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public Boolean NivoTreeLock { get; set; }
        /// <summary>
        /// This is a transient permission flag for the tree. It defaults to false and is never
        /// restored from storage.
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public Boolean NivoTreeAdmPodEdit { get; set; }
        /// <summary>
        /// ciklj edit, status nivoja
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public string EditBarva { get; set; }
        /// <summary>
        /// This is a checkbox state for the UI. It defaults to false and is not persisted.
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public bool IsChecked { get; set; }
        #region Prevent izpisa fantomskih
        /// <summary>
        /// This flag is set during printing so that a row already output can be skipped. It starts
        /// false on each new or loaded object.
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public bool IsPrinted { get; set; }
        #endregion
        #endregion
        #region Specialni polja
        /// <summary>
        /// Če imamo dodatno polje ki je šifrant v primeru live drilla, imamo opis polja
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public string IDS_Val { get; set; }
        /// <summary>
        /// IDS_Jez, če imamo dodatno polje ki je šifrant v primeru live drilla, imamo opis polja
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public string IDS_Jez { get; set; }
        /// <summary>
        /// Pon_Opmb, dodatno polje v primeru ločenega prikaza pon in opmb pon
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public string Pon_Opmb_Pon { get; set; }
        /// <summary>
        /// This is a runtime path for an image linked to the row. It is excluded from both SQLite
        /// and XML.
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public string ImagePath { get; set; }
        /// <summary>
        /// Iz excel uvoza učitan vred pred akcijo
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public string VredXLS { get; set; }
        /// <summary>
        /// Iz excel uvoza učitan vred pred akcijo
        /// napaka
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public bool VredXLSNapaka { get; set; }
        /// <summary>
        /// Iz excel uvoza učitana cena pred akcijo
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public string CenaXLS { get; set; }
        /// <summary>
        /// Iz excel uvoza učitana cena pred akcijo
        /// napaka
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public bool CenaXLSNapaka { get; set; }
        /// <summary>
        /// Opis predhodnega nivoja
        /// </summary>
        [XmlIgnore]
        [Ignore]
        public string IDNivoPrejOpis { get; set; }
        #endregion
        /// <summary>
        /// The method is virtual so derived types can override it. MemberwiseClone creates an
        /// object of the runtime type, so a subclass is copied as that subclass even without an
        /// override.
        /// </summary>
        public virtual object Clone()
        {
            // The copy is shallow. Values and string references are copied, but all four list
            // fields keep pointing at the same List instances. For example, adding a sublevel to
            // clone.lstPodnivoji also adds it to the source object's list, so new lists must be
            // assigned before changing children independently.
            return this.MemberwiseClone();
        }
    }
}
