/*
 * Groups fourteen DataTables and several typed lists into one holder object that other code fills
 * and reads. The constructor builds every table's column schema once through KreirajKoloneTabel,
 * so the tables start empty but already shaped. SprazniTabele later empties the rows of all
 * fourteen tables while keeping their columns, so one instance can be reused. That call leaves the
 * lists and the SinhronizacijaPovezav flag as they are.
 */
using System.Collections.Generic;
using System.Data;

namespace EltaNix.Data
{
    public class Tabele
    {
        #region TABELE

        /// <summary>
        /// Every table field is created inline, so none is ever null; the constructor then adds its
        /// columns.
        /// </summary>
        public DataTable tsyncCenaPpd = new DataTable();
        public DataTable tsyncCenaFix = new DataTable();
        public DataTable tsyncKol = new DataTable();
        public DataTable tsyncEM = new DataTable();
        public DataTable tsyncTipPostavke = new DataTable();
        public DataTable tsyncIDNivoPrej = new DataTable();
        public DataTable tsyncZap = new DataTable();
        public DataTable tsyncNivoPov = new DataTable();
        public DataTable tPRT_Nivo = new DataTable();
        public DataTable tPRT_NivoPov = new DataTable();
        public DataTable tNivojiBrisanje = new DataTable();
        public DataTable tsyncOpis = new DataTable();
        public DataTable tsyncWSP = new DataTable();
        public DataTable tsyncWSPSQL = new DataTable();
        #endregion

        /// <summary>
        /// These lists start empty and are filled only from outside. SprazniTabele does not clear
        /// them, so their contents carry over between resets of the tables.
        /// </summary>
        public List<Prt_Nivo> lPrt_Nivo_Dodaj = new List<Prt_Nivo>();
        public List<Prt_Nivo> lPrt_Nivo_Brisi = new List<Prt_Nivo>();
        public List<PRT_NivoPov> lPrt_NivoPov = new List<PRT_NivoPov>();
        // Links are synchronised (lPrt_NivoPov filled) only with the TipPostavke option.
        public bool SinhronizacijaPovezav;
        public List<PRT_Nivo_TXT> lPrt_Nivo_txt_Spremenjeni = new List<PRT_Nivo_TXT>();
        public List<PRT_Nivo_TXT> lPrt_Nivo_txt_Brisani = new List<PRT_Nivo_TXT>();
        public List<PRT_Nivo_TXT> lPrt_Nivo_txt_Dodani = new List<PRT_Nivo_TXT>();

        public List<PRT_NivoWSPVred> lPRT_NivoWSPVred_Spremenjeni = new List<PRT_NivoWSPVred>();
        public List<PRT_NivoWSPVred> lPRT_NivoWSPVred_Brisani = new List<PRT_NivoWSPVred>();
        public List<PRT_NivoWSPVred> lPRT_NivoWSPVred_Dodani = new List<PRT_NivoWSPVred>();

        public Tabele()
        {
            // Columns must exist before any row is added, so the schema is built here rather than
            // on first use.
            KreirajKoloneTabel();
        }

