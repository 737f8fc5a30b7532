/*
 * Builds one Prt_Nivo object from the row the SQLite reader is currently on. Each column is read
 * by name, and its text is converted to an int, decimal, bool or string. For nullable numeric
 * columns, empty text becomes null. Decimal text goes through VrniDecimalnoVrednost so that values
 * in exponent form also parse. The query must return every named column, because a missing name
 * makes the reader's indexer throw.
 */
using System;
using System.Linq;

namespace EltaNix
{
    public partial class mFunctions
    {
        /// <summary>
        /// Columns _id, IDNivo and _id_IDDok_parent are parsed with int.Parse, and Kol with
        /// decimal.Parse, without an emptiness check. A database NULL gives DBNull, whose ToString
        /// is empty, so those columns throw FormatException. Kol also skips the exponent handling
        /// in VrniDecimalnoVrednost. Plain string columns such as Opis keep an empty string for
        /// NULL rather than null.
        /// </summary>
        public static Prt_Nivo VrniPrt_NivoSQliteReader(System.Data.SQLite.SQLiteDataReader reader)
        {
            // ODS and ODSLas are never null. Empty text or "0" gives false, and any other text
            // gives true, so "1" and even "false" both become true. The PrtNivoTXT_ID column fills
            // the Prt_Nivo_TXT_id property.
            Prt_Nivo prt = new Prt_Nivo()
            {
                _id = int.Parse(reader["_id"].ToString()),
                IDNivo = int.Parse(reader["IDNivo"].ToString()),
                IDNivoPrej = string.IsNullOrEmpty(reader["IDNivoPrej"].ToString()) ? (int?)null : int.Parse(reader["IDNivoPrej"].ToString()),
                IDNivoPrejCase = string.IsNullOrEmpty(reader["IDNivoPrejCase"].ToString()) ? (int?)null : int.Parse(reader["IDNivoPrejCase"].ToString()),
                IDS_NivoTip = string.IsNullOrEmpty(reader["IDS_NivoTip"].ToString()) ? (int?)null : int.Parse(reader["IDS_NivoTip"].ToString()),
                IDS_NivoPostTip = string.IsNullOrEmpty(reader["IDS_NivoPostTip"].ToString()) ? (int?)null : int.Parse(reader["IDS_NivoPostTip"].ToString()),
                IDS_MerEnot_SourceID = reader["IDS_MerEnot_SourceID"].ToString(),
                DdvProc = string.IsNullOrEmpty(reader["DdvProc"].ToString()) ? (decimal?)null : VrniDecimalnoVrednost(reader["DdvProc"].ToString()),
                DdvProcLas = string.IsNullOrEmpty(reader["DdvProcLas"].ToString()) ? (decimal?)null : VrniDecimalnoVrednost(reader["DdvProcLas"].ToString()),
                VredDdv = string.IsNullOrEmpty(reader["VredDdv"].ToString()) ? (decimal?)null : VrniDecimalnoVrednost(reader["VredDdv"].ToString()),
                _id_IDDok_parent = int.Parse(reader["_id_IDDok_parent"].ToString()),
                Zap = string.IsNullOrEmpty(reader["Zap"].ToString()) ? (int?)null : int.Parse(reader["Zap"].ToString()),
                ZapDok = string.IsNullOrEmpty(reader["ZapDok"].ToString()) ? (int?)null : int.Parse(reader["ZapDok"].ToString()),
                VredBru = string.IsNullOrEmpty(reader["VredBru"].ToString()) ? (decimal?)null : VrniDecimalnoVrednost(reader["VredBru"].ToString()),
                VredPpd = string.IsNullOrEmpty(reader["VredPpd"].ToString()) ? (decimal?)null : VrniDecimalnoVrednost(reader["VredPpd"].ToString()),
                Globina = string.IsNullOrEmpty(reader["Globina"].ToString()) ? (int?)null : int.Parse(reader["Globina"].ToString()),
                OrgKlj = reader["OrgKlj"].ToString(),
                ODS = reader["ODS"].ToString().Length > 0 ? (reader["ODS"].ToString() != "0" ? (bool?)true : (bool?)false) : (bool?)false,
                ODSLas = reader["ODSLas"].ToString().Length > 0 ? (reader["ODSLas"].ToString() != "0" ? (bool?)true : (bool?)false) : (bool?)false,
                VarsProc = string.IsNullOrEmpty(reader["VarsProc"].ToString()) ? (decimal?)null : VrniDecimalnoVrednost(reader["VarsProc"].ToString()),
                VarsProcLas = string.IsNullOrEmpty(reader["VarsProcLas"].ToString()) ? (decimal?)null : VrniDecimalnoVrednost(reader["VarsProcLas"].ToString()),
                OznWSP = reader["OznWSP"].ToString(),
                DatumUrejanja = reader["DatumUrejanja"].ToString(),
                PopProc = string.IsNullOrEmpty(reader["PopProc"].ToString()) ? (decimal?)null : VrniDecimalnoVrednost(reader["PopProc"].ToString()),
                PopProcLas = string.IsNullOrEmpty(reader["PopProcLas"].ToString()) ? (decimal?)null : VrniDecimalnoVrednost(reader["PopProcLas"].ToString()),
                VredBrezPop = string.IsNullOrEmpty(reader["VredBrezPop"].ToString()) ? (decimal?)null : VrniDecimalnoVrednost(reader["VredBrezPop"].ToString()),
                VredPop = string.IsNullOrEmpty(reader["VredPop"].ToString()) ? (decimal?)null : VrniDecimalnoVrednost(reader["VredPop"].ToString()),
                CenaPpd = string.IsNullOrEmpty(reader["CenaPpd"].ToString()) ? (decimal?)null : VrniDecimalnoVrednost(reader["CenaPpd"].ToString()),
                CenaPon = string.IsNullOrEmpty(reader["CenaPon"].ToString()) ? (decimal?)null : VrniDecimalnoVrednost(reader["CenaPon"].ToString()),
                CenaPonBrezPop = string.IsNullOrEmpty(reader["CenaPonBrezPop"].ToString()) ? (decimal?)null : VrniDecimalnoVrednost(reader["CenaPonBrezPop"].ToString()),
                CenaPonBrezPopLas = string.IsNullOrEmpty(reader["CenaPonBrezPopLas"].ToString()) ? (decimal?)null : VrniDecimalnoVrednost(reader["CenaPonBrezPopLas"].ToString()),
                Kol = decimal.Parse(reader["Kol"].ToString()),
                Vred = string.IsNullOrEmpty(reader["Vred"].ToString()) ? (decimal?)null : VrniDecimalnoVrednost(reader["Vred"].ToString()),
                Sif = reader["Sif"].ToString(),
                Opis = reader["Opis"].ToString(),
                KrOpis = reader["KrOpis"].ToString(),
                OrgOpis = reader["OrgOpis"].ToString(),
                MerEnotaKrOpis = reader["MerEnotaKrOpis"].ToString(),
                MerEnotaOpis = reader["MerEnotaOpis"].ToString(),
                OrgOpom = reader["OrgOpom"].ToString(),
                Opom = reader["Opom"].ToString(),
                DopoOpis = reader["DopoOpis"].ToString(),
                PRTWPF_WebID = !String.IsNullOrEmpty(reader["PRTWPF_WebID"].ToString()) ? (int?)int.Parse(reader["PRTWPF_WebID"].ToString()) : (int?)null,
                Prt_Nivo_TXT_id = !String.IsNullOrEmpty(reader["PrtNivoTXT_ID"].ToString()) ? (int?)int.Parse(reader["PrtNivoTXT_ID"].ToString()) : (int?)null,
                SifraWebApi = reader["SifraWebApi"].ToString(),
                VredObr = string.IsNullOrEmpty(reader["VredObr"].ToString()) ? (decimal?)null : VrniDecimalnoVrednost(reader["VredObr"].ToString()),
                VredObrMes = string.IsNullOrEmpty(reader["VredObrMes"].ToString()) ? (decimal?)null : VrniDecimalnoVrednost(reader["VredObrMes"].ToString()),
                KolObr = string.IsNullOrEmpty(reader["KolObr"].ToString()) ? (decimal?)null : VrniDecimalnoVrednost(reader["KolObr"].ToString()),
                KolObrMes = string.IsNullOrEmpty(reader["KolObrMes"].ToString()) ? (decimal?)null : VrniDecimalnoVrednost(reader["KolObrMes"].ToString()),
                VredObrBrezPop = string.IsNullOrEmpty(reader["VredObrBrezPop"].ToString()) ? (decimal?)null : VrniDecimalnoVrednost(reader["VredObrBrezPop"].ToString()),
                VredObrBrezPopMes = string.IsNullOrEmpty(reader["VredObrBrezPopMes"].ToString()) ? (decimal?)null : VrniDecimalnoVrednost(reader["VredObrBrezPopMes"].ToString()),
                CenaObr = string.IsNullOrEmpty(reader["CenaObr"].ToString()) ? (decimal?)null : VrniDecimalnoVrednost(reader["CenaObr"].ToString()),
                CenaObrBrezPop = string.IsNullOrEmpty(reader["CenaObrBrezPop"].ToString()) ? (decimal?)null : VrniDecimalnoVrednost(reader["CenaObrBrezPop"].ToString()),
                IDS_VrsDel_SourceID = reader["IDS_VrsDel_SourceID"].ToString(),
                IDNivoPog = string.IsNullOrEmpty(reader["IDNivoPog"].ToString()) ? (int?)null : int.Parse(reader["IDNivoPog"].ToString()),



            };
            // Each call returns a new object, which does not depend on the reader after the call.
            return prt;
        }

