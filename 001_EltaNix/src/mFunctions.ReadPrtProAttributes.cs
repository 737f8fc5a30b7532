/*
 * Loads project data from the local SQLite database and attaches translations, attributes and edit
 * or lock decisions to it. ReadPrtPro builds a Prt_Pro with its texts, attributes and documents.
 * It passes each document and its own open connection to ReadPRT_Dok, and when exporting
 * situations it attaches child documents of type 60 together with copied area rows.
 * ReadPrtNivoChild returns either the top levels of a document or the children of one level, and
 * overlays translated texts and unit-of-measure names chosen by document language. The smaller
 * helpers read attribute strings and decide edit and lock status by matching level codes against
 * dotted prefixes.
 */
using DevExpress.Xpf.PropertyGrid;
using DevExpress.Xpf.RichEdit;
using DevExpress.Xpf.RichEdit.Forms;
using GemBox.Spreadsheet;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Windows;

namespace EltaNix
{
    using DevExpress.Mvvm;
    using DevExpress.Xpf.Printing;
    using NLog;
    using SQLite;
    using System.Xml.Serialization;

	public partial class mFunctions
	{
		/// <summary>
		/// A negative IdNivo returns the document's top levels: rows of type NivoTip.Nivo with no
		/// IDNivoPrej. Any other IdNivo returns the levels whose IDNivoPrej equals it. The returned
		/// objects are changed in place with translated texts, unit names and, for type 60
		/// documents, the area description.
		/// </summary>
		public static List<Prt_Nivo> ReadPrtNivoChild(int? IdDok, int? IdNivo, string Jezik)
		{          
			string PrtDok_IDS_Jez_SourceID = "";
			string jezDok = ((App)Application.Current).wpf.JezikDokumenta;

			var db = SQLConnection();
			List<Prt_Nivo> ls = new List<Prt_Nivo>();
			try
			{
                Prt_Dok dokP = db.Table<Prt_Dok>().Where(t => t._id == IdDok).FirstOrDefault();
                if(dokP != null)
                {
                    // The document's own language id is used, falling back to Jezik when the
                    // column is null; it stays empty when the document is not found.
                    PrtDok_IDS_Jez_SourceID = dokP.IDS_Jez_SourceID == null ? Jezik : dokP.IDS_Jez_SourceID;

                }

				if (IdNivo < 0)
				{
					ls = db.Table<Prt_Nivo>().Where(i => i._id_IDDok_parent == IdDok && i.IDS_NivoTip == (int)DataAccess.NivoTip.Nivo && i.IDNivoPrej == null).ToList();
				}
				else
				{
					ls = db.Table<Prt_Nivo>().Where(i => i.IDNivoPrej == IdNivo && i._id_IDDok_parent == IdDok).ToList();
				}

                // Preberem vse enote merit za jezike, ker jih bom tukaj dodelil.
                var lsMerEnotTXT = new List<PRT_S_MerEnot_TXT>();
				// Unit texts in Jezik are read only when JezikDokumenta is not "1", because in
				// that branch they are looked up first and the document-language list serves as
				// fallback.
				if (jezDok != "1")
				{
					lsMerEnotTXT = db.Table<PRT_S_MerEnot_TXT>().Where(i => i.IDS_Jez_SourceID == Jezik).ToList();
				}
				var lsMerEnotTXTGeslo = new List<PRT_S_MerEnot_TXT>();
				lsMerEnotTXTGeslo = db.Table<PRT_S_MerEnot_TXT>().Where(i => i.IDS_Jez_SourceID == PrtDok_IDS_Jez_SourceID).ToList();

				// These fragments repeat in SQL the same level filter used by the LINQ queries
				// above, so the texts read here match the levels in ls. IdDok and IdNivo are
				// passed as parameters and compared with "is", so a null matches as in the LINQ
				// queries; a negative IdNivo asks for IDNivoPrej null.
				object idNivoPrej = IdNivo < 0 ? null : IdNivo;
				string pogojTip = IdNivo < 0 ? "and n.IDS_NivoTip=1" : "";
				string sqlNivoTXT;
				object[] sqlArgs;
				if (jezDok == "1")
				{
					// Reads only document-language text rows. A blank or whitespace
					// IDS_Jez_SourceID on PRT_DOK is turned into null and then coalesced to Jezik.
					sqlNivoTXT = string.Format(@"select  t._id, t._id_IDNivo_Parent, t.Opis, t.KrOpis, t.OrgOpis, t.Opom, t.OrgOpom, t.DopoOpis
                                            from PRT_Nivo_TXT as t
                                            inner join PRT_Nivo n on t._id_IDNivo_Parent = n._id
                                            inner join PRT_DOK d on n._id_idDok_Parent = d._id
                                            where n._id_IDDok_parent is ? and t.IDS_Jez_SourceID=coalesce(case when length(trim(d.IDS_Jez_SourceID))=0 then null else d.IDS_Jez_SourceID end, ?) and n.IDNivoPrej is ? {0}", pogojTip);
					sqlArgs = new object[] { IdDok, Jezik, idNivoPrej };
				}
				else
				{
					// Starts from the levels and left-joins two text rows: tDok in the document
					// language (or Jezik when that is blank) and tApp in Jezik. When a tApp row
					// exists, all its columns win; otherwise the tDok columns are taken. A level
					// with neither row yields null _id_IDNivo_Parent, so that row matches no level
					// later.
					sqlNivoTXT = string.Format(@"select case when tApp._id is null then tDok._id else tApp._id end as _id, 
	                                               case when tApp._id is null then tDok._id_IDNivo_Parent else tApp._id_IDNivo_Parent end as _id_IDNivo_Parent,
	                                               case when tApp._id is null then tDok.Opis else tApp.Opis end as Opis,
	                                               case when tApp._id is null then tDok.KrOpis else tApp.KrOpis end as KrOpis,
	                                               case when tApp._id is null then tDok.OrgOpis else tApp.OrgOpis end as OrgOpis,
	                                               case when tApp._id is null then tDok.Opom else tApp.Opom end as Opom,
	                                               case when tApp._id is null then tDok.OrgOpom else tApp.OrgOpom end as OrgOpom,
                                                   case when tApp._id is null then tDok.DopoOpis else tApp.DopoOpis end as DopoOpis
                                            from PRT_Nivo n
                                            inner join PRT_DOK d on n._id_idDok_Parent = d._id
                                            -- Prevod v jeziku dokumenta
                                            left join PRT_Nivo_TXT tDok on tDok._id_IDNivo_Parent = n._id and tDok.IDS_Jez_SourceID = coalesce(case when length(trim(d.IDS_Jez_SourceID))=0 then null else d.IDS_Jez_SourceID end, ?)
                                            -- Dodam prevod aplikacije
                                            left join PRT_Nivo_TXT tApp on tApp._id_IDNivo_Parent = n._id and tApp.IDS_Jez_SourceID = ?
                                            where n._id_IDDok_parent is ? and n.IDNivoPrej is ? {0}", pogojTip);
					// The order must follow the placeholders: document-language fallback,
					// application language, document id, then parent level.
					sqlArgs = new object[] { Jezik, Jezik, IdDok, idNivoPrej };
				}

				// Preberem vse PRT_Nivo, ki jih bom tukaj prevedel v jezik dokumenta iz PRT_Nivo_TXT
				var lsPRT_Nivo_TXT = db.Query<PRT_Nivo_TXT>(sqlNivoTXT, sqlArgs).ToList();

				//=====================SITUACIJE PODROČJA=====================
				var lsSitPodr = new List<PRT_SitPodr>();
				// Only for document type 60, area rows are read for the parent document and the
				// period in Obdo; for other types the list stays empty.
				if (dokP.IDS_DokTip.Equals(60)) // Preverim, da je dokument situacija, da dodam šifrant vrst del v področju. Če ni situacija je šifrant prazen.
				{
					lsSitPodr = db.Table<PRT_SitPodr>().Where(r => r.IDDok_Pog == (int)dokP.IDDok_parent && r.ObdoInd == (int)dokP.Obdo).ToList();
				}
				//=====================SITUACIJE PODROČJA=====================

				foreach (Prt_Nivo nivo in ls)
				{
					// Only the first text row for a level is used if several are returned.
					var lnTXT = lsPRT_Nivo_TXT.Where(i => i._id_IDNivo_parent == nivo._id).FirstOrDefault();
					if (lnTXT != null)
					{
						// A null text column keeps the base value, while an empty string still
						// replaces it; e.g. Opis "Zidovi" with text Opis null stays "Zidovi", but
						// text Opis "" clears it.
						nivo.Opis = lnTXT.Opis == null ? nivo.Opis : lnTXT.Opis;
						nivo.KrOpis = lnTXT.KrOpis == null ? nivo.KrOpis : lnTXT.KrOpis;
						nivo.OrgOpis = lnTXT.OrgOpis == null ? nivo.OrgOpis : lnTXT.OrgOpis;
						nivo.OrgOpom = lnTXT.OrgOpom == null ? nivo.OrgOpom : lnTXT.OrgOpom;
						nivo.DopoOpis = lnTXT.DopoOpis == null ? nivo.DopoOpis : lnTXT.DopoOpis;
						nivo.Opom = lnTXT.Opom == null ? nivo.Opom : lnTXT.Opom;
						nivo.Prt_Nivo_TXT_id = lnTXT._id;
					}				

					// Dodam enoto v jeziku
					var lnMerEnotTXT = new PRT_S_MerEnot_TXT();
					// With JezikDokumenta "1", only the document-language units are searched.
					// Otherwise the Jezik unit is tried first and the document-language unit is
					// used when none is found.
					if (jezDok == "1")
					{
						// Dokument se ureja v geslo jeziku, zato mi ne dodeli prereda za m2.
						lnMerEnotTXT = lsMerEnotTXTGeslo.Where(i => i.IDS_MerEnot_SourceID == nivo.IDS_MerEnot_SourceID).FirstOrDefault();
					}
					else
					{
                        // Najprej poiščem če gre za jezikovno enoto.
                        lnMerEnotTXT = lsMerEnotTXT.Where(i => i.IDS_MerEnot_SourceID == nivo.IDS_MerEnot_SourceID).FirstOrDefault();
						// To pomeni, da ni jezikovna in dodavam geslo medo.
						if (lnMerEnotTXT == null)
						{
                            lnMerEnotTXT = lsMerEnotTXTGeslo.Where(i => i.IDS_MerEnot_SourceID == nivo.IDS_MerEnot_SourceID).FirstOrDefault();

                        }
					}
					
					// When no unit text matches, MerEnotaKrOpis and MerEnotaOpis keep the values
					// already on the level.
					if (lnMerEnotTXT != null)
					{
						nivo.MerEnotaKrOpis = lnMerEnotTXT.KrOpis;
						nivo.MerEnotaOpis = lnMerEnotTXT.Opis;
					}

					//=====================SITUACIJE PODROČJA=====================
					if (dokP.IDS_DokTip.Equals(60)) // Preverim, da je dokument situacija, da dodam šifrant vrst del v področju. Če ni situacija je šifrant prazen.
					{
						// The description is taken from the first area row whose IDS_VrsDel equals
						// the level's code. An empty code, or no area rows for the period, gives
						// an empty string.
						lsSitPodr = db.Table<PRT_SitPodr>().Where(r => r.IDDok_Pog == (int)dokP.IDDok_parent && r.ObdoInd == (int)dokP.Obdo).ToList();
						if (lsSitPodr.Count > 0)
						{
							if (!string.IsNullOrEmpty(nivo.IDS_VrsDel_SourceID))
							{
								nivo.IDS_VrsDel_SourceID_Opis = lsSitPodr.Where(g => g.IDS_VrsDel == nivo.IDS_VrsDel_SourceID).FirstOrDefault().IDS_VrsDelOpis.ToString();
							}
							else
							{
								nivo.IDS_VrsDel_SourceID_Opis = string.Empty;
							}
						}
                        else
                        {
							nivo.IDS_VrsDel_SourceID_Opis = string.Empty;
						}

					}
					//=====================SITUACIJE PODROČJA=====================

				}
			}
			catch (Exception ex)
			{
				// The exception is logged and rethrown; the finally block closes the connection on
				// both paths.
				nlog.Error(ex, "ReadPrtNivoChild_Error");
				throw;

			}finally
			{
				db.Close();
			}
			return ls;
		}

		/// <summary>
		/// Returns the PRT_DokDdv rows of one document; any exception is swallowed and yields an
		/// empty list.
		/// </summary>
		public static List<PRT_DokDdv> PreberiPrt_DokDdv(int? _IdDok)
		{
			var db = SQLConnection();
			List<PRT_DokDdv> lsDC = new List<PRT_DokDdv>();
			try
			{
				var ls = db.Table<PRT_DokDdv>().Where(i => i._id_IDDok_parent == _IdDok).ToList();
				if (ls != null)
				{
					lsDC = ls;
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				db.Close();
			}
			return lsDC;
		}

		/// <summary>
		/// Runs on the caller's connection and leaves it open. Each matching attribute's Tvred is
		/// split on ';' and every piece is trimmed, so "1.2; 3" gives "1.2" and "3", and an empty
		/// piece is kept as "".
		/// </summary>
		public static List<string> PreberiAtributDokumenta(int? _IdDok, string TipAtributa, SQLiteConnection db)
		{
			var lsAtr = new List<string>();

			var ls = db.Table<PRT_DokAtr>().Where(i => i._id_IDDok_parent == _IdDok && i.SifAtr == TipAtributa).ToList();
			if (ls != null)
			{
				foreach (PRT_DokAtr atr in ls)
				{
					var tVrednost = atr.Tvred;
					var vrstice = tVrednost.Split(';');

					foreach (var vrstica in vrstice)
					{
						lsAtr.Add(vrstica.Trim());
					}
				}
			}

			return lsAtr;
		}

		public static List<PRT_S_XML_SezAkcPrm> PreberiPRT_S_XML_SezAkcPrm(string Akcija)
		{
			var lsPrt_S_XML_SezAkcPrm = new List<PRT_S_XML_SezAkcPrm>();

			// The rows are filtered by the current culture's string form as language id.
			var jezDok = ((App)Application.Current).pCulture.ToString();
			var db = SQLConnection();
			try
			{
				lsPrt_S_XML_SezAkcPrm = db.Table<PRT_S_XML_SezAkcPrm>().Where(t => t.Akcija == Akcija && t.IDS_Jez_SourceID == jezDok).ToList();

			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				db.Close();
			}
			return lsPrt_S_XML_SezAkcPrm;
		}

		/// <summary>
		/// Returns true when the project has no such attribute or its value is empty. Otherwise it
		/// returns true only for "TRUE" in any letter case, so "false" or "yes" both give false.
		/// </summary>
		public static bool AliSeProjektLahkoUreja(int? _IdPro, string TipAtributa)
		{
			bool rValue = true;
			var db = SQLConnection();

			var ls = db.Table<PRT_ProAtr>().Where(i => i._id_IDPro_parent == _IdPro && i.SifAtr == TipAtributa).FirstOrDefault();
			db.Close();

			if (ls != null && !string.IsNullOrEmpty(ls.Tvred))
			{
				if (ls.Tvred.ToString().ToUpper() == "TRUE")
				{
					rValue = true;
				}
				else
				{
					rValue = false;
				}
			}

			return rValue;
		}

		// Funkcija primerja PRT_Nivo.SifAtr in vrne status ali ga uredimo in zaklenemo ali ne.
		public static bool PrimerjajPrtNivoSifAtribut(string NivoSif, List<string> ls)
		{
			bool status = true;
			// Adding a dot to both sides makes a match cover whole dotted segments: code "1.2"
			// matches item "1" because "1.2." starts with "1.", but code "12.3" does not. The
			// method returns false at the first matching item and true when nothing matches,
			// including for an empty list.
			NivoSif = NivoSif + ".";
			foreach (var item in ls)
			{
				var k = (item + ".");
				if (NivoSif.StartsWith(k))
				{
					status = false;
					break;
				}
			}

			return status;
		}

		public static bool VrniStatusAtributaNivojaEditLock(List<string> lEdit, List<string> lLock, string sif)
		{
			bool rValueNivo = false;
			// Editing is allowed when lEdit is empty or any entry contains "-1", or else when sif
			// lies under one of its prefixes. Blocking is off for an empty lLock, on when any
			// entry contains "-1", or else on when sif lies under a lock prefix. For example,
			// lEdit ["1"], lLock ["1.2"] and sif "1.2.3" give edit true and blocked true, so the
			// result is false.
			bool edit = (lEdit.Count() == 0 || lEdit.Any(s => s.Contains("-1")) ? true : !PrimerjajPrtNivoSifAtribut(sif, lEdit));
			bool blok = (lLock.Count() == 0 ? false : (lLock.Any(s => s.Contains("-1")) ? true : !PrimerjajPrtNivoSifAtribut(sif, lLock)));
			rValueNivo = (edit & !blok ? true : false);

			return rValueNivo;
		}

		public static bool VrniStatusAtributaNivojaLock(List<string> lLock, string sif)
		{
			// Uses the same lock rule as the blocking part of VrniStatusAtributaNivojaEditLock.
			bool rValueNivo = (lLock.Count() == 0 ? false : (lLock.Any(s => s.Contains("-1")) ? true : !PrimerjajPrtNivoSifAtribut(sif, lLock)));

			return rValueNivo;
		}

		/// <summary>
		/// Returns null when the project id is not found. Without _idDok, every document of the
		/// project except those of type 60 is loaded. With _idDok and IzvozSituacij, the parent
		/// document of the given one is loaded instead. Otherwise only the given document is
		/// loaded.
		/// </summary>
		public static Prt_Pro ReadPrtPro(int _idPro, int? _idDok, bool PreberiPRT_Nivo = true, bool IzvozSituacij = false, int? idDok_situacija = null, ISplashScreenService SplashScreenService = null)
		{
            var db = SQLConnection();
			Prt_Pro prt_Pro = null;

			try
			{
				prt_Pro = db.Table<Prt_Pro>().Where(c => c._id == _idPro).FirstOrDefault();
				if (prt_Pro != null)
				{
					prt_Pro.PRT_Pro_TXT.AddRange(db.Table<PRT_Pro_TXT>().Where(d => d._IDPro_parent == prt_Pro._id).ToList());
					prt_Pro.PRT_ProAtr.AddRange(db.Table<PRT_ProAtr>().Where(a => a._id_IDPro_parent == prt_Pro._id).ToList());

					List<Prt_Dok> prt_Dok_l = null;
					if (_idDok == null)
					{
						prt_Dok_l = db.Table<Prt_Dok>().Where(d => d._id_IDPro_parent == prt_Pro._id && d.IDS_DokTip != 60).ToList();
					}
					else
					{
						// Preberem pogodbe iz situacij
						if (IzvozSituacij.Equals(true))
						{
							Prt_Dok prt_Dok = db.Table<Prt_Dok>().Where(d => d._id_IDPro_parent == prt_Pro._id && d._id == _idDok).FirstOrDefault();
							if (prt_Dok != null)
                            {
								prt_Dok_l = db.Table<Prt_Dok>().Where(d => d._id_IDPro_parent == prt_Pro._id && d._id == prt_Dok.IDDok_parent).ToList();
							}							
                        }
						else
						{
							prt_Dok_l = db.Table<Prt_Dok>().Where(d => d._id_IDPro_parent == prt_Pro._id && d._id == _idDok).ToList();
						}
						
					}

					foreach (Prt_Dok Prt_Dok in prt_Dok_l)
					{
						if (! (SplashScreenService == null))
						{
							if (IzvozSituacij == true)
							{
								SplashScreenService.SetSplashScreenState(EltaNix.Properties.Resources.SplashScreenExportingSituacijaPogodba);
							}
						}

						// ReadPRT_Dok works on this method's open connection, which is closed only
						// in the finally block below.
						Prt_Dok prt_Dok = ReadPRT_Dok(Prt_Dok, db, PreberiPRT_Nivo, IzvozSituacij);
						if (IzvozSituacij == true)
						{
							List<Prt_Dok> prt_DokSit_l = null;
							if(idDok_situacija == null)
                            {
								// Situations are the type 60 children of the loaded document. When
								// idDok_situacija is given, only the child with that id is taken.
								prt_DokSit_l = db.Table<Prt_Dok>().Where(d1 => d1._id_IDPro_parent == prt_Pro._id && d1.IDDok_parent == prt_Dok._id && d1.IDS_DokTip == 60).ToList();
							}
							else
                            {
								prt_DokSit_l = db.Table<Prt_Dok>().Where(d1 => d1._id_IDPro_parent == prt_Pro._id && d1.IDDok_parent == prt_Dok._id && d1._id == idDok_situacija).ToList();
							}							

							foreach (Prt_Dok dokSit in prt_DokSit_l)
							{
                                if (SplashScreenService != null)
                                {
                                    SplashScreenService.SetSplashScreenState(String.Format(EltaNix.Properties.Resources.SplashScreenExportingSituacije, dokSit.Obdo));                                   
                                }                                

                                // Situations are always read with levels and in export mode,
                                // whatever PreberiPRT_Nivo says.
                                Prt_Dok prt_DokSit = ReadPRT_Dok(dokSit, db, true, true);

								//=========DODANO ZARADI URE VIRA DA JIH PREŠTEJE PRI SITUACIJI========
								bool preracunInUre = Situacije.PreracunInUrejanjePodrazitevSituacije(dokSit._id);
								// Only when this returns true are the area rows for the contract
								// and the situation's period copied onto the situation. Each copy
								// is a new object with IDDok_Pog set to the contract id.
								if (preracunInUre == true)
                                {
									List<PRT_SitPodr> lsPrtSitPodr = db.Table<PRT_SitPodr>().Where(r => r.IDDok_Pog == Prt_Dok._id && r.ObdoInd == dokSit.Obdo).ToList();
									if (lsPrtSitPodr != null && lsPrtSitPodr.Count > 0)
                                    {
										foreach (PRT_SitPodr Prt_SitPodr in lsPrtSitPodr)
                                        {
											PRT_SitPodr SitPodr = new PRT_SitPodr
                                            {
                                                IDDok_Pog = Prt_Dok._id,
                                                ObdoInd = Prt_SitPodr.ObdoInd,
                                                IDS_VrsDel = Prt_SitPodr.IDS_VrsDel,
                                                IDS_VrsDelOpis = Prt_SitPodr.IDS_VrsDelOpis,
                                                IndexObr = Prt_SitPodr.IndexObr,
                                            };
											prt_DokSit.Prt_SitPodr.Add(SitPodr);
										}
										
                                    }
								}
                                //========DODANO ZARADI URE VIRA DA JIH PREŠTEJE PRI SITUACIJI========

                                prt_Dok.Prt_Dok_Sit.Add(prt_DokSit);								
							}
						}

						// The document is added to the project after all of its situations have
						// been attached.
						prt_Pro.Prt_Dok.Add(prt_Dok);
					}
				}
			}
			catch (Exception ex)
			{
				nlog.Error(ex, "ReadPrtPro_Error_BranjeProjekta");
				throw;
			}
			finally
			{
				db.Close();
			}
			return prt_Pro;
		}
	}
}
