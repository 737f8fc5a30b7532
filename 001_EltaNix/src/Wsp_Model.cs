/*
 * Builds a step-by-step selection model for one group and turns the chosen values into a composed
 * code and description texts. A Wsp is created with an optional nivoID. LoadData then reads saved
 * selections to fix VrsDelID and GroupID, fetches steps, value groups, links and files for that
 * group through DataAccess web calls, and puts saved choices back onto the steps. CalcResult walks
 * the steps that have a selection, in Index order, and joins their codes and texts into a
 * WspResult. WspStep, WspGroup, WspResult and PRT_WSPGru_File are holders used along that path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace EltaNix
{
    public class Wsp
    {
        private DataTable _dtStruct;

        public int GroupID { get; set; }
        public int VrsDelID { get; set; }
        public List<WspStep> Steps { get; set; }
        public WspResult Result { get; set; }

        /// <summary>
        /// Null means there are no saved selections to read, so LoadData skips straight to GroupID.
        /// </summary>
        public int? _nivoID { get; set; }

        public string Opis_app_Jez_Element { get; set; }
        public string IDS_MerEnot { get; set; }
        public string Vari { get; set; }
        public string Sif { get; set; }
        public string IDS_VrsDel_KrOpis { get; set; }

        /// <summary>
        /// Passed as the first argument to every DataAccess call in LoadData, so set it before
        /// calling LoadData.
        /// </summary>
        public int _WebApiID { get; set; }

        public Wsp( int? nivoID) {
            _nivoID = nivoID;
            Steps = new List<WspStep>();
            _dtStruct = new DataTable("tabWSPVred");
            _dtStruct.Columns.Add(new DataColumn("IDWSPVred", typeof(int)));
            _dtStruct.Columns.Add(new DataColumn("Dopo", typeof(bool)));
            _dtStruct.Columns.Add(new DataColumn("Vred", typeof(string)));
        }

        /// <summary>
        /// Only steps with SelectedValueID above zero take part, in ascending Index order. Within
        /// each step, every group whose ValueID equals the selection is added. The first match
        /// seeds all texts from this object's own fields, and later matches append to them. With no
        /// selected step, every text stays empty and "" is returned.
        /// </summary>
        public string CalcResult() {

            string _wsp = "";
            string _krOpis = "";
            string _opisSl = "";
            string _opisSlOrg = "";
            string _orgOpom = "";
            string _dopoOpis = "";
            string _IDS_MerEnot = "";
            // Stays true until the first matching group has seeded the texts, and then routes
            // every later group to the append branch.
            bool _initLists = true;

            foreach (WspStep s in Steps.FindAll(x => x.SelectedValueID > 0).OrderBy(s => s.Index)) {

                foreach (var g in s.Groups.FindAll(g1 => g1.ValueID == s.SelectedValueID)) {

                    if (_initLists) {
                        // Builds the code from Vari, then Sif plus a space, then the group Sif,
                        // putting X in place of any empty part. For example, Vari "A", Sif "B" and
                        // group Sif "C" give "AB C", while empty Vari and Sif give "XXC".
                        _wsp = string.Format("{0}{1}", string.IsNullOrEmpty(Vari) ? "X" : Vari.Trim(), string.IsNullOrEmpty(Sif) ? "X" : Sif.Trim() + " ");
                        _wsp = string.Format("{0}{1}", _wsp, string.IsNullOrEmpty(g.Sif) ? "X" : g.Sif.Trim());

                        // The format always puts a space after the prefix, and a non-empty group
                        // text is added after ", ". For example, prefix "K" with group KrOpis "r"
                        // gives "K , r", and with an empty KrOpis it gives "K ".
                        _krOpis = string.Format("{0} {1}", IDS_VrsDel_KrOpis, string.IsNullOrEmpty(g.KrOpis) ? "" : string.Format(", {0}", g.KrOpis.Trim()));
                        _opisSl = string.Format("{0} {1}", Opis_app_Jez_Element, string.IsNullOrEmpty(g.OrgOpis) ? "" : string.Format(", {0}", g.OrgOpis.Trim()));
                        _dopoOpis = "";

                        // Seeds the joined OrgOpom texts, which end up in Result.OrgOpom.
                        _opisSlOrg = string.IsNullOrEmpty(g.OrgOpom) ? "" : g.OrgOpom.Trim();
                        _IDS_MerEnot = string.IsNullOrEmpty(IDS_MerEnot) ? "" : IDS_MerEnot.Trim();

                        _initLists = false;
                    }
                    else {
                        // Later group codes are appended with no separator, and an empty one adds
                        // X. For example, "AB C" followed by "D" becomes "AB CD".
                        _wsp = string.Format("{0}{1}", _wsp, string.IsNullOrEmpty(g.Sif) ? "X" : g.Sif.Trim());

                        if (!string.IsNullOrEmpty(g.KrOpis)) {
                            _krOpis = _krOpis.Length == 0 ? g.KrOpis.Trim() : string.Format("{0}, {1}", _krOpis, g.KrOpis.Trim());
                        }

                        // A value counts when either the group OrgOpis or the typed step input is
                        // present. It is written as "OrgOpis input" and joined with ", ". Steps
                        // with Dopo set go into _dopoOpis, and the others go into _opisSl. For
                        // example, _opisSl "E , base" plus OrgOpis "len" and input "5" becomes "E
                        // , base, len 5".
                        if (!string.IsNullOrEmpty(g.OrgOpis) || !string.IsNullOrEmpty(s.SelectedValueInput)) {
                            if (s.Dopo) {
                                _dopoOpis = _dopoOpis.Length == 0 ? string.Format("{0} {1}", g.OrgOpis, s.SelectedValueInput) :
                                    string.Format("{0}, {1} {2}", _dopoOpis, string.IsNullOrEmpty(g.OrgOpis) ? "" : g.OrgOpis, string.IsNullOrEmpty(s.SelectedValueInput) ? "" : s.SelectedValueInput);
                            }
                            else {
                                _opisSl = _opisSl.Length == 0 ? string.Format("{0} {1}", g.OrgOpis, s.SelectedValueInput) :
                                    string.Format("{0}, {1} {2}", _opisSl, string.IsNullOrEmpty(g.OrgOpis) ? "" : g.OrgOpis, string.IsNullOrEmpty(s.SelectedValueInput) ? "" : s.SelectedValueInput);
                            }
                        }

                        if (!string.IsNullOrEmpty(g.OrgOpom)) {
                            _opisSlOrg = _opisSlOrg.Length == 0 ? g.OrgOpom.Trim() : string.Format("{0}, {1}", _opisSlOrg, g.OrgOpom.Trim());
                        }

                        // Only groups after the first can override the unit. The last non-empty
                        // IDS_MerEnot_SourceID wins, and the first matching group's own value is
                        // never read.
                        if (!string.IsNullOrEmpty(g.IDS_MerEnot_SourceID)) {
                            _IDS_MerEnot = g.IDS_MerEnot_SourceID;
                        }
                    }

                }
            }

            _krOpis = _krOpis.Length > 15 ? _krOpis.PadLeft(15) : _krOpis;
            // The result is kept on the object and its Opis is returned. OrgOpom receives the
            // joined OrgOpom texts, and DopoOpis receives the Dopo step texts.
            Result = new WspResult { Wsp = _wsp, KrOpis = _krOpis, Opis = _opisSl, OrgOpis = _orgOpom, OrgOpom = _opisSlOrg, DopoOpis = _dopoOpis, IDS_MerEnot_SourceID = _IDS_MerEnot };
            return Result.Opis;
        }

        /// <summary>
        /// Only stores the ID. A later LoadData on this object will then read saved selections.
        /// </summary>
        public void SubmitResult(int nivoID) {

            _nivoID = nivoID;
        }

        /// <summary>
        /// Steps are appended without clearing Steps first, so call this once, on a fresh object,
        /// after _WebApiID is set.
        /// </summary>
        public void LoadData(List<PRT_NivoWSPVred> lNivoWSPVred, string IDS_Val_SourceID) {

            DataTable dtNivoWSP = new DataTable();
            // The first saved row supplies VrsDelID and GroupID, replacing any values the caller
            // set before.
            if (_nivoID != null && lNivoWSPVred != null) {
                dtNivoWSP = lNivoWSPVred.ToDataTable();

                if (dtNivoWSP.Rows.Count > 0) { // Set saved group ID and variation ID.                    
                    VrsDelID = Convert.ToInt32(dtNivoWSP.Rows[0]["IDS_VrsDel"]);
                    GroupID = Convert.ToInt32(dtNivoWSP.Rows[0]["IDWSPGru"]);
                }
            }

            // With no GroupID, either from saved rows or from the caller, nothing is fetched and
            // Steps stays as it was.
            if (GroupID == 0)
                return;

            // All four reads use the same _WebApiID, GroupID and IDS_Val_SourceID, so the steps,
            // values, links and files belong to one group.
            DataTable dtTabWSPKor = DataAccess.WebApi_PreberiWSPKor(_WebApiID, GroupID, IDS_Val_SourceID).ToDataTable();       // Steps
            DataTable dtTabWSPSkupPov = DataAccess.WebApi_PreberiWSPSkupPov(_WebApiID, GroupID, IDS_Val_SourceID).ToDataTable();      // Links
            DataTable dtTabWSPVred = DataAccess.WebApi_PreberiWSPVred(_WebApiID, GroupID, IDS_Val_SourceID).ToDataTable();     // Groups

            DataTable dtPRTWSPGru_File = DataAccess.WebApi_PreberiPRT_WSPGru_File(_WebApiID, GroupID, IDS_Val_SourceID).ToDataTable();

            // Each step row becomes a WspStep that is not yet visited. The saved selections
            // applied below mark visited steps.
            foreach (DataRow dr in dtTabWSPKor.Rows) {
                WspStep s = new WspStep {
                    ID = Convert.ToInt32(dr["IDWSPKor"]),
                    Title = dr["Opis"].ToString(),
                    Index = Convert.ToInt32(dr["Zap"]),
                    Dopo = Convert.ToBoolean(dr["Dopo"]),
                    Visited = false
                };

                s.Groups = new List<WspGroup>();
                // A step's groups are the value rows whose IDWSPKor equals the step ID. The same
                // IDWSPSkup repeats once per value, and ValueID tells the values apart.
                foreach (DataRow dRow in dtTabWSPVred.AsEnumerable().Where(x => Convert.ToInt32(x["IDWSPKor"]) == s.ID)) {
                    WspGroup g = new WspGroup {
                        ID = Convert.ToInt32(dRow["IDWSPSkup"]),
                        StepID = s.ID,
                        Title = dRow["SkupOpis"].ToString(),
                        ValueTitle = dRow["Opis"].ToString(),
                        ValueID = Convert.ToInt32(dRow["IDWSPVred"]),
                        InputRequired = Convert.ToBoolean(dRow["VnoVred"]),
                        IDS_MerEnot_SourceID = dRow["IDS_MerEnot_SourceID"].ToString(),
                        KrOpis = dRow["KrOpis"].ToString(),
                        OrgOpis = dRow["OrgOpis"].ToString(),
                        OrgOpom = dRow["OrgOpom"].ToString(),
                        Vari = dRow["Vari"].ToString(),
                        Sif = dRow["Sif"].ToString()
                    };

                    g.Links = new List<int>();
                    // Links collects IDWSPSkup_Iz from every link row whose IDWSPSkup_Na equals
                    // this group's ID, and duplicates are kept.
                    foreach (DataRow dRowLink in dtTabWSPSkupPov.AsEnumerable().Where(x => Convert.ToInt32(x["IDWSPSkup_Na"]) == g.ID)) {
                        g.Links.Add(Convert.ToInt32(dRowLink["IDWSPSkup_Iz"]));
                    }

                    s.Groups.Add(g);
                }

                s.Datoteke = new List<PRT_WSPGru_File>();
                foreach (DataRow drf in dtPRTWSPGru_File.AsEnumerable().Where(x => Convert.ToInt32(x["IDWSPKor"]) == s.ID)) {

                    PRT_WSPGru_File lp = new PRT_WSPGru_File {
                        IDWSPGru_File = Convert.ToInt32(drf["IDWSPGru_File"]),
                        Ozn = drf["Ozn"].ToString(),
                        Opis = drf["Opis"].ToString(),
                        Url1 = drf["Url1"].ToString(),
                        Stran = string.IsNullOrEmpty(drf["Stran"].ToString()) ? (int?)null : Convert.ToInt32(drf["Stran"].ToString()),
                        BookMark = drf["BookMark"].ToString(),
                        Geslo = drf["Geslo"].ToString(),
                        Opomb = drf["Opomb"].ToString(),
                        ImagePath = drf["ImagePath"].ToString()
                    };

                    s.Datoteke.Add(lp);
                }

                Steps.Add(s);
            }

            if (dtNivoWSP.Rows.Count > 0) {
                foreach (DataRow dr in dtNivoWSP.Rows) {
                    // Saved rows for a step that was not loaded are skipped.
                    WspStep s = Steps.Find(x => x.ID == Convert.ToInt32(dr["IDWSPKor"]));
                    if (s != null) {
                        s.SelectedGroupID = Convert.ToInt32(dr["IDWSPSkup"]);
                        s.SelectedValueID = Convert.ToInt32(dr["IDWSPVred"]);
                        s.SelectedValueInput = dr["Vred"].ToString();

                        // The typed input is copied into the first group holding the selected
                        // value, so the input shows again when the step is reopened.
                        if (!string.IsNullOrEmpty(s.SelectedValueInput)) {
                            WspGroup sg = s.Groups.Find(x => x.ValueID == s.SelectedValueID);
                            if (sg != null)
                                sg.InputText = s.SelectedValueInput;
                        }
                        s.Visited = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// CalcResult fills Wsp, KrOpis, Opis, OrgOpis, OrgOpom, DopoOpis and IDS_MerEnot_SourceID. It
    /// leaves the other fields at their defaults.
    /// </summary>
    public class WspResult
    {
        public int? IDNivo { get; set; }
        public string Wsp { get; set; }
        public string KrOpis { get; set; }
        public string OrgOpis { get; set; }
        public string OrgOpom { get; set; }
        public string DopoOpis { get; set; }
        public int? MerEnotID { get; set; }
        public string MerEnot { get; set; }
        public string IDS_MerEnot_SourceID { get; set; }
        public decimal Kol { get; set; }
        public decimal? CenaPpd { get; set; }
        public string Opom { get; set; }
        public string Opis { get; set; }
    }

    /// <summary>
    /// Each instance is one value inside a group of a step, so CalcResult and LoadData find the
    /// chosen one by ValueID, not by ID.
    /// </summary>
    public class WspGroup
    {
        public int ID { get; set; }
        public int StepID { get; set; }
        public string Title { get; set; }
        public string ValueTitle { get; set; }
        public int ValueID { get; set; }
        public List<int> Links { get; set; }
        public bool InputRequired { get; set; }
        public string InputText { get; set; }
        public string IDS_MerEnot_SourceID { get; set; }
        public string KrOpis { get; set; }
        public string OrgOpis { get; set; }
        public string OrgOpom { get; set; }
        public string Vari { get; set; }
        public string Sif { get; set; }
    }

    /// <summary>
    /// A SelectedValueID of 0 means nothing is chosen, and CalcResult skips the step.
    /// </summary>
    public class WspStep
    {
        public int ID { get; set; }
        public int Index { get; set; }
        public string Title { get; set; }
        public bool Visited { get; set; }
        public bool Dopo { get; set; }
        public int SelectedGroupID { get; set; }
        public int SelectedValueID { get; set; }
        public string SelectedValueInput { get; set; }
        public List<WspGroup> Groups { get; set; }
        public List<PRT_WSPGru_File> Datoteke { get; set; }
    }   


    /// <summary>
    /// LoadData fills the ID, texts and Stran, and leaves IDWspGru, IDWSPKor and IDS_Jez null.
    /// </summary>
    public class PRT_WSPGru_File
    {
        public int IDWSPGru_File { get; set; }
        public int? IDWspGru { get; set; }

        public int? IDWSPKor { get; set; }
        public string Ozn { get; set; }
        public string Opis { get; set; }
        public string Url1 { get; set; }
        public int? IDS_Jez { get; set; }
        public int? Stran { get; set; }
        public string BookMark { get; set; }
        public string Geslo { get; set; }
        public string Opomb { get; set; }        
        public string ImagePath { get; set; }        
    }
}
