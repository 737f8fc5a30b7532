/*
 * Reads and writes objects as XML files and maps a Prt_Pro_Pon object onto a Prt_ProList. ReadData
 * decodes a whole file as windows-1250 text and passes it to XMLToObject, which deserializes it
 * with XmlSerializer into the requested type. ObjectToXML serializes an object to an indented
 * UTF-8 file, excluding many Prt_Nivo members unless isSituacija is true. It then rewrites the
 * file so non-breaking spaces appear as character references. ConvertPon2PrtPro copies project
 * fields, the first Prt_Dok_Pon and that entry's Prt_Nivo_Pon items into new Prt_Pro, Prt_Dok and
 * Prt_Nivo objects.
 */
using System.Security.Cryptography;
using System.Text;
using System;
using System.Data.SQLite;
using System.Windows;

namespace EltaNix
{
    public partial class mFunctions
    {
        /// <summary>
        /// Reads the whole file as windows-1250 before parsing, so the bytes are decoded that way
        /// whatever encoding the XML declaration names.
        /// </summary>
        public static T ReadData<T>(string Path)
        {
            T t; // declare the return object first
            using (var r = new System.IO.StreamReader(Path, System.Text.Encoding.GetEncoding("windows-1250")))
            {
                // Parsing happens while the reader is still open, and the result is held in t so
                // it can be returned after the using block disposes the reader.
                t = XMLToObject<T>(r.ReadToEnd());
                r.Close();
            }
            return t;
        }
        public static T XMLToObject<T>(string xml)
        {
            // Deserialization throws InvalidOperationException when the XML does not match the
            // shape of T.
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
            using (var reader = new System.IO.StringReader(xml))
            using (System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(reader))
            {
                return (T)serializer.Deserialize(xmlReader);
            }
        }
        /// <summary>
        /// With isSituacija false, 25 Prt_Nivo members are excluded from the output, plus "ss".
        /// With true, only "ss" is excluded.
        /// </summary>
        public static void ObjectToXML<T>(string filename, T type, bool isSituacija = false)
        {
            // One XmlAttributes instance with XmlIgnore set is shared by every override, so each
            // listed member is skipped on write.
            var overrides = new System.Xml.Serialization.XmlAttributeOverrides();
            var attrs = new System.Xml.Serialization.XmlAttributes();
            var attrs2 = new System.Xml.Serialization.XmlAttributes() { XmlIgnore = true };
            if (isSituacija.Equals(false))
            {
                overrides.Add(typeof(Prt_Nivo), "VredObrNarBrezPop", attrs2);
                overrides.Add(typeof(Prt_Nivo), "VredObrNarBrezPopMes", attrs2);
                overrides.Add(typeof(Prt_Nivo), "VredIzvPotr", attrs2);
                overrides.Add(typeof(Prt_Nivo), "VredIzvPotrMes", attrs2);
                overrides.Add(typeof(Prt_Nivo), "Var", attrs2);
                overrides.Add(typeof(Prt_Nivo), "VredPonBrezPop", attrs2);
                overrides.Add(typeof(Prt_Nivo), "VredObrBrezPop", attrs2);
                overrides.Add(typeof(Prt_Nivo), "VredObrBrezPopMes", attrs2);
                overrides.Add(typeof(Prt_Nivo), "VredIzvBrezPop", attrs2);
                overrides.Add(typeof(Prt_Nivo), "VredIzvBrezPopMes", attrs2);
                overrides.Add(typeof(Prt_Nivo), "IDS_DdvDecTip", attrs2);
                overrides.Add(typeof(Prt_Nivo), "VredIzvNepMes", attrs2);
                overrides.Add(typeof(Prt_Nivo), "VredIzvNep", attrs2);
                overrides.Add(typeof(Prt_Nivo), "CenaObrBrezPop", attrs2);
                overrides.Add(typeof(Prt_Nivo), "CenaObr", attrs2);
                overrides.Add(typeof(Prt_Nivo), "VredObrMesBru", attrs2);
                overrides.Add(typeof(Prt_Nivo), "VredObrBru", attrs2);
                overrides.Add(typeof(Prt_Nivo), "VredObrMesDdv", attrs2);
                overrides.Add(typeof(Prt_Nivo), "VredObrDdv", attrs2);
                overrides.Add(typeof(Prt_Nivo), "VredObrMes", attrs2);
                overrides.Add(typeof(Prt_Nivo), "VredObr", attrs2);
                overrides.Add(typeof(Prt_Nivo), "KolObrMes", attrs2);
                overrides.Add(typeof(Prt_Nivo), "KolIzvMes", attrs2);
                overrides.Add(typeof(Prt_Nivo), "KolObr", attrs2);
                overrides.Add(typeof(Prt_Nivo), "KolIzv", attrs2);
            }
            // Added outside the if, so "ss" is excluded from the output in both modes.
            overrides.Add(typeof(Prt_Nivo), "ss", attrs2);

            // The overrides only take effect because they are passed to this constructor, and they
            // apply only to this serializer instance.
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(T), overrides);
            var settings = new System.Xml.XmlWriterSettings();
            settings.Indent = true;
            settings.NewLineHandling = System.Xml.NewLineHandling.Replace;
            settings.Encoding = System.Text.Encoding.UTF8;
            // CloseOutput lets disposing the XmlWriter also close the FileStream it wraps.
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = false;
            // FileMode.Create truncates an existing file, so a previous export is fully replaced.
            using (var stream = new System.IO.FileStream(filename, System.IO.FileMode.Create, System.IO.FileAccess.Write))
            using (System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(stream, settings))
            {
                // The file must be closed by both using blocks before it is read back on the next
                // lines.
                serializer.Serialize(xmlWriter, type);
            }
            // Special Case For ('&nbsp;')
            string txt = System.IO.File.ReadAllText(filename, Encoding.UTF8);
            // Example: the text "a" + U+00A0 + "b" is written back as "a&#160;b". The XML meaning
            // stays the same, but the space becomes visible as a reference.
            txt = txt.Replace("\u00A0", "&#160;");
            System.IO.File.WriteAllText(filename, txt, Encoding.UTF8);
        }
	  /// <summary>
	  /// Returns a list that always holds exactly one Prt_Pro. Members of the source objects that
	  /// are not listed here are not carried over.
	  /// </summary>
	  private static Prt_ProList ConvertPon2PrtPro(Prt_Pro_Pon pp)
        {
            Prt_ProList proList = new Prt_ProList();
            Prt_Pro prtPro = new Prt_Pro(); ;
            prtPro.IDPro = pp.IDPro;
            prtPro.IDS_Jez_SourceID = pp.IDS_Jez_SourceID;
            prtPro.Opmb = pp.Opmb;
            prtPro.Kljuc = pp.Kljuc;
            prtPro.Url = pp.Url;
            prtPro.Logo = pp.Logo;
            prtPro.LogoMin = pp.LogoMin;
            prtPro.Sli = pp.Sli;
            prtPro.SliMin = pp.SliMin;
            prtPro.IDS_Val_SourceID = pp.IDS_Val_SourceID;
            prtPro.Opis = pp.Opis;
            prtPro.KrOpis = pp.KrOpis;
            prtPro.NosilecProjekta = pp.NosilecProjekta;
            prtPro.Pro_demo = pp.Pro_demo;
            prtPro.PRT_ProAtr = pp.PRT_ProAtr;
            prtPro.PRT_Pro_TXT = pp.PRT_Pro_TXT;

            // With no Prt_Dok_Pon entries, the project is returned without any Prt_Dok.
            if (pp.Prt_Dok_Pon.Count == 0)
            {
                proList.Prt_Pro.Add(prtPro);
                return proList;
            }
			
			// Only element 0 of Prt_Dok_Pon is converted. Any later entries are ignored.
			Prt_Dok prtDok = new Prt_Dok();
            prtDok.IDDok = pp.Prt_Dok_Pon[0].IDDok;
            prtDok.IDDok_Na = pp.Prt_Dok_Pon[0].IDDok_Na;
            prtDok.Guid = pp.Prt_Dok_Pon[0].Guid;
            prtDok.PopProcLas = pp.Prt_Dok_Pon[0].PopProcLas;
            prtDok.DdvProcLas = pp.Prt_Dok_Pon[0].DdvProcLas;
            prtDok.IDS_Jez_SourceID = pp.Prt_Dok_Pon[0].IDS_Jez_SourceID;
            prtDok.IDS_Val_SourceID = pp.Prt_Dok_Pon[0].IDS_Val_SourceID;
            prtDok.Pon_Ozn = pp.Prt_Dok_Pon[0].Pon_Ozn;
            prtDok.Pon_Opmb_Pon = pp.Prt_Dok_Pon[0].Pon_Opmb_Pon;
            prtDok.StDecCena = pp.Prt_Dok_Pon[0].StDecCena;
            prtDok.StDecKol = pp.Prt_Dok_Pon[0].StDecKol;
            prtDok.StDecVred = pp.Prt_Dok_Pon[0].StDecVred;
            prtDok.PRT_Dok_TXT = pp.Prt_Dok_Pon[0].PRT_Dok_TXT;
            prtDok.PRT_DokAtr = pp.Prt_Dok_Pon[0].PRT_DokAtr;
            prtDok.PRT_NivoPov = pp.Prt_Dok_Pon[0].PRT_NivoPov;

            // Levels are copied in their existing order. Members not assigned below, such as the
            // values excluded in ObjectToXML, keep whatever a new Prt_Nivo starts with.
            foreach (Prt_Nivo_Pon nivo in pp.Prt_Dok_Pon[0].Prt_Nivo)
            {
                Prt_Nivo _nivo = new Prt_Nivo();
                _nivo.IDNivo = nivo.IDNivo;
                _nivo.IDNivoPrej = nivo.IDNivoPrej;
                _nivo.IDNivoPrejCase = nivo.IDNivoPrejCase;
                _nivo.IDNivo_Na = nivo.IDNivo_Na;
                _nivo.IDS_NivoVrs = nivo.IDS_NivoVrs;
                _nivo.IDS_NivoTip = nivo.IDS_NivoTip;
                _nivo.Kol = nivo.Kol;
                _nivo.IDS_MerEnot_SourceID = nivo.IDS_MerEnot_SourceID;
                _nivo.Zap = nivo.Zap;
                _nivo.Sif = nivo.Sif;
                _nivo.IDS_NivoPostTip = nivo.IDS_NivoPostTip;
                _nivo.SourceID = nivo.SourceID;
                _nivo.ZapDok = nivo.ZapDok;
                _nivo.Globina = nivo.Globina;
                _nivo.OrgKlj = nivo.OrgKlj;
                _nivo.OrgID = nivo.OrgID;
                _nivo.OznWSP = nivo.OznWSP;
                _nivo.Lock = nivo.Lock;
                _nivo.LockChld = nivo.LockChld;
                _nivo.SifraWebApi = nivo.SifraWebApi;
                _nivo.PopProcLas = nivo.PopProcLas;
                _nivo.DdvProcLas = nivo.DdvProcLas;
                _nivo.CenaPonBrezPopLas = nivo.CenaPonBrezPopLas;
                _nivo.Opom = nivo.Opom;
                _nivo.PRT_Nivo_TXT = nivo.PRT_Nivo_TXT;
                _nivo.PRT_NivoWSPVred = nivo.PRT_NivoWSPVred;
                prtDok.Prt_Nivo.Add(_nivo);

            }
            // The document is attached only after all its levels have been added, and the project
            // is then placed in the returned list.
            prtPro.Prt_Dok.Add(prtDok);
            proList.Prt_Pro.Add(prtPro);
            return proList;
        }
    }
}
