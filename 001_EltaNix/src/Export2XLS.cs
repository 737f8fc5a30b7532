/*
 * Builds the data behind a spreadsheet export of a price document. PripraviPodatkeZaXLS reads the
 * document's header row and its PRT_Nivo positions from SQLite into one DataTable sorted by
 * ZapDok, and PripraviPodatkeZaProjekt reads project and document header fields into a list. Both
 * choose text by language the same way. When the document language setting is "1", only texts in
 * the document's language are joined; otherwise texts in the application language are joined as
 * well and win wherever such a row exists. The document id and the price column name are formatted
 * into the SQL text, while the application language and the note label are bound as parameters.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Windows;
using EltaNix.Properties;

namespace EltaNix
{
    using static ExportPon2XLS;

    /// <summary>
    /// Static holder for the two export preparation methods. Besides the logger it keeps no state,
    /// and each method opens its own connections, so the calls do not depend on each other's order.
    /// </summary>
    public static class Export2XLS
    {
        /// <summary>
        /// Class logger; in this class it is written to only from the catch block of
        /// PripraviPodatkeZaXLS, with the method name as the message.
        /// </summary>
        private static readonly NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns the document's rows ready for export: header rows built from PRT_Dok come first,
        /// then one row per PRT_Nivo position, and the whole table is sorted by ZapDok. Dokument
        /// decides which stored price column is copied into the CenaPonBrezPop output column. On
        /// any exception the splash screen is hidden, the message is shown through
        /// MessageBoxService and the exception is rethrown, so callers still see the failure. Both
        /// connections are released in the finally block on every path.
        /// </summary>
        public static DataTable PripraviPodatkeZaXLS(int _idPro, int? _idDok, string Datoteka, IMessageBoxService MessageBoxService, ISplashScreenService SplashScreenService, string Dokument, string WBSji = null)
        {
            // 1. Pridobi prevod glede na nastavljen jezik dokumenta
            // 1.1 Jezik dokumenta (prirejen katero besedilo iz prej nastavljenega za jezik dokumenta)
            string JezikDok = ((App)Application.Current).wpf.JezikDokumenta;
            // 1.2. Določanje InfoTXT polja na vlogi
            // -> 1:OPIS; 2:CENASIFRANTA; 3:CENAPON; 4:CENAPONBREZPOP; 5:CENAPONBREZPOPLAS;
            // 6:CENAOBRBREZPOP; 7:CENAIZV; 8:CENAOBR; 9:CENASPROD; 10:CENAOBRBREZPOPLAS
            // pri ponudbi je CENAIZV=CENAPON
            // pri situaciji je CENAPON=CENAOBR
            string InfoTXTCene = "CenaPonBrezPop"; // (default = Ponudba)
            // Only the exact, case-sensitive values "Popis", "Ponudba" and "Situacija" change the
            // price column; any other value, including null, keeps the default "CenaPonBrezPop".
            // The chosen name is inserted as N.{1} in the position query, so it must be a real
            // PRT_Nivo column or the query fails. For example, Dokument "Situacija" reads
            // N.CenaObrBrezPop but still exposes it under the alias CenaPonBrezPop.
            if (Dokument == "Popis")
            {
                InfoTXTCene = "CenaPPD";
            }
            // Sets the same value as the default, so "Ponudba" and an unrecognised Dokument give
            // the same column.
            if (Dokument == "Ponudba")
            {
                InfoTXTCene = "CenaPonBrezPop";
            }
            if (Dokument == "Situacija")
            {
                InfoTXTCene = "CenaObrBrezPop";
            }

            // Two connections are used. This one, from mFunctions.SQLConnection, serves the typed
            // Table<T> lookups. The raw SQL queries below run on a second connection from
            // SQLConnectionSystem, which is created and opened later. SQLConnSystem starts as null
            // so the finally block can tell whether it was ever created.
            SQLite.SQLiteConnection SQLConn = mFunctions.SQLConnection();
            SQLiteConnection SQLConnSystem = null;
            try
            {
                // Reads the document row through the typed table API. FirstOrDefault gives null
                // when no PRT_Dok has this _id, and in that case IDS_Jez becomes an empty string
                // for the translation lookup.
                var Prt_Dok = SQLConn.Table<Prt_Dok>().Where(s1 => s1._id == _idDok).FirstOrDefault();
                string IDS_Jez = Prt_Dok != null ? Prt_Dok.IDS_Jez_SourceID.ToString() : ""; // IDS Jezika dokumenta
                // The application culture is used twice: to load the application translations and
                // as the @jezik parameter, which selects the app-language text rows in each of the
                // three queries this method runs.
                var appLang = ((App)System.Windows.Application.Current).pCulture; // Jezik aplikacije
                int? fazaDokumenta = Prt_Dok.IDS_Faza;

                // 1.1 Prevedi glede na jeziki ne glede na nastavitev InfoJeziki (ker se bo XLS grdil)
                var translationsDokument = Prevodi.Translations.PopulateTranslations(IDS_Jez);
                // Both translation lists are loaded whatever JezikDok is, but this method takes
                // only the note label under the "Opmb" key from them.
                var translationsApplication = Prevodi.Translations.PopulateTranslations(appLang);
                // 2. Sestavi komando za zajem
                string ukaz = "";
                // opomba holds the translated label that the position query writes in front of
                // each note inside the Opis column. It is bound as @opomba, and an empty string is
                // used when the lookup gave null.
                object opomba;
                // JezikDok "1" means text comes only from rows in the document's own language. Any
                // other value adds the application-language joins, with fallback to the document
                // language.
                if (JezikDok == "1")
                {
                    // In document-language mode the label comes from the document-language
                    // translations alone.
                    opomba = translationsDokument.Find(x => x.Key == "Opmb").Translation;
                    // Position query, giving one row per PRT_Nivo of the document. Opis is built
                    // in SQL from the text's Opis. When OrgOpom is not null it appends CR LF, and
                    // when OrgOpom is also non-empty it adds a space, the label, a colon and the
                    // note. With label "Note": Opis "Wall" and OrgOpom "Concrete" give "Wall\r\n
                    // Note: Concrete"; OrgOpom '' gives "Wall\r\n"; OrgOpom null gives "Wall". A
                    // missing IDNivoPrej is returned as -1, and ZnesekNet, ZnesekBrut, VrstniRed
                    // and OrgOpis are returned as fixed '' or null.
                    ukaz = string.Format(@"select n.Sif,
	                                               N_TXT.KrOpis,
	                                               (case when N_TXTOrg.Opis is null then '' else N_TXTOrg.Opis end 
	                                               || case when N_TXTOrg.OrgOpom is null then '' else char(13) || char(10) || 
												   case when length(N_TXTOrg.OrgOpom)> 0 then
												   ' ' || @opomba || ': ' || N_TXTOrg.OrgOpom  else '' end end
	                                               ) as Opis,
												  --  (case when N_TXTOrg.Opis is null then '' else N_TXTOrg.Opis end 
	                                              -- || case when N_TXTOrg.OrgOpom is null then '' else char(13) || char(10) || ' ' || @opomba || ': ' || N_TXTOrg.OrgOpom  end
	                                              -- ) as Opis,
	                                               ME.KrOpis as ME,
	                                               N.Kol as Kol,
	                                               N.DDvProc as DDV,
	                                               N.DDvProcLAs as DDVLast,
	                                               N.{1} as CenaPonBrezPop,
	                                               N.IDNivo as IDNivo,
	                                               case when N.IDNivoPrej is null then -1 else N.IDNivoPrej end as IDNivoPrej,
	                                               N.IDS_NivoTip as IDS_NivoTip,
	                                               N.Globina as Globina,
	                                               '' as ZnesekNet,
	                                               '' as ZnesekBrut,
	                                               N_TXT.Opom as Opom,
	                                               null as VrstniRed,
	                                               '' AS OrgOpis,
	                                            N.IDS_NivoPostTip as IDS_NivoPostTip,
	                                            1 as IDS_Jez_2,
                                                N.ZapDok as ZapDok,
                                                N.KolIzvMes,
                                                N.KolObrMes,
                                                N.KolIzv,
                                                N.KolObr,
                                                N.VredIzvBrezPopMes,
                                                N.VredObrBrezPopMes,
                                                N.VredIzvBrezPop,
                                                N.VredObrBrezPop
                                        from PRT_Nivo N
                                        inner join PRT_Dok D on n._id_iddok_parent = d._id
                                        left join PRT_Nivo_TXT N_TXT on N_TXT._id_IDNivo_parent = N._id and N_TXT.IDS_Jez_SourceID = D.IDS_Jez_SourceID
                                        left join PRT_Nivo_TXT N_TXTOrg on N_TXTOrg._id_IDNivo_parent = N._id and N_TXTOrg.IDS_Jez_SourceID = D.IDS_Jez_SourceID
                                        LEFT JOIN PRT_S_MerEnot_TXT ME on N.IDS_MerEnot_SourceID = ME.IDS_MerEnot_SourceID and ME.IDS_Jez_SourceID = D.IDS_Jez_SourceID
                                        where D._id = {0};", _idDok.ToString(),
                                                InfoTXTCene);
                }
                else
                {
                    // The application-language label is preferred; only when its text is empty
                    // does the document-language label take its place.
                    opomba = string.IsNullOrEmpty(translationsApplication.Find(x => x.Key == "Opmb").Translation.ToString()) ?
                                                                translationsDokument.Find(x => x.Key == "Opmb").Translation :
                                                                translationsApplication.Find(x => x.Key == "Opmb").Translation;
                    // Same output columns as the single-language query, but each text column has a
                    // k-prefixed twin joined on @jezik. The CASE on the twin's _id picks the
                    // app-language row whenever one exists, even when its text fields are empty,
                    // and otherwise falls back to the document-language row. A position with texts
                    // in both languages therefore shows the app-language KrOpis and unit, while
                    // one with only document-language text shows that text.
                    ukaz = string.Format(@"select n.Sif,
	                                               case when kN_TXT._id is null then N_TXT.KrOpis else kN_TXT.KrOpis end as KrOpis,
												   -- Sestavljen opis
												   case when kN_TXTOrg._id is null then (
												   (case when N_TXTOrg.Opis is null then '' else N_TXTOrg.Opis end 
	                                               || case when N_TXTOrg.OrgOpom is null then '' else char(13) || char(10) || 
												   case when length(N_TXTOrg.OrgOpom) > 0 then' ' || @opomba || ': ' || N_TXTOrg.OrgOpom else '' end  end
	                                               ) ) else (
												  (case when kN_TXTOrg.Opis is null then '' else kN_TXTOrg.Opis end 
	                                               || case when kN_TXTOrg.OrgOpom is null then '' else char(13) || char(10) || 
												   case when length(kN_TXTOrg.OrgOpom)>0 then ' ' || @opomba || ': ' || kN_TXTOrg.OrgOpom else '' end  end
	                                               )) end as Opis,
	                                               --(case when N_TXTOrg.Opis is null then '' else N_TXTOrg.Opis end 
	                                               --|| case when N_TXTOrg.OrgOpom is null then '' else char(13) || char(10) || 'Opomba: ' || N_TXTOrg.OrgOpom  end
	                                               --) as Opis,
	                                               case when kME._id is null then ME.KrOpis else kME.KrOpis end as ME,
	                                               N.Kol as Kol,
	                                               N.DDvProc as DDV,
	                                               N.DDvProcLAs as DDVLast,
	                                               N.{1} as CenaPonBrezPop,
	                                               N.IDNivo as IDNivo,
	                                               case when N.IDNivoPrej is null then -1 else N.IDNivoPrej end as IDNivoPrej,
	                                               N.IDS_NivoTip as IDS_NivoTip,
	                                               N.Globina as Globina,
	                                               '' as ZnesekNet,
	                                               '' as ZnesekBrut,
	                                               case when kN_TXT._id is null then N_TXT.Opom else kN_TXT.Opom end as Opom,
	                                               null as VrstniRed,
	                                               '' AS OrgOpis,
	                                            N.IDS_NivoPostTip as IDS_NivoPostTip,
	                                            1 as IDS_Jez_2,
                                                N.ZapDok as ZapDok,
                                                N.KolIzvMes,
                                                N.KolObrMes,
                                                N.KolIzv,
                                                N.KolObr,
                                                N.VredIzvBrezPopMes,
                                                N.VredObrBrezPopMes,
                                                N.VredIzvBrezPop,
                                                N.VredObrBrezPop
                                        from PRT_Nivo N
                                        inner join PRT_Dok D on n._id_iddok_parent = d._id
											-- Prevod dokument
                                        left join PRT_Nivo_TXT N_TXT on N_TXT._id_IDNivo_parent = N._id and N_TXT.IDS_Jez_SourceID = D.IDS_Jez_SourceID
                                        left join PRT_Nivo_TXT N_TXTOrg on N_TXTOrg._id_IDNivo_parent = N._id and N_TXTOrg.IDS_Jez_SourceID = D.IDS_Jez_SourceID
                                        LEFT JOIN PRT_S_MerEnot_TXT ME on N.IDS_MerEnot_SourceID = ME.IDS_MerEnot_SourceID and ME.IDS_Jez_SourceID = D.IDS_Jez_SourceID
											-- Prevod kombinacija
                                        left join PRT_Nivo_TXT kN_TXT on kN_TXT._id_IDNivo_parent = N._id and kN_TXT.IDS_Jez_SourceID = @jezik
                                        left join PRT_Nivo_TXT kN_TXTOrg on kN_TXTOrg._id_IDNivo_parent = N._id and kN_TXTOrg.IDS_Jez_SourceID = @jezik
                                        LEFT JOIN PRT_S_MerEnot_TXT kME on N.IDS_MerEnot_SourceID = kME.IDS_MerEnot_SourceID and kME.IDS_Jez_SourceID = @jezik
                                        where D._id = {0}",
                                                _idDok.ToString(),
                                                InfoTXTCene);
                }
                // Positions are first collected into typed Podatki objects. They are copied into
                // the DataTable only after the header rows have been added.
                List<Podatki> list = new List<Podatki>();
                // The raw SQL runs on the system connection. It stays open for the three reader
                // queries below and is disposed in the finally block.
                SQLConnSystem = mFunctions.SQLConnectionSystem();
                SQLConnSystem.Open();
                var cmd = new SQLiteCommand(ukaz, SQLConnSystem);
                // Both parameters are added for either query variant, although the
                // document-language variant does not refer to @jezik.
                cmd.Parameters.AddWithValue("@jezik", appLang);
                cmd.Parameters.AddWithValue("@opomba", opomba ?? "");
                // Each column is read through ToString, so a database NULL becomes an empty
                // string; the ternaries below turn that into null and parse any other text back
                // into a number.
                SQLiteDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    Podatki podatki = new Podatki();
                    podatki.Sif = dr["Sif"].ToString();
                    podatki.KrOpis = dr["KrOpis"].ToString();
                    podatki.Opis = dr["Opis"].ToString();
                    podatki.ME = dr["ME"].ToString();
                    // Decimal columns: empty text gives null, otherwise decimal.Parse reads the
                    // text under the current culture, the same culture ToString used to produce
                    // it.
                    podatki.Kol = !string.IsNullOrEmpty(dr["Kol"].ToString()) ? decimal.Parse(dr["Kol"].ToString()) : (decimal?)null;
                    podatki.DDV = !string.IsNullOrEmpty(dr["DDV"].ToString()) ? decimal.Parse(dr["DDV"].ToString()) : (decimal?)null;
                    podatki.DDVLast = !string.IsNullOrEmpty(dr["DDVLast"].ToString()) ? decimal.Parse(dr["DDVLast"].ToString()) : (decimal?)null;
                    podatki.CenaPonBrezPop = !string.IsNullOrEmpty(dr["CenaPonBrezPop"].ToString()) ? decimal.Parse(dr["CenaPonBrezPop"].ToString()) : (decimal?)null;
                    // Integer columns are parsed as long and then narrowed to int. Outside a
                    // checked context, a value beyond the int range is truncated rather than
                    // rejected.
                    podatki.IDNivo = !string.IsNullOrEmpty(dr["IDNivo"].ToString()) ? (int?)(int)(long.Parse(dr["IDNivo"].ToString())) : (int?)null;
                    podatki.IDNivoPrej = !string.IsNullOrEmpty(dr["IDNivoPrej"].ToString()) ? (int?)(int)(long.Parse(dr["IDNivoPrej"].ToString())) : (int?)null;
                    podatki.IDS_NivoTip = !string.IsNullOrEmpty(dr["IDS_NivoTip"].ToString()) ? (int?)(int)(long.Parse(dr["IDS_NivoTip"].ToString())) : (int?)null;
                    // Globina, the two amount columns and the four Vred columns stay strings, so a
                    // NULL arrives here as "".
                    podatki.Globina = dr["Globina"].ToString();
                    podatki.ZnesekNet = dr["ZnesekNet"].ToString();
                    podatki.ZnesekBrut = dr["ZnesekBrut"].ToString();
                    podatki.Opom = dr["Opom"].ToString();
                    podatki.VrstniRed = !string.IsNullOrEmpty(dr["VrstniRed"].ToString()) ? (int?)(int)(long.Parse(dr["VrstniRed"].ToString())) : (int?)null;
                    podatki.OrgOpis = dr["OrgOpis"].ToString();
                    podatki.IDS_NivoPostTip = !string.IsNullOrEmpty(dr["IDS_NivoPostTip"].ToString()) ? (int?)(int)(long.Parse(dr["IDS_NivoPostTip"].ToString())) : (int?)null;
                    podatki.IDS_Jez_2 = !string.IsNullOrEmpty(dr["IDS_Jez_2"].ToString()) ? (int?)(int)(long.Parse(dr["IDS_Jez_2"].ToString())) : (int?)null;
                    podatki.ZapDok = !string.IsNullOrEmpty(dr["ZapDok"].ToString()) ? (int?)(int)(long.Parse(dr["ZapDok"].ToString())) : (int?)null;
                    podatki.KolIzvMes = !string.IsNullOrEmpty(dr["KolIzvMes"].ToString()) ? decimal.Parse(dr["KolIzvMes"].ToString()) : (decimal?)null;
                    podatki.KolObrMes = !string.IsNullOrEmpty(dr["KolObrMes"].ToString()) ? decimal.Parse(dr["KolObrMes"].ToString()) : (decimal?)null;
                    podatki.KolIzv = !string.IsNullOrEmpty(dr["KolIzv"].ToString()) ? decimal.Parse(dr["KolIzv"].ToString()) : (decimal?)null;
                    podatki.KolObr = !string.IsNullOrEmpty(dr["KolObr"].ToString()) ? decimal.Parse(dr["KolObr"].ToString()) : (decimal?)null;
                    podatki.VredIzvBrezPopMes = dr["VredIzvBrezPopMes"].ToString();
                    podatki.VredObrBrezPopMes = dr["VredObrBrezPopMes"].ToString();
                    podatki.VredIzvBrezPop = dr["VredIzvBrezPop"].ToString();
                    podatki.VredObrBrezPop = dr["VredObrBrezPop"].ToString();
                    list.Add(podatki);
                }
                // The reader is closed before the next command is executed on the same connection.
                dr.Close();

                // Header query: reads the document itself from PRT_Dok as a pseudo-position, so
                // the whole-document quantities, VAT rates and values have the same shape as
                // positions. IDNivo, IDS_NivoTip, Globina and VrstniRed are the constant -1, and
                // the code is ''. The second variant prefers the app-language document text over
                // the document-language one, using the same CASE rule.
                if (JezikDok == "1")
                {
                    // Ukaz za prevod dokumenta glede na nastavitev jezika dokumenta (navadno Opmb)- primer
                    ukaz = string.Format(@"select '' as Sifra,
                                            D_TXT.KrOpis as KrOpis,
	                                        D_TXT.Opis as Opis,
	                                        null as ME,
		                                    D.Kol as Kol,
		                                    D.DdvProc as DDV,
		                                    D.DdvProcLas as DDVLast,
		                                    null as PonCenaBrezPopLas,
		                                    -1 as IDNivo,
		                                    null as IDNivoPrej,
		                                    -1 as IDS_NivoTip,
		                                    -1 as Globina,
		                                    '' as ZnesekNet,
		                                    '' as ZnesekBrut,
		                                    D.Pon_Opmb_Pon AS Opom,
		                                    -1 as VrstniRed,
		                                    '' as OrgOpis,
		                                    null as IDS_NivoPostTip,
		                                    1 as IDS_Jez_2,
                                            D.KolIzvMes,
                                            D.KolObrMes,
                                            D.KolIzv,
                                            D.KolObr,
                                            D.VredIzvBrezPopMes,
                                            D.VredObrBrezPopMes,
                                            D.VredIzvBrezPop,
                                            D.VredObrBrezPop
                                    from Prt_Dok D
                                    left join PRT_Dok_TXT D_TXT on D_TXT._id_IDDok_Parent = d._id  and D_TXT.IDS_Jez_SourceID = D.IDS_Jez_SourceID
                                    where D._id = {0}", _idDok.ToString());
                }
                else
                {
                    // Ukaz za prevod dokumenta glede na podatke jezika dokumenta in jezika aplikacije ponudb, deponij - naprimer
                    ukaz = string.Format(@"select '' as Sifra,
                                            case when kD_TXT._id is null then D_TXT.KrOpis else kD_TXT.KrOpis end as KrOpis,
	                                        case when kD_TXT._id is null then D_TXT.Opis else kD_TXT.Opis end as Opis,
	                                        null as ME,
		                                    D.Kol as Kol,
		                                    D.DdvProc as DDV,
		                                    D.DdvProcLas as DDVLast,
		                                    null as PonCenaBrezPopLas,
		                                    -1 as IDNivo,
		                                    null as IDNivoPrej,
		                                    -1 as IDS_NivoTip,
		                                    -1 as Globina,
		                                    '' as ZnesekNet,
		                                    '' as ZnesekBrut,
		                                    D.Pon_Opmb_Pon AS Opom,
		                                    -1 as VrstniRed,
		                                    '' as OrgOpis,
		                                    null as IDS_NivoPostTip,
		                                    1 as IDS_Jez_2,
                                            D.KolIzvMes,
                                            D.KolObrMes,
                                            D.KolIzv,
                                            D.KolObr,
                                            D.VredIzvBrezPopMes,
                                            D.VredObrBrezPopMes,
                                            D.VredIzvBrezPop,
                                            D.VredObrBrezPop
                                    from Prt_Dok D
								-- Tekst dokumenta
                                    left join PRT_Dok_TXT D_TXT on D_TXT._id_IDDok_Parent = d._id  and D_TXT.IDS_Jez_SourceID = D.IDS_Jez_SourceID
								-- Tekst aplikacije
								left join PRT_Dok_TXT kD_TXT on kD_TXT._id_IDDok_Parent = d._id  and kD_TXT.IDS_Jez_SourceID = @jezik
                                    where D._id = {0}", _idDok.ToString());
                }
                // Because of the left join on text rows, this list holds one row per matching
                // document text row, one row with empty texts when none matches, and no row when
                // the document does not exist.
                List<Podatki> listPonujbe = new List<Podatki>();
                // The command is rebuilt because the SQL text changed. Only @jezik is bound, since
                // the header query has no note label.
                cmd = new SQLiteCommand(ukaz, SQLConnSystem);
                cmd.Parameters.AddWithValue("@jezik", appLang);
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    Podatki podatki = new Podatki();
                    // Aliases differ from the position query: Sifra maps to Sif, and
                    // PonCenaBrezPopLas, which is always null here, leaves CenaPonBrezPop null.
                    podatki.Sif = dr["Sifra"].ToString();
                    podatki.KrOpis = dr["KrOpis"].ToString();
                    podatki.Opis = dr["Opis"].ToString();
                    podatki.ME = dr["ME"].ToString();
                    podatki.Kol = !string.IsNullOrEmpty(dr["Kol"].ToString()) ? decimal.Parse(dr["Kol"].ToString()) : (decimal?)null;
                    podatki.DDV = !string.IsNullOrEmpty(dr["DDV"].ToString()) ? decimal.Parse(dr["DDV"].ToString()) : (decimal?)null;
                    podatki.DDVLast = !string.IsNullOrEmpty(dr["DDVLast"].ToString()) ? decimal.Parse(dr["DDVLast"].ToString()) : (decimal?)null;
                    podatki.CenaPonBrezPop = !string.IsNullOrEmpty(dr["PonCenaBrezPopLas"].ToString()) ? decimal.Parse(dr["PonCenaBrezPopLas"].ToString()) : (decimal?)null;
                    podatki.IDNivo = !string.IsNullOrEmpty(dr["IDNivo"].ToString()) ? (int?)(int)(long.Parse(dr["IDNivo"].ToString())) : (int?)null;
                    podatki.IDNivoPrej = !string.IsNullOrEmpty(dr["IDNivoPrej"].ToString()) ? (int?)(int)(long.Parse(dr["IDNivoPrej"].ToString())) : (int?)null;
                    podatki.IDS_NivoTip = !string.IsNullOrEmpty(dr["IDS_NivoTip"].ToString()) ? (int?)(int)(long.Parse(dr["IDS_NivoTip"].ToString())) : (int?)null;
                    podatki.Globina = dr["Globina"].ToString();
                    podatki.ZnesekNet = dr["ZnesekNet"].ToString();
                    podatki.ZnesekBrut = dr["ZnesekBrut"].ToString();
                    podatki.Opom = dr["Opom"].ToString();
                    podatki.VrstniRed = !string.IsNullOrEmpty(dr["VrstniRed"].ToString()) ? (int?)(int)(long.Parse(dr["VrstniRed"].ToString())) : (int?)null;
                    podatki.OrgOpis = dr["OrgOpis"].ToString();
                    podatki.IDS_NivoPostTip = !string.IsNullOrEmpty(dr["IDS_NivoPostTip"].ToString()) ? (int?)(int)(long.Parse(dr["IDS_NivoPostTip"].ToString())) : (int?)null;
                    podatki.IDS_Jez_2 = !string.IsNullOrEmpty(dr["IDS_Jez_2"].ToString()) ? (int?)(int)(long.Parse(dr["IDS_Jez_2"].ToString())) : (int?)null;
                    // ZapDok is not selected by the header query and is set to -1. This places the
                    // header row ahead of every position whose ZapDok is greater than -1 when the
                    // table is sorted below.
                    podatki.ZapDok = -1;
                    podatki.KolIzvMes = !string.IsNullOrEmpty(dr["KolIzvMes"].ToString()) ? decimal.Parse(dr["KolIzvMes"].ToString()) : (decimal?)null;
                    podatki.KolObrMes = !string.IsNullOrEmpty(dr["KolObrMes"].ToString()) ? decimal.Parse(dr["KolObrMes"].ToString()) : (decimal?)null;
                    podatki.KolIzv = !string.IsNullOrEmpty(dr["KolIzv"].ToString()) ? decimal.Parse(dr["KolIzv"].ToString()) : (decimal?)null;
                    podatki.KolObr = !string.IsNullOrEmpty(dr["KolObr"].ToString()) ? decimal.Parse(dr["KolObr"].ToString()) : (decimal?)null;
                    podatki.VredIzvBrezPopMes = dr["VredIzvBrezPopMes"].ToString();
                    podatki.VredObrBrezPopMes = dr["VredObrBrezPopMes"].ToString();
                    podatki.VredIzvBrezPop = dr["VredIzvBrezPop"].ToString();
                    podatki.VredObrBrezPop = dr["VredObrBrezPop"].ToString();
                    listPonujbe.Add(podatki);
                }
                dr.Close();
                // Prvo dodaj vrstico z podatki iz celotne ponudbe (neposredno PRT_Dok)
                DataTable table = dtPodatki();
                // Header rows go into the table before any position row.
                foreach (Podatki podatki in listPonujbe)
                {
                    DataRow row = table.NewRow();
                    row["Sif"] = podatki.Sif;
                    row["KrOpis"] = podatki.KrOpis;
                    row["Opis"] = podatki.Opis;
                    row["ME"] = podatki.ME;
                    // For nullable fields, a null keeps the value NewRow already placed in the
                    // column instead of writing a null object. String fields are copied directly,
                    // so missing values are stored as "".
                    row["Kol"] = podatki.Kol != null ? podatki.Kol : row["Kol"];
                    row["DDV"] = podatki.DDV != null ? podatki.DDV : row["DDV"];
                    row["DDVLast"] = podatki.DDVLast != null ? podatki.DDVLast : row["DDVLast"];
                    row["CenaPonBrezPop"] = podatki.CenaPonBrezPop != null ? podatki.CenaPonBrezPop : row["CenaPonBrezPop"];
                    row["IDNivo"] = podatki.IDNivo != null ? podatki.IDNivo : row["IDNivo"];
                    row["IDNivoPrej"] = podatki.IDNivoPrej != null ? podatki.IDNivoPrej : row["IDNivoPrej"];
                    row["IDS_NivoTip"] = podatki.IDS_NivoTip != null ? podatki.IDS_NivoTip : row["IDS_NivoTip"];
                    row["Globina"] = podatki.Globina;
                    row["ZnesekNet"] = podatki.ZnesekNet;
                    row["ZnesekBrut"] = podatki.ZnesekBrut;
                    row["Opom"] = podatki.Opom;
                    row["VrstniRed"] = podatki.VrstniRed != null ? podatki.VrstniRed : row["VrstniRed"];
                    row["OrgOpis"] = podatki.OrgOpis;
                    row["IDS_NivoPostTip"] = podatki.IDS_NivoPostTip != null ? podatki.IDS_NivoPostTip : row["IDS_NivoPostTip"];
                    row["IDS_Jez_2"] = podatki.IDS_Jez_2 != null ? podatki.IDS_Jez_2 : row["IDS_Jez_2"];
                    row["ZapDok"] = podatki.ZapDok != null ? podatki.ZapDok : row["ZapDok"];
                    row["KolIzvMes"] = podatki.KolIzvMes != null ? podatki.KolIzvMes : row["KolIzvMes"];
                    row["KolObrMes"] = podatki.KolObrMes != null ? podatki.KolObrMes : row["KolObrMes"];
                    row["KolIzv"] = podatki.KolIzv != null ? podatki.KolIzv : row["KolIzv"];
                    row["KolObr"] = podatki.KolObr != null ? podatki.KolObr : row["KolObr"];
                    row["VredIzvBrezPopMes"] = podatki.VredIzvBrezPopMes;
                    row["VredObrBrezPopMes"] = podatki.VredObrBrezPopMes;
                    row["VredIzvBrezPop"] = podatki.VredIzvBrezPop;
                    row["VredObrBrezPop"] = podatki.VredObrBrezPop;
                    table.Rows.Add(row);
                }
                // Dopolni table s podatki iz posameznih pozicij ponudbe
                foreach (Podatki podatki in list)
                {
                    // Positions follow with the same field-by-field copy, so header and position
                    // rows share one column layout.
                    DataRow row = table.NewRow();
                    row["Sif"] = podatki.Sif;
                    row["KrOpis"] = podatki.KrOpis;
                    row["Opis"] = podatki.Opis;
                    row["ME"] = podatki.ME;
                    row["Kol"] = podatki.Kol != null ? podatki.Kol : row["Kol"];
                    row["DDV"] = podatki.DDV != null ? podatki.DDV : row["DDV"];
                    row["DDVLast"] = podatki.DDVLast != null ? podatki.DDVLast : row["DDVLast"];
                    row["CenaPonBrezPop"] = podatki.CenaPonBrezPop != null ? podatki.CenaPonBrezPop : row["CenaPonBrezPop"];
                    row["IDNivo"] = podatki.IDNivo != null ? podatki.IDNivo : row["IDNivo"];
                    row["IDNivoPrej"] = podatki.IDNivoPrej != null ? podatki.IDNivoPrej : row["IDNivoPrej"];
                    row["IDS_NivoTip"] = podatki.IDS_NivoTip != null ? podatki.IDS_NivoTip : row["IDS_NivoTip"];
                    row["Globina"] = podatki.Globina;
                    row["ZnesekNet"] = podatki.ZnesekNet;
                    row["ZnesekBrut"] = podatki.ZnesekBrut;
                    row["Opom"] = podatki.Opom;
                    row["VrstniRed"] = podatki.VrstniRed != null ? podatki.VrstniRed : row["VrstniRed"];
                    row["OrgOpis"] = podatki.OrgOpis;
                    row["IDS_NivoPostTip"] = podatki.IDS_NivoPostTip != null ? podatki.IDS_NivoPostTip : row["IDS_NivoPostTip"];
                    row["IDS_Jez_2"] = podatki.IDS_Jez_2 != null ? podatki.IDS_Jez_2 : row["IDS_Jez_2"];
                    // A position's ZapDok comes from N.ZapDok; when that column is NULL, the value
                    // NewRow placed is kept.
                    row["ZapDok"] = podatki.ZapDok != null ? podatki.ZapDok : row["ZapDok"];
                    row["KolIzvMes"] = podatki.KolIzvMes != null ? podatki.KolIzvMes : row["KolIzvMes"];
                    row["KolObrMes"] = podatki.KolObrMes != null ? podatki.KolObrMes : row["KolObrMes"];
                    row["KolIzv"] = podatki.KolIzv != null ? podatki.KolIzv : row["KolIzv"];
                    row["KolObr"] = podatki.KolObr != null ? podatki.KolObr : row["KolObr"];
                    row["VredIzvBrezPopMes"] = podatki.VredIzvBrezPopMes;
                    row["VredObrBrezPopMes"] = podatki.VredObrBrezPopMes;
                    row["VredIzvBrezPop"] = podatki.VredIzvBrezPop;
                    row["VredObrBrezPop"] = podatki.VredObrBrezPop;
                    table.Rows.Add(row);
                }
                // Vrni podatke v tabelo dr.
                List<PRT_NivoPov> listNivoPov = new List<PRT_NivoPov>();
                // The links between positions stored in PRT_NivoPov for this document are read
                // through the typed table API on the first connection. They go into a separate
                // table that is passed, together with the positions, to NastaviPodatkeIzvozCene.
                listNivoPov = SQLConn.Table<PRT_NivoPov>().Where(s1 => s1._id_IDDok_parent == _idDok).ToList();
                DataTable tableNivoPov = dtNivoPovPodatki();
                foreach (PRT_NivoPov podatki in listNivoPov)
                {
                    DataRow row = tableNivoPov.NewRow();
                    // A null IDNivoPov is stored as 0; the other three fields are copied
                    // unchanged.
                    row["IDNivoPov"] = podatki.IDNivoPov != null ? podatki.IDNivoPov : 0;
                    row["IDNivo_IZ"] = podatki.IDNivo_IZ;
                    row["IDNivo_NA"] = podatki.IDNivo_NA;
                    row["IDS_NivoPovTip"] = podatki.IDS_NivoPovTip;
                    tableNivoPov.Rows.Add(row);
                }
                // 3. Pridobi podatke o projektu
                // 3.1 Ukaz za zajem podatkov o projektu hrani iz tabele Prt_Pro (podatke za list ponudbe)
                if (JezikDok == "1")
                {
                    // Project and document header query in document-language mode. Project texts
                    // are joined in the project's own language, while the currency and document
                    // texts are joined in the document's language. Zapst is selected as the
                    // constant null, so its parsed value below is always null.
                    ukaz = string.Format(@"select null as Zapst,--P.Zapst
                                    P_TXT.Opis,
                                    P_TXT.KrOPIS,
                                    D.IDDok as ST,
                                    V.KrOPIS as Valuta,
                                    D.IDDok_Na as IDPonSkl,
                                    D.StDecVred as StDecVred,
									-- Podatki o dokumentu
									D.IDDok as IDDok,
									D_Txt.Opis as DokOpis,
                                    D_Txt.KrOPIS as DokKrOpis
                                    from PRT_Dok d
                                    inner JOIN Prt_Pro P on D._id_IDPro_parent = P._id
                                    left join PRT_Pro_TXT P_TXT on P_TXT._IDPro_Parent = P._id  and P_TXT.IDS_Jez_SourceID = P.IDS_Jez_SourceID
                                    left join PRT_S_Val_TXT V on V.IDS_Val_SourceID = d.IDS_Val_SourceID and V.IDS_Jez_SourceID = D.IDS_Jez_SourceID
									left join PRT_Dok_TXT D_Txt on D_Txt._id_iddok_parent = D._id and D_Txt.IDS_Jez_SourceID = D.IDS_Jez_SourceID
                                    where D._id = {0}", _idDok.ToString());
                }
                else
                {
                    // Same fields, with app-language overrides for the project text, the currency
                    // name and the document text. Each is chosen by the same CASE on the k-table
                    // _id, falling back to the document-language row.
                    ukaz = string.Format(@"select null as Zapst,--P.Zapst
                                    case when kP_TXT._id is null then P_TXT.Opis else kP_TXT.Opis end as Opis,
                                    case when kP_TXT._id is null then P_TXT.KrOPIS else kP_TXT.KrOPIS end as KrOPIS,
                                    D.IDDok as ST,
                                    case when kV._id is null then V.KrOPIS else kV.KrOPIS end as Valuta,
                                    D.IDDok_Na as IDPonSkl,
                                    D.StDecVred as StDecVred,
									-- Podatki o dokumentu
									D.IDDok as IDDok,
									case when kD_Txt._id is null then D_Txt.Opis else kD_Txt.Opis end as DokOpis,
                                    case when kD_Txt._id is null then D_Txt.KrOPIS else kD_Txt.KrOPIS end as DokKrOpis
                                    from PRT_Dok d
                                    inner JOIN Prt_Pro P on D._id_IDPro_parent = P._id
									-- Jezik dokumenta
                                    left join PRT_Pro_TXT P_TXT on P_TXT._IDPro_Parent = P._id  and P_TXT.IDS_Jez_SourceID = P.IDS_Jez_SourceID
                                    left join PRT_S_Val_TXT V on V.IDS_Val_SourceID = d.IDS_Val_SourceID and V.IDS_Jez_SourceID = D.IDS_Jez_SourceID
									left join PRT_Dok_TXT D_Txt on D_Txt._id_iddok_parent = D._id and D_Txt.IDS_Jez_SourceID = D.IDS_Jez_SourceID
									-- Jezik aplikacije
									left join PRT_Pro_TXT kP_TXT on kP_TXT._IDPro_Parent = P._id  and kP_TXT.IDS_Jez_SourceID = @jezik
                                    left join PRT_S_Val_TXT kV on kV.IDS_Val_SourceID = d.IDS_Val_SourceID and kV.IDS_Jez_SourceID = @jezik
									left join PRT_Dok_TXT kD_Txt on kD_Txt._id_iddok_parent = D._id and kD_Txt.IDS_Jez_SourceID = @jezik
                                    where D._id = {0}", _idDok.ToString());
                }
                // Of this list, the method uses only StDecVred of the first row.
                List<PodatkiProjekt> listPodatki = new List<PodatkiProjekt>();
                cmd = new SQLiteCommand(ukaz, SQLConnSystem);
                cmd.Parameters.AddWithValue("@jezik", appLang);
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    PodatkiProjekt podatki = new PodatkiProjekt();
                    podatki.Zapst = !string.IsNullOrEmpty(dr["Zapst"].ToString()) ? (int?)(int)(long.Parse(dr["Zapst"].ToString())) : (int?)null;
                    podatki.Opis = dr["Opis"].ToString();
                    podatki.KrOPIS = dr["KrOPIS"].ToString();
                    // ST and IDDok both come from D.IDDok, so they hold the same number.
                    podatki.ST = !string.IsNullOrEmpty(dr["ST"].ToString()) ? (int?)(int)(long.Parse(dr["ST"].ToString())) : (int?)null;
                    podatki.Valuta = dr["Valuta"].ToString();
                    podatki.IDPonSkl = !string.IsNullOrEmpty(dr["IDPonSkl"].ToString()) ? (int?)(int)(long.Parse(dr["IDPonSkl"].ToString())) : (int?)null;
                    podatki.StDecVred = !string.IsNullOrEmpty(dr["StDecVred"].ToString()) ? (int?)(int)(long.Parse(dr["StDecVred"].ToString())) : (int?)null;
                    podatki.IDDok = !string.IsNullOrEmpty(dr["IDDok"].ToString()) ? (int?)(int)(long.Parse(dr["IDDok"].ToString())) : (int?)null;
                    podatki.DokOpis = dr["DokOpis"].ToString();
                    podatki.DokKrOPIS = dr["DokKrOpis"].ToString();
                    listPodatki.Add(podatki);
                }
                dr.Close();
                if (listPodatki == null)
                {
                    throw new InvalidOperationException(Properties.Resources.exportXLSErrorBranjeProjekta);
                }

                // 9. Nastravi podatke Izvoznih cen glede na dolžino STDECVAL
                DataTable ponudba = new DataTable();
                // Sorting goes through the table's DefaultView. ToTable copies the rows in ZapDok
                // order into a new table, t2, and leaves table in insertion order.
                DataView dw = table.DefaultView;
                dw.Sort = "ZapDok asc";
                DataTable t2 = dw.ToTable();

                // NastaviPodatkeIzvozCene receives the sorted rows, the position links, StDecVred
                // of the first project row and Dokument. If the project query returned no rows,
                // listPodatki[0] throws ArgumentOutOfRangeException, which the catch block handles
                // like any other failure.
                ponudba = NastaviPodatkeIzvozCene(t2, tableNivoPov, listPodatki[0].StDecVred, Dokument);
                // The method returns t2, the copy sorted by ZapDok, with header rows at ZapDok -1.
                return t2;
            }
            catch (Exception ex)
            {
                // The exception is logged before any UI call, so it is recorded even if hiding the
                // splash screen or showing the message fails.
                nlog.Error(ex, "PripraviPodatkeZaXLS");
                SplashScreenService.HideSplashScreen();
                // The user sees only the exception's message text, without its type or inner
                // exceptions.
                MessageBoxService.ShowMessage(ex.Message.ToString());
                // A bare throw rethrows the same exception with its original stack trace.
                throw;
            }
            finally
            {
                // The null-conditional call covers a failure that happened before the system
                // connection was created, so no second exception is raised here.
                SQLConnSystem?.Dispose();
                // The typed-API connection is closed, not disposed, on both the success and the
                // failure path.
                SQLConn.Close();
            }
        }

        /// <summary>
        /// Metoda za pridobitev podatkov o projektu in dokumentu
        /// </summary>
        public static List<PodatkiProjekt> PripraviPodatkeZaProjekt(string jezDok, int? _idDok, string jezikApp)
        {
            // Reads project and document header fields for one document, including business
            // partner names, places and tax ids, logo, project picture, signature, parent document
            // key and price type description. jezDok "1" uses document-language text only, and
            // other values let texts in jezikApp override it. Unlike PripraviPodatkeZaXLS, this
            // method has no catch block and shows no messages: exceptions go straight to the
            // caller. It opens and disposes its own system connection.
            string ukaz;
            // Same language switch as in PripraviPodatkeZaXLS: "1" keeps texts in the document's
            // language, and any other value adds the jezikApp joins.
            if (jezDok == "1")
            {
                // Extends the project query in three ways. A self-join on iddok_parent adds the
                // parent document's OrgKlj. The join on prt_s_vrscena adds the price type
                // description, with ifnull(d.ids_vrscena,0) sending a missing price type to the
                // row with id 0 if that row exists. In this variant the description is looked up
                // in the document's language.
                ukaz = string.Format(@"select null as Zapst,--P.Zapst
                                    P_TXT.Opis,
                                    P_TXT.KrOPIS,
                                    D.IDDok as ST,
                                    V.KrOPIS as Valuta,
                                    D.IDDok_Na as IDPonSkl,
                                    D.StDecVred as StDecVred,
									-- Podatki o dokumentu
									D.IDDok as IDDok,
									D_Txt.Opis as DokOpis,
                                    D_Txt.KrOPIS as DokKrOpis,
                                    d._id as _id_Dok,
                                    p.Sli as Sli,
                                    d.Logo as Logo,
                                    d.PoslPar_Pon_Naziv,
                                    d.PoslPar_Pon_Kraj,
                                    d.PoslPar_Pon_IDDDV,
                                    d.PoslPar_Nar_Naziv,
                                    d.PoslPar_Nar_Kraj,
                                    d.PoslPar_Nar_IDDDV,
                                    d.VelPon,
                                    d.VrsCena,
                                    d.Pon_Ozn,
                                    d.Pon_Opmb_pon,
                                    d.PodpIzv as Izdelal,
                                    d.iddok_parent as IDDok_parent,
                                    dok_par.OrgKlj as Parent_OrgKlj,
                                    c.Opis as VrsCenaOpis
                                    from PRT_Dok d
                                    inner JOIN Prt_Pro P on D._id_IDPro_parent = P._id
                                    left join PRT_Pro_TXT P_TXT on P_TXT._IDPro_Parent = P._id  and P_TXT.IDS_Jez_SourceID = P.IDS_Jez_SourceID
                                    left join PRT_S_Val_TXT V on V.IDS_Val_SourceID = d.IDS_Val_SourceID and V.IDS_Jez_SourceID = D.IDS_Jez_SourceID
									left join PRT_Dok_TXT D_Txt on D_Txt._id_iddok_parent = D._id and D_Txt.IDS_Jez_SourceID = D.IDS_Jez_SourceID
                                    -- Parent dokument
                                    left join Prt_dok dok_par on d.iddok_parent = dok_par._id
                                    -- PRT_S_VrsCena
                                    left join prt_s_vrscena c on ifnull(d.ids_vrscena,0) = c.ids_vrscena and c.ids_jez_sourceid = D.IDS_Jez_SourceID
                                    where D._id = {0}", _idDok.ToString());
            }
            else
            {
                // Here the price type description is looked up only in the application language
                // (@jezik), with no fallback to the document language. The project, currency and
                // document texts, by contrast, fall back through the CASE on the k-table _id.
                ukaz = string.Format(@"select null as Zapst,--P.Zapst
                                    case when kP_TXT._id is null then P_TXT.Opis else kP_TXT.Opis end as Opis,
                                    case when kP_TXT._id is null then P_TXT.KrOPIS else kP_TXT.KrOPIS end as KrOPIS,
                                    D.IDDok as ST,
                                    case when kV._id is null then V.KrOPIS else kV.KrOPIS end as Valuta,
                                    D.IDDok_Na as IDPonSkl,
                                    D.StDecVred as StDecVred,
									-- Podatki o dokumentu
									D.IDDok as IDDok,
									case when kD_Txt._id is null then D_Txt.Opis else kD_Txt.Opis end as DokOpis,
                                    case when kD_Txt._id is null then D_Txt.KrOPIS else kD_Txt.KrOPIS end as DokKrOpis,
                                    d._id as _id_Dok,
                                    p.Sli as Sli,
                                    d.Logo as Logo,
                                    d.PoslPar_Pon_Naziv,
                                    d.PoslPar_Pon_Kraj,
                                    d.PoslPar_Pon_IDDDV,
                                    d.PoslPar_Nar_Naziv,
                                    d.PoslPar_Nar_Kraj,
                                    d.PoslPar_Nar_IDDDV,
                                    d.VelPon,
                                    d.VrsCena,
                                    d.Pon_Ozn,
                                    d.Pon_Opmb_pon,
                                    d.PodpIzv as Izdelal,
                                    d.iddok_parent as IDDok_parent,
                                    dok_par.OrgKlj as Parent_OrgKlj,
                                    c.Opis as VrsCenaOpis
                                    from PRT_Dok d
                                    inner JOIN Prt_Pro P on D._id_IDPro_parent = P._id
									-- Jezik dokumenta
                                    left join PRT_Pro_TXT P_TXT on P_TXT._IDPro_Parent = P._id  and P_TXT.IDS_Jez_SourceID = P.IDS_Jez_SourceID
                                    left join PRT_S_Val_TXT V on V.IDS_Val_SourceID = d.IDS_Val_SourceID and V.IDS_Jez_SourceID = D.IDS_Jez_SourceID
									left join PRT_Dok_TXT D_Txt on D_Txt._id_iddok_parent = D._id and D_Txt.IDS_Jez_SourceID = D.IDS_Jez_SourceID
									-- Jezik aplikacije
									left join PRT_Pro_TXT kP_TXT on kP_TXT._IDPro_Parent = P._id  and kP_TXT.IDS_Jez_SourceID = @jezik
                                    left join PRT_S_Val_TXT kV on kV.IDS_Val_SourceID = d.IDS_Val_SourceID and kV.IDS_Jez_SourceID = @jezik
									left join PRT_Dok_TXT kD_Txt on kD_Txt._id_iddok_parent = D._id and kD_Txt.IDS_Jez_SourceID = @jezik
                                    -- Parent dokument
                                    left join Prt_dok dok_par on d.iddok_parent = dok_par._id
                                    -- PRT_S_VrsCena
                                    left join prt_s_vrscena c on ifnull(d.ids_vrscena,0) = c.ids_vrscena and c.ids_jez_sourceid = @jezik
                                    where D._id = {0}", _idDok.ToString());
            }
            // One PodatkiProjekt is added per result row, so the list is empty when the query
            // matches nothing.
            List<PodatkiProjekt> listPodatki = new List<PodatkiProjekt>();
            // A fresh system connection is opened for this call and disposed after reading.
            SQLiteConnection SQLConnSystem = mFunctions.SQLConnectionSystem();
            SQLConnSystem.Open();
            var cmd = new SQLiteCommand(ukaz, SQLConnSystem);
            cmd.Parameters.AddWithValue("@jezik", jezikApp);
            SQLiteDataReader dr = cmd.ExecuteReader();
            dr.Close();
            cmd = new SQLiteCommand(ukaz, SQLConnSystem);
            cmd.Parameters.AddWithValue("@jezik", jezikApp);
            dr = cmd.ExecuteReader();
            // Fields are read as strings, with "" for NULL, and ids are parsed as long and then
            // narrowed to int, as in PripraviPodatkeZaXLS.
            while (dr.Read())
            {
                PodatkiProjekt podatki = new PodatkiProjekt();
                podatki.Zapst = !string.IsNullOrEmpty(dr["Zapst"].ToString()) ? (int?)(int)(long.Parse(dr["Zapst"].ToString())) : (int?)null;
                podatki.Opis = dr["Opis"].ToString();
                podatki.KrOPIS = dr["KrOPIS"].ToString();
                podatki.ST = !string.IsNullOrEmpty(dr["ST"].ToString()) ? (int?)(int)(long.Parse(dr["ST"].ToString())) : (int?)null;
                podatki.Valuta = dr["Valuta"].ToString();
                podatki.IDPonSkl = !string.IsNullOrEmpty(dr["IDPonSkl"].ToString()) ? (int?)(int)(long.Parse(dr["IDPonSkl"].ToString())) : (int?)null;
                podatki.StDecVred = !string.IsNullOrEmpty(dr["StDecVred"].ToString()) ? (int?)(int)(long.Parse(dr["StDecVred"].ToString())) : (int?)null;
                podatki.IDDok = !string.IsNullOrEmpty(dr["IDDok"].ToString()) ? (int?)(int)(long.Parse(dr["IDDok"].ToString())) : (int?)null;
                podatki.DokOpis = dr["DokOpis"].ToString();
                podatki.DokKrOPIS = dr["DokKrOpis"].ToString();
                podatki._id_Dok = !string.IsNullOrEmpty(dr["_id_Dok"].ToString()) ? (int?)(int)(long.Parse(dr["_id_Dok"].ToString())) : (int?)null;
                // The project picture and the document logo are stored as text in ProSli and
                // DokLogo.
                podatki.ProSli = dr["Sli"].ToString();
                podatki.DokLogo = dr["Logo"].ToString();
                podatki.PoslPar_Pon_Naziv = dr["PoslPar_Pon_Naziv"].ToString();
                podatki.PoslPar_Pon_Kraj = dr["PoslPar_Pon_Kraj"].ToString();
                podatki.PoslPar_Pon_IDDDV = dr["PoslPar_Pon_IDDDV"].ToString();
                podatki.PoslPar_Nar_Naziv = dr["PoslPar_Nar_Naziv"].ToString();
                podatki.PoslPar_Nar_Kraj = dr["PoslPar_Nar_Kraj"].ToString();
                podatki.PoslPar_Nar_IDDDV = dr["PoslPar_Nar_IDDDV"].ToString();
                podatki.VelPon = dr["VelPon"].ToString();
                // VrsCena holds the document's own column value, while VrsCenaOpis comes from the
                // price type join and is "" when no matching description row is found.
                podatki.VrsCena = dr["VrsCena"].ToString();
                podatki.VrsCenaOpis = dr["VrsCenaOpis"].ToString();
                podatki.Pon_Ozn = dr["Pon_Ozn"].ToString();
                podatki.Pon_Opmb_pon = dr["Pon_Opmb_pon"].ToString();
                podatki.Izdelal = dr["Izdelal"].ToString();
                podatki.Parent_OrgKlj = dr["Parent_OrgKlj"].ToString();
                // A document without a parent has IDDok_parent null and Parent_OrgKlj "", because
                // the left self-join finds no row.
                podatki.IDDok_parent = !string.IsNullOrEmpty(dr["IDDok_parent"].ToString()) ? (int?)(int)(long.Parse(dr["IDDok_parent"].ToString())) : (int?)null;
                listPodatki.Add(podatki);
            }
            dr.Close();
            SQLConnSystem.Dispose();
            if (listPodatki == null)
            {
                throw new InvalidOperationException(Properties.Resources.exportXLSErrorBranjeProjekta);
            }
            // The list is empty when no PRT_Dok row has this _id or its Prt_Pro row is missing,
            // because of the inner join. Callers that index it must check the count first.
            return listPodatki;
        }
    }
}