        /// <summary>
        /// Converts non-empty text to a decimal and never returns null, despite the nullable return
        /// type. A null val throws on the Contains call, so callers check for emptiness first. Both
        /// branches parse with the current culture's number format.
        /// </summary>
        public static decimal? VrniDecimalnoVrednost(string val)
        {
            double dblTest;
            // The exponent path is taken only when the text contains an E or e and also parses as
            // a double. Text like "abc e" fails TryParse and falls through to the plain branch,
            // where decimal.Parse throws FormatException. dblTest is used only to receive the
            // TryParse result.
            if ((val.Contains("E") || val.Contains("e")) && Double.TryParse(val, out dblTest))
            {
                // NumberStyles.Float accepts an exponent, a decimal point, a leading sign and
                // surrounding white space, but not thousands separators. For example, "2.5E3"
                // gives 2500 and "1.5E-05" gives 0.000015. A value beyond decimal's range, such as
                // "1E300", passes the double check but throws OverflowException here.
                return decimal.Parse(val, System.Globalization.NumberStyles.Float);
            }
            else
            {
                // The default style for decimal.Parse accepts a sign, a decimal point and
                // thousands separators, but no exponent. That is why exponent text must be caught
                // by the branch above.
                return decimal.Parse(val);
            }
        }

    }
}