        /// <summary>
        /// Column order set here is the order positional Rows.Add(params object[]) calls must
        /// follow, so inserting or reordering a column shifts those values. No primary key or
        /// unique constraint is defined on any table, so duplicate IDNivo rows are accepted.
        /// </summary>
        private void KreirajKoloneTabel()
        {
            //CenaPpd
            tsyncCenaPpd.Columns.Add("IDNivo", typeof(int));
            // The first three tables share the IDNivo int plus Stevilo decimal shape and differ
            // only in which table they are.
            tsyncCenaPpd.Columns.Add("Stevilo", typeof(decimal));

            //CenaFix
            tsyncCenaFix.Columns.Add("IDNivo", typeof(int));
            tsyncCenaFix.Columns.Add("Stevilo", typeof(decimal));

            //Kolicina
            tsyncKol.Columns.Add("IDNivo", typeof(int));
            tsyncKol.Columns.Add("Stevilo", typeof(decimal));

            //EM
            tsyncEM.Columns.Add("IDNivo", typeof(int));
            // Unlike the other IDNivo plus Polje tables, tsyncEM types Polje as a string, while
            // the next three type it as an int.
            tsyncEM.Columns.Add("Polje", typeof(string));

            //TipPostavke
            tsyncTipPostavke.Columns.Add("IDNivo", typeof(int));
            tsyncTipPostavke.Columns.Add("Polje", typeof(int));

            //IDNivoPrej
            tsyncIDNivoPrej.Columns.Add("IDNivo", typeof(int));
            tsyncIDNivoPrej.Columns.Add("Polje", typeof(int));

            //Zap
            tsyncZap.Columns.Add("IDNivo", typeof(int));
            tsyncZap.Columns.Add("Polje", typeof(int));

            tsyncOpis.Columns.Add("IDNivo", typeof(int));
            // Columns added by name alone default to string type. MaxLength caps their length: a
            // 16-character KrOpis value fails on assignment, while int.MaxValue leaves a column
            // effectively unbounded.
            tsyncOpis.Columns.Add("IDS_JezSourceID").MaxLength = 20;
            tsyncOpis.Columns.Add("Opis").MaxLength = int.MaxValue;
            tsyncOpis.Columns.Add("KrOpis").MaxLength = 15;
            tsyncOpis.Columns.Add("OrgOpis").MaxLength = int.MaxValue;
            tsyncOpis.Columns.Add("OrgOpom").MaxLength = int.MaxValue;
            tsyncOpis.Columns.Add("Opom").MaxLength = int.MaxValue;
            tsyncOpis.Columns.Add("DopoOpis").MaxLength = int.MaxValue;
            tsyncOpis.Columns.Add("Tip", typeof(int));
            tsyncOpis.Columns.Add("OrgID", typeof(int));
            tsyncOpis.Columns.Add("OrgKlj").MaxLength = 50;

            // tsyncWSP and tsyncWSPSQL, built further down, have the same columns except Tip,
            // which only tsyncWSP has.
            tsyncWSP.Columns.Add("IDNivo", typeof(int));
            tsyncWSP.Columns.Add("IDWSPVred", typeof(int));
            tsyncWSP.Columns.Add("Dopo", typeof(bool));

            tsyncWSP.Columns.Add("Vred", typeof(string));
            tsyncWSP.Columns.Add("Tip", typeof(int));

            tsyncWSP.Columns.Add("OrgID", typeof(int));
            tsyncWSP.Columns.Add("OrgKlj", typeof(string));

            // Each link row identifies both ends twice, by IDNivo and by the OrgID and OrgKlj
            // pair, with _IZ and _NA marking the two ends. tPRT_NivoPov below keeps only the
            // IDNivo ends plus its own IDNivoPov.
            tsyncNivoPov.Columns.Add("IDNivo_IZ", typeof(int));
            tsyncNivoPov.Columns.Add("OrgID_IZ", typeof(int));
            tsyncNivoPov.Columns.Add("OrgKlj_IZ", typeof(string));
            tsyncNivoPov.Columns.Add("IDNivo_NA", typeof(int));
            tsyncNivoPov.Columns.Add("OrgID_NA", typeof(int));
            tsyncNivoPov.Columns.Add("OrgKlj_NA", typeof(string));
            tsyncNivoPov.Columns.Add("Tip", typeof(int));


            // IDNivoPrej and OrgID_parent or OrgKlj_parent give two ways to point at a parent row
            // within the same schema.
            tPRT_Nivo.Columns.Add("IDNivo", typeof(int));
            tPRT_Nivo.Columns.Add("IDNivoPrej", typeof(int));
            tPRT_Nivo.Columns.Add("IDNivoPrejCase", typeof(int));
            tPRT_Nivo.Columns.Add("IDS_NivoVrs", typeof(int));
            tPRT_Nivo.Columns.Add("IDS_NivoTip", typeof(int));
            tPRT_Nivo.Columns.Add("Sif", typeof(string));
            tPRT_Nivo.Columns.Add("IDS_MerEnot_SourceID", typeof(string));
            tPRT_Nivo.Columns.Add("kol", typeof(decimal));
            tPRT_Nivo.Columns.Add("CenaPpd", typeof(decimal));
            tPRT_Nivo.Columns.Add("DdvProc", typeof(decimal));
            tPRT_Nivo.Columns.Add("DdvProcLas", typeof(decimal));
            tPRT_Nivo.Columns.Add("Zap", typeof(int));
            tPRT_Nivo.Columns.Add("VredPpd", typeof(decimal));
            tPRT_Nivo.Columns.Add("IDS_NivoPostTip", typeof(int));
            tPRT_Nivo.Columns.Add("ZapDok", typeof(int));
            tPRT_Nivo.Columns.Add("Globina", typeof(int));
            tPRT_Nivo.Columns.Add("ODS", typeof(bool)); 
            tPRT_Nivo.Columns.Add("ODSLas", typeof(bool));
            tPRT_Nivo.Columns.Add("VarsProc", typeof(decimal));
            tPRT_Nivo.Columns.Add("VarsProcLas", typeof(decimal));
            tPRT_Nivo.Columns.Add("Lock", typeof(bool));
            tPRT_Nivo.Columns.Add("LockChld", typeof(bool));

            tPRT_Nivo.Columns.Add("SifraWebApi", typeof(string));
            // These columns are typed as plain strings, so the table does not check that the json
            // they hold is well formed.
            tPRT_Nivo.Columns.Add("PRT_Nivo_TXT_json", typeof(string));
            tPRT_Nivo.Columns.Add("PRT_NivoWSPVred_json", typeof(string));
            tPRT_Nivo.Columns.Add("OznWSP", typeof(string));
            tPRT_Nivo.Columns.Add("OrgKlj", typeof(string));
            tPRT_Nivo.Columns.Add("OrgID", typeof(int));
            tPRT_Nivo.Columns.Add("OrgKlj_parent", typeof(string));
            tPRT_Nivo.Columns.Add("OrgID_parent", typeof(int));

            tPRT_NivoPov.Columns.Add("IDNivoPov", typeof(int));
            tPRT_NivoPov.Columns.Add("IDNivo_IZ", typeof(int));
            tPRT_NivoPov.Columns.Add("IDNivo_NA", typeof(int));
            tPRT_NivoPov.Columns.Add("IDS_NivoPovTip", typeof(int));

            // A single int column, so each row holds one Id and nothing else.
            tNivojiBrisanje.Columns.Add("Id", typeof(int));

            tsyncWSPSQL.Columns.Add("IDNivo", typeof(int));
            tsyncWSPSQL.Columns.Add("IDWSPVred", typeof(int));
            tsyncWSPSQL.Columns.Add("Dopo", typeof(bool));

            tsyncWSPSQL.Columns.Add("Vred", typeof(string));

            tsyncWSPSQL.Columns.Add("OrgID", typeof(int));
            tsyncWSPSQL.Columns.Add("OrgKlj", typeof(string));
        }

        /// <summary>
        /// Rows.Clear removes rows but keeps columns, so the constructor's schema stays valid for
        /// the next fill. The fourteen calls cover every table field, so a new table needs a line
        /// here or its rows survive the reset.
        /// </summary>
        public void SprazniTabele()
        {
            tsyncCenaPpd.Rows.Clear();
            tsyncCenaFix.Rows.Clear();
            tsyncKol.Rows.Clear();
            tsyncEM.Rows.Clear();
            tsyncTipPostavke.Rows.Clear();
            tsyncIDNivoPrej.Rows.Clear();
            tsyncZap.Rows.Clear();
            tsyncOpis.Rows.Clear();
            tsyncWSP.Rows.Clear();
            tsyncWSPSQL.Rows.Clear();
            tsyncNivoPov.Rows.Clear();
            tPRT_Nivo.Rows.Clear();
            tNivojiBrisanje.Rows.Clear();
            tPRT_NivoPov.Rows.Clear();
        }
    }
}
