namespace EltaNix.Reports {
    using System;
    using System.Collections.ObjectModel;
    using DevExpress.XtraReports.UI;
    using DevExpress.XtraReports.Expressions;
    using static EltaNix.PonudbeReportClass;
    using System.Drawing;
    
    public class PrintPredlogaGradbenaKnjigaNivoKol : DevExpress.XtraReports.UI.XtraReport {
        private static readonly NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();

        #region Designer

        private int Stran = 1;
        decimal SumObdo;
        decimal SumDoSedaj;
        decimal PreviousPageTotal;
        int IDNivoPrint = (-1);
        bool GrpHeaderPrinted = false;
        /// <summary>
        /// Število decimalk za količine
        /// </summary>
        int StDecSume = 0;

        bool GroupHeaderZaljucen = false;

        bool IzpisiObdobjeVLocenList = false;

        bool NatisniPrtNivoKol = true;

        String NumFormat = String.Empty;

        lPrint_PrtNivo_Parametri lParametri = new lPrint_PrtNivo_Parametri();

        private void PrintPredlogaGradbenaKnjigaNivoKol_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e) {
            try{
                NatisniPrtNivoKol = true;

                PrintPrtNivo data = (PrintPrtNivo)GetCurrentRow();

                if (data != null)
                {
                    if (data.LParametri.Count > 0)
                    {
                        lParametri = data.LParametri;

                        xrLabelSestavil.Text = (lParametri.Count > 0 ? lParametri[0].SestavilTekst.ToString() : Properties.Resources.IzpisParameterNiPodatka.ToString());
                        xrLabelNar.Text = (lParametri.Count > 0 ? lParametri[0].NadzorTekst.ToString() : Properties.Resources.IzpisParameterNiPodatka.ToString());
                        xrLabelIzv.Text = (lParametri.Count > 0 ? lParametri[0].IzvajalecTekst.ToString() : Properties.Resources.IzpisParameterNiPodatka.ToString());

                        if (lParametri.Count > 0)
                        {
                            if (lParametri[0].IzpisiObdobjeVLocenList)
                            {
                                this.GroupFooter1.PageBreak = PageBreak.AfterBandExceptLastEntry;
                            }

                            if (!lParametri[0].PrikaziVrednostPredizmer)
                            {
                                NatisniPrtNivoKol = false;
                                GroupHeader2.Visible = false;
                                Detail1.Visible = false;
                                GroupFooter1.Visible = false;
                            }
                        }

                        lPrint_Prevodi prevodi = ((ObservableCollection<PrintPrtNivo>)this.Report.DataSource)[0].lPrevodi;

                        if (prevodi != null)
                        {
                            lblNaslov.Text = (prevodi.Find(f => f.Kljuc == "GK_Naslov") == null ? "OBRAČUNSKI LIST št." : prevodi.Find(f => f.Kljuc == "GK_Naslov").Prevod);
                            lblStran.Text = prevodi.Find(f => f.Kljuc == "GK_NaslovStran") == null ? "stran" : prevodi.Find(f => f.Kljuc == "GK_NaslovStran").Prevod;
                            lblObjekt.Text = prevodi.Find(f => f.Kljuc == "GK_Objekt") == null ? "Objekt" : prevodi.Find(f => f.Kljuc == "GK_Objekt").Prevod;
                            lblObracNacrt.Text = prevodi.Find(f => f.Kljuc == "GK_ObracNacrt") == null ? "Obračunski načrt" : prevodi.Find(f => f.Kljuc == "GK_ObracNacrt").Prevod;
                            lblPriloga.Text = prevodi.Find(f => f.Kljuc == "GK_Priloga") == null ? "Priloga" : prevodi.Find(f => f.Kljuc == "GK_Priloga").Prevod;
                            lblEM.Text = prevodi.Find(f => f.Kljuc == "GK_EM") == null ? "Enota mere" : prevodi.Find(f => f.Kljuc == "GK_EM").Prevod;
                            lblPredracKol.Text = prevodi.Find(f => f.Kljuc == "GK_PredracKol") == null ? "Predrač. količina" : prevodi.Find(f => f.Kljuc == "GK_PredracKol").Prevod;
                            lblCenaEnota.Text = prevodi.Find(f => f.Kljuc == "GK_CenaZaEnoto") == null ? "Cena za enoto" : prevodi.Find(f => f.Kljuc == "GK_CenaZaEnoto").Prevod;
                            lblObracKol.Text = prevodi.Find(f => f.Kljuc == "GK_ObracKol") == null ? "Obračunska količina" : prevodi.Find(f => f.Kljuc == "GK_ObracKol").Prevod;
                            lblStrm.Text = prevodi.Find(f => f.Kljuc == "GK_Strm") == null ? "Stroškovno mesto" : prevodi.Find(f => f.Kljuc == "GK_Strm").Prevod;
                            lblWBS.Text = prevodi.Find(f => f.Kljuc == "GK_WBS") == null ? "WBS" : prevodi.Find(f => f.Kljuc == "GK_WBS").Prevod;
                            lblPredracPostavka.Text = prevodi.Find(f => f.Kljuc == "GK_PredracPostavka") == null ? "Predračunska postavka" : prevodi.Find(f => f.Kljuc == "GK_PredracPostavka").Prevod;
                            lblOpisDelPostavka.Text = prevodi.Find(f => f.Kljuc == "GK_OpisDel") == null ? "Opis del - postavka" : prevodi.Find(f => f.Kljuc == "GK_OpisDel").Prevod;
                            lblSkiceIzmereIzracuni.Text = prevodi.Find(f => f.Kljuc == "GK_SkiceMereIzrac") == null ? "Skice, izmere, izračuni" : prevodi.Find(f => f.Kljuc == "GK_SkiceMereIzrac").Prevod;
                            lblPrenosSStrani.Text = prevodi.Find(f => f.Kljuc == "GK_PrenosSStrani") == null ? "Prenos s strani" : prevodi.Find(f => f.Kljuc == "GK_PrenosSStrani").Prevod;
                            lblSkupaj.Text = prevodi.Find(f => f.Kljuc == "GK_Skupaj") == null ? "Skupaj" : prevodi.Find(f => f.Kljuc == "GK_Skupaj").Prevod;
                            lblPrenosNaStran.Text = prevodi.Find(f => f.Kljuc == "GK_PrenosNaStran") == null ? "Prenos na stran:" : prevodi.Find(f => f.Kljuc == "GK_PrenosNaStran").Prevod;
                            lblSestavil.Text = prevodi.Find(f => f.Kljuc == "GK_Sestavil") == null ? "Sestavil" : prevodi.Find(f => f.Kljuc == "GK_Sestavil").Prevod;
                            lblPodpis.Text = prevodi.Find(f => f.Kljuc == "GK_ImePriimekPodp") == null ? "(ime in priimek, podpis)" : prevodi.Find(f => f.Kljuc == "GK_ImePriimekPodp").Prevod;
                            lblNarocnik.Text = prevodi.Find(f => f.Kljuc == "GK_Narocnik") == null ? "Naročnik" : prevodi.Find(f => f.Kljuc == "GK_Narocnik").Prevod;
                            lblPodpisNar.Text = prevodi.Find(f => f.Kljuc == "GK_ImePriimekPodp") == null ? "(ime in priimek, podpis)" : prevodi.Find(f => f.Kljuc == "GK_ImePriimekPodp").Prevod;
                            lblNarPooblascenec.Text = prevodi.Find(f => f.Kljuc == "GK_pooblascenec") == null ? "pooblaščenec" : prevodi.Find(f => f.Kljuc == "GK_pooblascenec").Prevod;
                            lblIzvajalec.Text = prevodi.Find(f => f.Kljuc == "GK_Izvajalec") == null ? "Izvajalec" : prevodi.Find(f => f.Kljuc == "GK_Izvajalec").Prevod;
                            lblIzvVodjaDel.Text = prevodi.Find(f => f.Kljuc == "GK_VodjaDel") == null ? "vodja del:" : prevodi.Find(f => f.Kljuc == "GK_VodjaDel").Prevod;
                            lblPodpisIzv.Text = prevodi.Find(f => f.Kljuc == "GK_ImePriimekPodp") == null ? "(ime in priimek, podpis)" : prevodi.Find(f => f.Kljuc == "GK_ImePriimekPodp").Prevod;
                        }
                    }

                    StDecSume = data.MaxStDecKol;
                    NumFormat = "{0:N" + StDecSume.ToString().TrimEnd() + "}"; //nastavimo format decimalk za količine
                }
            }
            catch (Exception x)
            {
                nlog.Error(x, "IzpisGradbeneKnjige_PrintPredlogaGradbenaKnjigaNivoKol_BeforePrint");
            }
        }

        /// <summary>
        /// Glava grupiranja postavk po VV
        /// </summary>
        private void GroupHeader1_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e) {
            int IDNivoGrup = Convert.ToInt32(DetailReport.GetCurrentColumnValue("IDNivoPrej"));

            StDecSume = Convert.ToInt32(DetailReport.GetCurrentColumnValue("Kol_MaxStDecKol"));
            NumFormat = "{0:N" + StDecSume.ToString().TrimEnd() + "}"; //nastavimo format decimalk za količine

            xrLabelStrMst.Text = (lParametri.Count > 0 ? lParametri[0].StroskovnoMestoTekst.ToString() : "Ni podatka");

            xrLabelObjekt.Text = (lParametri.Count > 0 ? lParametri[0].ObjektTekst.ToString() : "Ni podatka");

            xrLabelNivo.Text = DetailReport.GetCurrentColumnValue("IDNivoPrejOpis").ToString();

            var izpisiBrezCene = lParametri.Count > 0 && lParametri[0].IzpisiBrezCene;
            var izpisiCeneSPopustom = lParametri.Count > 0 && lParametri[0].IzpisiCeneSPopustom;

            var CenaSPopustom = DetailReport.GetCurrentColumnValue("CenaPon");
            var CenaBrezPopusta = DetailReport.GetCurrentColumnValue("CenaPonBrezPop");

            if (izpisiBrezCene) { 
                xrLabelCena.Text = "";
            }else if(izpisiCeneSPopustom && !izpisiBrezCene){
                xrLabelCena.Text = string.Format("{0:N2}", CenaSPopustom);                
            }
            else{
                xrLabelCena.Text = string.Format("{0:N2}", CenaBrezPopusta);
            }

            //dodano za preverjanje če gre za nov nivo in se novi izpis prične na novi strani
            int currentId = Convert.ToInt32(DetailReport.GetCurrentColumnValue("IDNivo"));

            if (currentId != IDNivoPrint)
            {
                SumObdo = 0;
                PreviousPageTotal = 0;
                IDNivoPrint = currentId;
                SumDoSedaj = 0;

                Stran = 1;
            }
            else
            {
                Stran++;
            }

            txtTrenutnaStran.Text = Stran.ToString();
            txtPrenosSStrani.Text = (Stran == 1) ? "" : (Stran - 1).ToString();

            GroupHeaderZaljucen = false;
        }

        /// <summary>
        /// Detail
        /// </summary>
        private void Detail1_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e) {
            if (!NatisniPrtNivoKol) {
                e.Cancel = true;
                return;
            }

            var kol = DetailReport.GetCurrentColumnValue("Kol_Calc_Result");
            decimal val = 0;

            if (kol != null)
            {
                val = decimal.Parse(kol.ToString());
            }

            SumObdo = SumObdo + val;
            SumDoSedaj = SumDoSedaj + val;
            xrLabel4.Text = string.Format("{0:N2}", SumDoSedaj);

            if ((DetailReport.GetCurrentColumnValue("Kol_StDecKol") != null))
            {
                var decStKol = (DetailReport.GetCurrentColumnValue("Kol_StDecKol"));
                int decStKolInt = 0;

                decStKolInt = int.Parse(decStKol.ToString());
                txtKol_Calc_Result.TextFormatString = "{0:N" + decStKolInt.ToString().TrimEnd() + "}";
            }
        }

        /// <summary>
        /// Pata grupiranja v VV
        /// </summary>
        private void GroupFooter1_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e) {
            if (!NatisniPrtNivoKol) {
                GroupFooter1.Visible = false;
            }
            else if (!GrpHeaderPrinted) {
                GroupFooter1.Visible = false;
            }
            else {
                xrSumSkupaj.Text = String.Format(NumFormat, SumObdo);
                xrSumaMesecna.TextFormatString = NumFormat;
                GroupFooter1.Visible = true;                
            }

            GrpHeaderPrinted = false;
        }

        /// <summary>
        /// Glava postavk - VV
        /// </summary>
        private void GroupHeader2_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e) {
            if (!NatisniPrtNivoKol) {
                GrpHeaderPrinted = false;
                GroupHeader2.Visible = false;
                return;
            }
            //samo za tiste ki imajo sifro... novi koncepti nimajo šifre.
            if ((DetailReport.GetCurrentColumnValue("Kol_Sif") != null))
            {
                GrpHeaderPrinted = true;
                GroupHeader2.Visible = true;
            }
            else
            {
                GrpHeaderPrinted = false;
                GroupHeader2.Visible = false;
            }
        }

        /// <summary>
        /// Podatek
        /// </summary>
        private void Detail1_AfterPrint(object sender, EventArgs e) {
            
        }

        /// <summary>
        /// Pata skupaj za nivo
        /// </summary>        
        private void GroupFooter2_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e) {
            GroupHeaderZaljucen = true;

            PreviousPageTotal = SumDoSedaj;

            object obj = DetailReport.GetCurrentColumnValue("PRT_NivoKolNeObstaja");


            if (obj != null)
            {
                if ((bool)obj == true)                  // ne printaj besedila prenos, če se nimaš kam ta podatek prenesti
                {
                    lblPrenosNaStran.Visible = false;
                    lblPrenosStranStevilka.Visible = false;

                    e.Cancel = true;
                }
                else
                {
                    //ugotovi če po tem nivou sledi še en nivo, če ne potem ne printaj

                    object nivo = DetailReport.GetCurrentColumnValue("IDNivo");                    

                    object obj_nextNivo = DetailReport.GetNextColumnValue("IDNivo");

                    if ((obj_nextNivo == null) || (!obj_nextNivo.Equals(nivo)))
                    {
                        lblPrenosNaStran.Visible = false;
                        lblPrenosStranStevilka.Visible = false;

                        e.Cancel = true;
                    }
                    else
                    {
                        lblPrenosNaStran.Visible = true;
                        lblPrenosStranStevilka.Visible = true;

                        lblPrenosStranStevilka.Text = (Stran + 1).ToString();
                    }

                }
            }
            else
            {
                lblPrenosNaStran.Visible = false;
                lblPrenosStranStevilka.Visible = false;

                e.Cancel = true;
            }
        }

        /// <summary>
        /// Stran
        /// </summary>
        private void PageFooter_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e) {

        }

        /// <summary>
        /// Pata skupaj za nivo
        /// </summary>
        private void GroupFooter2_AfterPrint(object sender, EventArgs e) {            
            GroupHeaderZaljucen = true;

        }

        /// <summary>
        /// Stran
        /// </summary>
        private void PageHeader_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e) {
            
        }

        /// <summary>
        /// Podatek
        /// </summary>
        private void Detail_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e) {

        }
        public PrintPredlogaGradbenaKnjigaNivoKol() {
            InitializeComponent();
        }

        /// <summary>
        /// Procedura belezi prvo stran, da je pri prenosu pravilna stevilka strani kjer se je izpis naredil.
        /// </summary>
        int lastPrintedPage; // keep track of the last printed page

        private void PrintPredlogaGradbenaKnjigaNivoKol_PrintProgress(object sender, DevExpress.XtraPrinting.PrintProgressEventArgs e) {
            int currentPage = this.PrintingSystem.Document.PageCount;

            if (currentPage != lastPrintedPage) {
                PreviousPageTotal = SumDoSedaj;

                PreviousPageTotal = 0;

                lastPrintedPage = currentPage;
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #region Designer generated code
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraReports.UI.XRSummary xrSummary1 = new DevExpress.XtraReports.UI.XRSummary();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.PageFooter = new DevExpress.XtraReports.UI.PageFooterBand();
            this.lblIzvajalec = new DevExpress.XtraReports.UI.XRLabel();
            this.lblIzvVodjaDel = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelIzv = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine39 = new DevExpress.XtraReports.UI.XRLine();
            this.lblPodpisIzv = new DevExpress.XtraReports.UI.XRLabel();
            this.lblNarocnik = new DevExpress.XtraReports.UI.XRLabel();
            this.lblNarPooblascenec = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelNar = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine38 = new DevExpress.XtraReports.UI.XRLine();
            this.lblPodpisNar = new DevExpress.XtraReports.UI.XRLabel();
            this.lblSestavil = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelSestavil = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine37 = new DevExpress.XtraReports.UI.XRLine();
            this.lblPodpis = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine7 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLine8 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLine40 = new DevExpress.XtraReports.UI.XRLine();
            this.line1 = new DevExpress.XtraReports.UI.XRLine();
            this.line3 = new DevExpress.XtraReports.UI.XRLine();
            this.lblPrenosStranStevilka = new DevExpress.XtraReports.UI.XRLabel();
            this.lblPrenosNaStran = new DevExpress.XtraReports.UI.XRLabel();
            this.objectDataSource1 = new DevExpress.DataAccess.ObjectBinding.ObjectDataSource(this.components);
            this.DetailReport = new DevExpress.XtraReports.UI.DetailReportBand();
            this.Detail1 = new DevExpress.XtraReports.UI.DetailBand();
            this.xrLabel1 = new DevExpress.XtraReports.UI.XRLabel();
            this.txtKol_Calc_Result = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel3 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel2 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel4 = new DevExpress.XtraReports.UI.XRLabel();
            this.GroupHeader1 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.txtPrenosSStrani = new DevExpress.XtraReports.UI.XRLabel();
            this.lblPrenosSStrani = new DevExpress.XtraReports.UI.XRLabel();
            this.lblSkiceIzmereIzracuni = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine2 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLine12 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLine11 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLine6 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLine5 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLine3 = new DevExpress.XtraReports.UI.XRLine();
            this.lblObjekt = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelObjekt = new DevExpress.XtraReports.UI.XRLabel();
            this.lblObracNacrt = new DevExpress.XtraReports.UI.XRLabel();
            this.lblPriloga = new DevExpress.XtraReports.UI.XRLabel();
            this.lblEM = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel41 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel42 = new DevExpress.XtraReports.UI.XRLabel();
            this.lblPredracKol = new DevExpress.XtraReports.UI.XRLabel();
            this.lblCenaEnota = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelCena = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel16 = new DevExpress.XtraReports.UI.XRLabel();
            this.lblObracKol = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel15 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelStrMst = new DevExpress.XtraReports.UI.XRLabel();
            this.lblStrm = new DevExpress.XtraReports.UI.XRLabel();
            this.lblWBS = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel9 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel12 = new DevExpress.XtraReports.UI.XRLabel();
            this.lblPredracPostavka = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel49 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelNivo = new DevExpress.XtraReports.UI.XRLabel();
            this.lblOpisDelPostavka = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine1 = new DevExpress.XtraReports.UI.XRLine();
            this.lblNaslov = new DevExpress.XtraReports.UI.XRLabel();
            this.label2 = new DevExpress.XtraReports.UI.XRLabel();
            this.lblStran = new DevExpress.XtraReports.UI.XRLabel();
            this.txtTrenutnaStran = new DevExpress.XtraReports.UI.XRLabel();
            this.GroupHeader2 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.GroupFooter1 = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.xrLine4 = new DevExpress.XtraReports.UI.XRLine();
            this.lblSkupaj = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel17 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrSumSkupaj = new DevExpress.XtraReports.UI.XRLabel();
            this.xrSumaMesecna = new DevExpress.XtraReports.UI.XRLabel();
            this.GroupFooter2 = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.objectDataSource3 = new DevExpress.DataAccess.ObjectBinding.ObjectDataSource(this.components);
            this.objectDataSource2 = new DevExpress.DataAccess.ObjectBinding.ObjectDataSource(this.components);
            this.PageHeader = new DevExpress.XtraReports.UI.PageHeaderBand();
            this.xrLine17 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLine10 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLine15 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLine14 = new DevExpress.XtraReports.UI.XRLine();
            ((System.ComponentModel.ISupportInitialize)(this.objectDataSource1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.objectDataSource3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.objectDataSource2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // TopMargin
            // 
            this.TopMargin.Dpi = 254F;
            this.TopMargin.HeightF = 23F;
            this.TopMargin.Name = "TopMargin";
            // 
            // BottomMargin
            // 
            this.BottomMargin.Dpi = 254F;
            this.BottomMargin.HeightF = 23F;
            this.BottomMargin.Name = "BottomMargin";
            // 
            // Detail
            // 
            this.Detail.Dpi = 254F;
            this.Detail.HeightF = 0F;
            this.Detail.HierarchyPrintOptions.Indent = 50.8F;
            this.Detail.Name = "Detail";
            this.Detail.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.Detail_BeforePrint);
            // 
            // PageFooter
            // 
            this.PageFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.lblIzvajalec,
            this.lblIzvVodjaDel,
            this.xrLabelIzv,
            this.xrLine39,
            this.lblPodpisIzv,
            this.lblNarocnik,
            this.lblNarPooblascenec,
            this.xrLabelNar,
            this.xrLine38,
            this.lblPodpisNar,
            this.lblSestavil,
            this.xrLabelSestavil,
            this.xrLine37,
            this.lblPodpis,
            this.xrLine7,
            this.xrLine8,
            this.xrLine40,
            this.line1,
            this.line3});
            this.PageFooter.Dpi = 254F;
            this.PageFooter.HeightF = 257.9828F;
            this.PageFooter.Name = "PageFooter";
            this.PageFooter.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.PageFooter_BeforePrint);
            // 
            // lblIzvajalec
            // 
            this.lblIzvajalec.CanGrow = false;
            this.lblIzvajalec.Dpi = 254F;
            this.lblIzvajalec.Font = new System.Drawing.Font("Arial", 8F);
            this.lblIzvajalec.LocationFloat = new DevExpress.Utils.PointFloat(1289.875F, 30.4F);
            this.lblIzvajalec.Name = "lblIzvajalec";
            this.lblIzvajalec.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblIzvajalec.SizeF = new System.Drawing.SizeF(449.9999F, 37F);
            this.lblIzvajalec.StylePriority.UseFont = false;
            this.lblIzvajalec.StylePriority.UseTextAlignment = false;
            this.lblIzvajalec.Text = "IZVAJALEC:";
            this.lblIzvajalec.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            this.lblIzvajalec.WordWrap = false;
            // 
            // lblIzvVodjaDel
            // 
            this.lblIzvVodjaDel.CanGrow = false;
            this.lblIzvVodjaDel.Dpi = 254F;
            this.lblIzvVodjaDel.Font = new System.Drawing.Font("Arial", 8F);
            this.lblIzvVodjaDel.LocationFloat = new DevExpress.Utils.PointFloat(1290.875F, 69.4F);
            this.lblIzvVodjaDel.Name = "lblIzvVodjaDel";
            this.lblIzvVodjaDel.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblIzvVodjaDel.SizeF = new System.Drawing.SizeF(449.9999F, 41.99999F);
            this.lblIzvVodjaDel.StylePriority.UseFont = false;
            this.lblIzvVodjaDel.StylePriority.UseTextAlignment = false;
            this.lblIzvVodjaDel.Text = "vodja del:";
            this.lblIzvVodjaDel.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            this.lblIzvVodjaDel.WordWrap = false;
            // 
            // xrLabelIzv
            // 
            this.xrLabelIzv.CanGrow = false;
            this.xrLabelIzv.Dpi = 254F;
            this.xrLabelIzv.Font = new System.Drawing.Font("Arial", 10F);
            this.xrLabelIzv.LocationFloat = new DevExpress.Utils.PointFloat(1290.875F, 159.4F);
            this.xrLabelIzv.Name = "xrLabelIzv";
            this.xrLabelIzv.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelIzv.SizeF = new System.Drawing.SizeF(449.9999F, 44.99998F);
            this.xrLabelIzv.Text = "xrLabelIzv";
            this.xrLabelIzv.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.xrLabelIzv.WordWrap = false;
            // 
            // xrLine39
            // 
            this.xrLine39.AnchorVertical = DevExpress.XtraReports.UI.VerticalAnchorStyles.Top;
            this.xrLine39.Dpi = 254F;
            this.xrLine39.LocationFloat = new DevExpress.Utils.PointFloat(1290.875F, 207.3999F);
            this.xrLine39.Name = "xrLine39";
            this.xrLine39.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.xrLine39.SizeF = new System.Drawing.SizeF(449.9999F, 5.080002F);
            // 
            // lblPodpisIzv
            // 
            this.lblPodpisIzv.Dpi = 254F;
            this.lblPodpisIzv.Font = new System.Drawing.Font("Arial", 6F);
            this.lblPodpisIzv.LocationFloat = new DevExpress.Utils.PointFloat(1398.875F, 216.3999F);
            this.lblPodpisIzv.Name = "lblPodpisIzv";
            this.lblPodpisIzv.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblPodpisIzv.SizeF = new System.Drawing.SizeF(233F, 25F);
            this.lblPodpisIzv.Text = "(ime in priimek, podpis)";
            // 
            // lblNarocnik
            // 
            this.lblNarocnik.CanGrow = false;
            this.lblNarocnik.Dpi = 254F;
            this.lblNarocnik.Font = new System.Drawing.Font("Arial", 8F);
            this.lblNarocnik.LocationFloat = new DevExpress.Utils.PointFloat(668.3751F, 30.4F);
            this.lblNarocnik.Name = "lblNarocnik";
            this.lblNarocnik.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblNarocnik.SizeF = new System.Drawing.SizeF(449.9999F, 37F);
            this.lblNarocnik.StylePriority.UseFont = false;
            this.lblNarocnik.StylePriority.UseTextAlignment = false;
            this.lblNarocnik.Text = "NAROČNIK:";
            this.lblNarocnik.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            this.lblNarocnik.WordWrap = false;
            // 
            // lblNarPooblascenec
            // 
            this.lblNarPooblascenec.CanGrow = false;
            this.lblNarPooblascenec.Dpi = 254F;
            this.lblNarPooblascenec.Font = new System.Drawing.Font("Arial", 8F);
            this.lblNarPooblascenec.LocationFloat = new DevExpress.Utils.PointFloat(668.3751F, 69.4F);
            this.lblNarPooblascenec.Name = "lblNarPooblascenec";
            this.lblNarPooblascenec.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblNarPooblascenec.SizeF = new System.Drawing.SizeF(449.9999F, 41.99999F);
            this.lblNarPooblascenec.StylePriority.UseFont = false;
            this.lblNarPooblascenec.StylePriority.UseTextAlignment = false;
            this.lblNarPooblascenec.Text = "pooblaščenec:";
            this.lblNarPooblascenec.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            this.lblNarPooblascenec.WordWrap = false;
            // 
            // xrLabelNar
            // 
            this.xrLabelNar.CanGrow = false;
            this.xrLabelNar.Dpi = 254F;
            this.xrLabelNar.Font = new System.Drawing.Font("Arial", 10F);
            this.xrLabelNar.LocationFloat = new DevExpress.Utils.PointFloat(668.3751F, 159.3999F);
            this.xrLabelNar.Name = "xrLabelNar";
            this.xrLabelNar.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelNar.SizeF = new System.Drawing.SizeF(449.9999F, 44.99998F);
            this.xrLabelNar.Text = "xrLabelNar";
            this.xrLabelNar.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.xrLabelNar.WordWrap = false;
            // 
            // xrLine38
            // 
            this.xrLine38.AnchorVertical = DevExpress.XtraReports.UI.VerticalAnchorStyles.Top;
            this.xrLine38.Dpi = 254F;
            this.xrLine38.LocationFloat = new DevExpress.Utils.PointFloat(667.3748F, 207.3999F);
            this.xrLine38.Name = "xrLine38";
            this.xrLine38.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.xrLine38.SizeF = new System.Drawing.SizeF(449.9999F, 5.080002F);
            // 
            // lblPodpisNar
            // 
            this.lblPodpisNar.Dpi = 254F;
            this.lblPodpisNar.Font = new System.Drawing.Font("Arial", 6F);
            this.lblPodpisNar.LocationFloat = new DevExpress.Utils.PointFloat(776.3751F, 216.3999F);
            this.lblPodpisNar.Name = "lblPodpisNar";
            this.lblPodpisNar.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblPodpisNar.SizeF = new System.Drawing.SizeF(232.9999F, 25F);
            this.lblPodpisNar.Text = "(ime in priimek, podpis)";
            // 
            // lblSestavil
            // 
            this.lblSestavil.CanGrow = false;
            this.lblSestavil.Dpi = 254F;
            this.lblSestavil.Font = new System.Drawing.Font("Arial", 8F);
            this.lblSestavil.LocationFloat = new DevExpress.Utils.PointFloat(25.4F, 30.4F);
            this.lblSestavil.Name = "lblSestavil";
            this.lblSestavil.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblSestavil.SizeF = new System.Drawing.SizeF(508F, 37F);
            this.lblSestavil.StylePriority.UseFont = false;
            this.lblSestavil.StylePriority.UseTextAlignment = false;
            this.lblSestavil.Text = "Sestavil:";
            this.lblSestavil.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            this.lblSestavil.WordWrap = false;
            // 
            // xrLabelSestavil
            // 
            this.xrLabelSestavil.CanGrow = false;
            this.xrLabelSestavil.Dpi = 254F;
            this.xrLabelSestavil.Font = new System.Drawing.Font("Arial", 10F);
            this.xrLabelSestavil.LocationFloat = new DevExpress.Utils.PointFloat(54.39999F, 159.4F);
            this.xrLabelSestavil.Name = "xrLabelSestavil";
            this.xrLabelSestavil.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelSestavil.SizeF = new System.Drawing.SizeF(450.0002F, 44.99998F);
            this.xrLabelSestavil.Text = "xrLabelSestavil";
            this.xrLabelSestavil.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.xrLabelSestavil.WordWrap = false;
            // 
            // xrLine37
            // 
            this.xrLine37.AnchorVertical = DevExpress.XtraReports.UI.VerticalAnchorStyles.Top;
            this.xrLine37.Dpi = 254F;
            this.xrLine37.LocationFloat = new DevExpress.Utils.PointFloat(54.39999F, 207.3999F);
            this.xrLine37.Name = "xrLine37";
            this.xrLine37.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.xrLine37.SizeF = new System.Drawing.SizeF(450.0002F, 5.080002F);
            // 
            // lblPodpis
            // 
            this.lblPodpis.Dpi = 254F;
            this.lblPodpis.Font = new System.Drawing.Font("Arial", 6F);
            this.lblPodpis.LocationFloat = new DevExpress.Utils.PointFloat(54.39999F, 216.3999F);
            this.lblPodpis.Name = "lblPodpis";
            this.lblPodpis.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblPodpis.SizeF = new System.Drawing.SizeF(449.0001F, 25F);
            this.lblPodpis.StylePriority.UseTextAlignment = false;
            this.lblPodpis.Text = "(ime in priimek, podpis)";
            this.lblPodpis.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            // 
            // xrLine7
            // 
            this.xrLine7.AnchorVertical = DevExpress.XtraReports.UI.VerticalAnchorStyles.Top;
            this.xrLine7.Dpi = 254F;
            this.xrLine7.LocationFloat = new DevExpress.Utils.PointFloat(0F, 249F);
            this.xrLine7.Name = "xrLine7";
            this.xrLine7.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.xrLine7.SizeF = new System.Drawing.SizeF(1785F, 5.080002F);
            // 
            // xrLine8
            // 
            this.xrLine8.AnchorVertical = DevExpress.XtraReports.UI.VerticalAnchorStyles.Top;
            this.xrLine8.Dpi = 254F;
            this.xrLine8.LocationFloat = new DevExpress.Utils.PointFloat(2F, 5F);
            this.xrLine8.Name = "xrLine8";
            this.xrLine8.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.xrLine8.SizeF = new System.Drawing.SizeF(1192F, 5.08F);
            // 
            // xrLine40
            // 
            this.xrLine40.Dpi = 254F;
            this.xrLine40.LineDirection = DevExpress.XtraReports.UI.LineDirection.Vertical;
            this.xrLine40.LocationFloat = new DevExpress.Utils.PointFloat(583.0001F, 8F);
            this.xrLine40.Name = "xrLine40";
            this.xrLine40.SizeF = new System.Drawing.SizeF(5.080017F, 246F);
            // 
            // line1
            // 
            this.line1.AnchorVertical = DevExpress.XtraReports.UI.VerticalAnchorStyles.Top;
            this.line1.Dpi = 254F;
            this.line1.LineDirection = DevExpress.XtraReports.UI.LineDirection.Vertical;
            this.line1.LocationFloat = new DevExpress.Utils.PointFloat(1191F, 7F);
            this.line1.Name = "line1";
            this.line1.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.line1.SizeF = new System.Drawing.SizeF(5.080078F, 246F);
            // 
            // line3
            // 
            this.line3.AnchorVertical = DevExpress.XtraReports.UI.VerticalAnchorStyles.Top;
            this.line3.Dpi = 254F;
            this.line3.LocationFloat = new DevExpress.Utils.PointFloat(1192F, 5F);
            this.line3.Name = "line3";
            this.line3.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.line3.SizeF = new System.Drawing.SizeF(595F, 5.08F);
            // 
            // lblPrenosStranStevilka
            // 
            this.lblPrenosStranStevilka.CanGrow = false;
            this.lblPrenosStranStevilka.Dpi = 254F;
            this.lblPrenosStranStevilka.Font = new System.Drawing.Font("Arial", 8F);
            this.lblPrenosStranStevilka.LocationFloat = new DevExpress.Utils.PointFloat(825F, 5.000074F);
            this.lblPrenosStranStevilka.Name = "lblPrenosStranStevilka";
            this.lblPrenosStranStevilka.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblPrenosStranStevilka.SizeF = new System.Drawing.SizeF(65F, 31.99998F);
            this.lblPrenosStranStevilka.StylePriority.UseFont = false;
            this.lblPrenosStranStevilka.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            this.lblPrenosStranStevilka.WordWrap = false;
            // 
            // lblPrenosNaStran
            // 
            this.lblPrenosNaStran.CanGrow = false;
            this.lblPrenosNaStran.Dpi = 254F;
            this.lblPrenosNaStran.Font = new System.Drawing.Font("Arial", 8F);
            this.lblPrenosNaStran.LocationFloat = new DevExpress.Utils.PointFloat(600F, 5.000074F);
            this.lblPrenosNaStran.Name = "lblPrenosNaStran";
            this.lblPrenosNaStran.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblPrenosNaStran.SizeF = new System.Drawing.SizeF(219.9999F, 31.99998F);
            this.lblPrenosNaStran.StylePriority.UseFont = false;
            this.lblPrenosNaStran.StylePriority.UseTextAlignment = false;
            this.lblPrenosNaStran.Text = "Prenos na stran: ";
            this.lblPrenosNaStran.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblPrenosNaStran.WordWrap = false;
            // 
            // objectDataSource1
            // 
            this.objectDataSource1.DataSourceType = null;
            this.objectDataSource1.Name = "objectDataSource1";
            // 
            // DetailReport
            // 
            this.DetailReport.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail1,
            this.GroupHeader1,
            this.GroupHeader2,
            this.GroupFooter1,
            this.GroupFooter2});
            this.DetailReport.DataMember = "lPrt_NivoNivoKol";
            this.DetailReport.DataSource = this.objectDataSource3;
            this.DetailReport.Dpi = 254F;
            this.DetailReport.Level = 0;
            this.DetailReport.Name = "DetailReport";
            // 
            // Detail1
            // 
            this.Detail1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabel1,
            this.txtKol_Calc_Result,
            this.xrLabel3,
            this.xrLabel2,
            this.xrLabel4});
            this.Detail1.Dpi = 254F;
            this.Detail1.HeightF = 50.02449F;
            this.Detail1.HierarchyPrintOptions.Indent = 50.8F;
            this.Detail1.KeepTogether = true;
            this.Detail1.Name = "Detail1";
            this.Detail1.StylePriority.UseTextAlignment = false;
            this.Detail1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomJustify;
            this.Detail1.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.Detail1_BeforePrint);
            this.Detail1.AfterPrint += new System.EventHandler(this.Detail1_AfterPrint);
            // 
            // xrLabel1
            // 
            this.xrLabel1.Dpi = 254F;
            this.xrLabel1.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Kol_Sif]")});
            this.xrLabel1.Font = new System.Drawing.Font("Arial", 8F);
            this.xrLabel1.LocationFloat = new DevExpress.Utils.PointFloat(22.99988F, 5F);
            this.xrLabel1.Multiline = true;
            this.xrLabel1.Name = "xrLabel1";
            this.xrLabel1.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel1.SizeF = new System.Drawing.SizeF(88.2873F, 40.005F);
            this.xrLabel1.StylePriority.UseFont = false;
            this.xrLabel1.Text = "xrLabel1";
            // 
            // txtKol_Calc_Result
            // 
            this.txtKol_Calc_Result.Dpi = 254F;
            this.txtKol_Calc_Result.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Kol_Calc_Result]")});
            this.txtKol_Calc_Result.Font = new System.Drawing.Font("Arial", 8F);
            this.txtKol_Calc_Result.LocationFloat = new DevExpress.Utils.PointFloat(1207F, 5.000018F);
            this.txtKol_Calc_Result.Multiline = true;
            this.txtKol_Calc_Result.Name = "txtKol_Calc_Result";
            this.txtKol_Calc_Result.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.txtKol_Calc_Result.SizeF = new System.Drawing.SizeF(280F, 40.005F);
            this.txtKol_Calc_Result.StylePriority.UseFont = false;
            this.txtKol_Calc_Result.StylePriority.UseTextAlignment = false;
            this.txtKol_Calc_Result.Text = "xrLabel1";
            this.txtKol_Calc_Result.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // xrLabel3
            // 
            this.xrLabel3.Dpi = 254F;
            this.xrLabel3.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Kol_Calc_Formula]")});
            this.xrLabel3.Font = new System.Drawing.Font("Arial", 8F);
            this.xrLabel3.LocationFloat = new DevExpress.Utils.PointFloat(647.9998F, 5F);
            this.xrLabel3.Multiline = true;
            this.xrLabel3.Name = "xrLabel3";
            this.xrLabel3.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel3.SizeF = new System.Drawing.SizeF(541.0001F, 40.005F);
            this.xrLabel3.StylePriority.UseFont = false;
            this.xrLabel3.Text = "xrLabel1";
            // 
            // xrLabel2
            // 
            this.xrLabel2.Dpi = 254F;
            this.xrLabel2.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Kol_Opom]")});
            this.xrLabel2.Font = new System.Drawing.Font("Arial", 8F);
            this.xrLabel2.LocationFloat = new DevExpress.Utils.PointFloat(112.9999F, 5F);
            this.xrLabel2.Multiline = true;
            this.xrLabel2.Name = "xrLabel2";
            this.xrLabel2.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel2.SizeF = new System.Drawing.SizeF(531.3128F, 40.005F);
            this.xrLabel2.StylePriority.UseFont = false;
            this.xrLabel2.Text = "xrLabel1";
            // 
            // xrLabel4
            // 
            this.xrLabel4.Dpi = 254F;
            this.xrLabel4.Font = new System.Drawing.Font("Arial", 8F);
            this.xrLabel4.LocationFloat = new DevExpress.Utils.PointFloat(1502F, 5.000018F);
            this.xrLabel4.Multiline = true;
            this.xrLabel4.Name = "xrLabel4";
            this.xrLabel4.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel4.SizeF = new System.Drawing.SizeF(280F, 40.005F);
            this.xrLabel4.StylePriority.UseFont = false;
            this.xrLabel4.StylePriority.UseTextAlignment = false;
            this.xrLabel4.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.xrLabel4.TextFormatString = "{0:n2}";
            // 
            // GroupHeader1
            // 
            this.GroupHeader1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.txtPrenosSStrani,
            this.lblPrenosSStrani,
            this.lblSkiceIzmereIzracuni,
            this.xrLine2,
            this.xrLine12,
            this.xrLine11,
            this.xrLine6,
            this.xrLine5,
            this.xrLine3,
            this.lblObjekt,
            this.xrLabelObjekt,
            this.lblObracNacrt,
            this.lblPriloga,
            this.lblEM,
            this.xrLabel41,
            this.xrLabel42,
            this.lblPredracKol,
            this.lblCenaEnota,
            this.xrLabelCena,
            this.xrLabel16,
            this.lblObracKol,
            this.xrLabel15,
            this.xrLabelStrMst,
            this.lblStrm,
            this.lblWBS,
            this.xrLabel9,
            this.xrLabel12,
            this.lblPredracPostavka,
            this.xrLabel49,
            this.xrLabelNivo,
            this.lblOpisDelPostavka,
            this.xrLine1,
            this.lblNaslov,
            this.label2,
            this.lblStran,
            this.txtTrenutnaStran});
            this.GroupHeader1.Dpi = 254F;
            this.GroupHeader1.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("WBSOpis", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            this.GroupHeader1.HeightF = 489.2546F;
            this.GroupHeader1.Level = 1;
            this.GroupHeader1.Name = "GroupHeader1";
            this.GroupHeader1.PageBreak = DevExpress.XtraReports.UI.PageBreak.AfterBand;
            this.GroupHeader1.RepeatEveryPage = true;
            this.GroupHeader1.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.GroupHeader1_BeforePrint);
            // 
            // txtPrenosSStrani
            // 
            this.txtPrenosSStrani.CanGrow = false;
            this.txtPrenosSStrani.Dpi = 254F;
            this.txtPrenosSStrani.Font = new System.Drawing.Font("Arial", 8F);
            this.txtPrenosSStrani.LocationFloat = new DevExpress.Utils.PointFloat(815.0001F, 445.0001F);
            this.txtPrenosSStrani.Name = "txtPrenosSStrani";
            this.txtPrenosSStrani.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.txtPrenosSStrani.SizeF = new System.Drawing.SizeF(104.9999F, 31.99997F);
            this.txtPrenosSStrani.StylePriority.UseFont = false;
            this.txtPrenosSStrani.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            this.txtPrenosSStrani.WordWrap = false;
            // 
            // lblPrenosSStrani
            // 
            this.lblPrenosSStrani.CanGrow = false;
            this.lblPrenosSStrani.Dpi = 254F;
            this.lblPrenosSStrani.Font = new System.Drawing.Font("Arial", 8F);
            this.lblPrenosSStrani.LocationFloat = new DevExpress.Utils.PointFloat(584.9999F, 445.0001F);
            this.lblPrenosSStrani.Name = "lblPrenosSStrani";
            this.lblPrenosSStrani.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblPrenosSStrani.SizeF = new System.Drawing.SizeF(220.0001F, 31.99997F);
            this.lblPrenosSStrani.StylePriority.UseFont = false;
            this.lblPrenosSStrani.Text = "Prenos s strani:";
            this.lblPrenosSStrani.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            this.lblPrenosSStrani.WordWrap = false;
            // 
            // lblSkiceIzmereIzracuni
            // 
            this.lblSkiceIzmereIzracuni.CanGrow = false;
            this.lblSkiceIzmereIzracuni.Dpi = 254F;
            this.lblSkiceIzmereIzracuni.Font = new System.Drawing.Font("Arial", 8F);
            this.lblSkiceIzmereIzracuni.LocationFloat = new DevExpress.Utils.PointFloat(24.99998F, 445.0001F);
            this.lblSkiceIzmereIzracuni.Name = "lblSkiceIzmereIzracuni";
            this.lblSkiceIzmereIzracuni.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblSkiceIzmereIzracuni.SizeF = new System.Drawing.SizeF(300F, 31.99997F);
            this.lblSkiceIzmereIzracuni.StylePriority.UseFont = false;
            this.lblSkiceIzmereIzracuni.Text = "Skice, izmere, izračuni:";
            this.lblSkiceIzmereIzracuni.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            this.lblSkiceIzmereIzracuni.WordWrap = false;
            // 
            // xrLine2
            // 
            this.xrLine2.Dpi = 254F;
            this.xrLine2.LineDirection = DevExpress.XtraReports.UI.LineDirection.Vertical;
            this.xrLine2.LocationFloat = new DevExpress.Utils.PointFloat(376.8403F, 70.63149F);
            this.xrLine2.Name = "xrLine2";
            this.xrLine2.SizeF = new System.Drawing.SizeF(5.080017F, 364.0882F);
            // 
            // xrLine12
            // 
            this.xrLine12.Dpi = 254F;
            this.xrLine12.LineDirection = DevExpress.XtraReports.UI.LineDirection.Vertical;
            this.xrLine12.LocationFloat = new DevExpress.Utils.PointFloat(890.9203F, 317.7588F);
            this.xrLine12.Name = "xrLine12";
            this.xrLine12.SizeF = new System.Drawing.SizeF(5.079956F, 116.961F);
            // 
            // xrLine11
            // 
            this.xrLine11.Dpi = 254F;
            this.xrLine11.LineDirection = DevExpress.XtraReports.UI.LineDirection.Vertical;
            this.xrLine11.LocationFloat = new DevExpress.Utils.PointFloat(583.0001F, 317.7588F);
            this.xrLine11.Name = "xrLine11";
            this.xrLine11.SizeF = new System.Drawing.SizeF(5.080017F, 116.961F);
            // 
            // xrLine6
            // 
            this.xrLine6.Dpi = 254F;
            this.xrLine6.LocationFloat = new DevExpress.Utils.PointFloat(2.00004F, 317.7588F);
            this.xrLine6.Name = "xrLine6";
            this.xrLine6.SizeF = new System.Drawing.SizeF(1788.08F, 5.079987F);
            // 
            // xrLine5
            // 
            this.xrLine5.Dpi = 254F;
            this.xrLine5.LocationFloat = new DevExpress.Utils.PointFloat(1.999999F, 192.6397F);
            this.xrLine5.Name = "xrLine5";
            this.xrLine5.SizeF = new System.Drawing.SizeF(379.9203F, 5.080002F);
            // 
            // xrLine3
            // 
            this.xrLine3.Dpi = 254F;
            this.xrLine3.LocationFloat = new DevExpress.Utils.PointFloat(0F, 65.5434F);
            this.xrLine3.Name = "xrLine3";
            this.xrLine3.SizeF = new System.Drawing.SizeF(1790.08F, 5.088135F);
            // 
            // lblObjekt
            // 
            this.lblObjekt.CanGrow = false;
            this.lblObjekt.Dpi = 254F;
            this.lblObjekt.Font = new System.Drawing.Font("Arial", 8F);
            this.lblObjekt.LocationFloat = new DevExpress.Utils.PointFloat(14.00028F, 76.71966F);
            this.lblObjekt.Multiline = true;
            this.lblObjekt.Name = "lblObjekt";
            this.lblObjekt.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblObjekt.SizeF = new System.Drawing.SizeF(278.9999F, 38.00001F);
            this.lblObjekt.StylePriority.UseFont = false;
            this.lblObjekt.Text = "Objekt";
            this.lblObjekt.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            this.lblObjekt.WordWrap = false;
            // 
            // xrLabelObjekt
            // 
            this.xrLabelObjekt.AnchorVertical = DevExpress.XtraReports.UI.VerticalAnchorStyles.Top;
            this.xrLabelObjekt.CanGrow = false;
            this.xrLabelObjekt.Dpi = 254F;
            this.xrLabelObjekt.Font = new System.Drawing.Font("Arial", 8F);
            this.xrLabelObjekt.LocationFloat = new DevExpress.Utils.PointFloat(13.00029F, 117.7197F);
            this.xrLabelObjekt.Name = "xrLabelObjekt";
            this.xrLabelObjekt.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelObjekt.SizeF = new System.Drawing.SizeF(354F, 72.99999F);
            this.xrLabelObjekt.StylePriority.UseFont = false;
            this.xrLabelObjekt.Text = "xrLabelObjekt";
            // 
            // lblObracNacrt
            // 
            this.lblObracNacrt.CanGrow = false;
            this.lblObracNacrt.Dpi = 254F;
            this.lblObracNacrt.Font = new System.Drawing.Font("Arial", 8F);
            this.lblObracNacrt.LocationFloat = new DevExpress.Utils.PointFloat(14.00028F, 197.7197F);
            this.lblObracNacrt.Multiline = true;
            this.lblObracNacrt.Name = "lblObracNacrt";
            this.lblObracNacrt.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblObracNacrt.SizeF = new System.Drawing.SizeF(278.9999F, 31.99998F);
            this.lblObracNacrt.StylePriority.UseFont = false;
            this.lblObracNacrt.Text = "Obračunski načrt";
            this.lblObracNacrt.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            this.lblObracNacrt.WordWrap = false;
            // 
            // lblPriloga
            // 
            this.lblPriloga.CanGrow = false;
            this.lblPriloga.Dpi = 254F;
            this.lblPriloga.Font = new System.Drawing.Font("Arial", 8F);
            this.lblPriloga.LocationFloat = new DevExpress.Utils.PointFloat(14.00028F, 325.8388F);
            this.lblPriloga.Multiline = true;
            this.lblPriloga.Name = "lblPriloga";
            this.lblPriloga.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblPriloga.SizeF = new System.Drawing.SizeF(278.9999F, 32.00003F);
            this.lblPriloga.StylePriority.UseFont = false;
            this.lblPriloga.Text = "Priloga";
            this.lblPriloga.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            this.lblPriloga.WordWrap = false;
            // 
            // lblEM
            // 
            this.lblEM.CanGrow = false;
            this.lblEM.Dpi = 254F;
            this.lblEM.Font = new System.Drawing.Font("Arial", 8F);
            this.lblEM.LocationFloat = new DevExpress.Utils.PointFloat(387.0002F, 323.8388F);
            this.lblEM.Multiline = true;
            this.lblEM.Name = "lblEM";
            this.lblEM.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblEM.SizeF = new System.Drawing.SizeF(193.9999F, 40F);
            this.lblEM.StylePriority.UseFont = false;
            this.lblEM.StylePriority.UseTextAlignment = false;
            this.lblEM.Text = "Enota mere";
            this.lblEM.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            this.lblEM.WordWrap = false;
            // 
            // xrLabel41
            // 
            this.xrLabel41.CanGrow = false;
            this.xrLabel41.Dpi = 254F;
            this.xrLabel41.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[MerEnota]")});
            this.xrLabel41.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
            this.xrLabel41.LocationFloat = new DevExpress.Utils.PointFloat(387.0002F, 393.7196F);
            this.xrLabel41.Name = "xrLabel41";
            this.xrLabel41.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel41.SizeF = new System.Drawing.SizeF(191F, 40F);
            this.xrLabel41.StylePriority.UseFont = false;
            this.xrLabel41.Text = "xrLabel41";
            this.xrLabel41.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.xrLabel41.WordWrap = false;
            // 
            // xrLabel42
            // 
            this.xrLabel42.CanGrow = false;
            this.xrLabel42.Dpi = 254F;
            this.xrLabel42.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Kol]")});
            this.xrLabel42.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
            this.xrLabel42.LocationFloat = new DevExpress.Utils.PointFloat(598.0003F, 393.7196F);
            this.xrLabel42.Name = "xrLabel42";
            this.xrLabel42.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel42.SizeF = new System.Drawing.SizeF(281F, 40F);
            this.xrLabel42.StylePriority.UseFont = false;
            this.xrLabel42.Text = "xrLabel42";
            this.xrLabel42.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.xrLabel42.TextFormatString = "{0:n2}";
            this.xrLabel42.WordWrap = false;
            // 
            // lblPredracKol
            // 
            this.lblPredracKol.CanGrow = false;
            this.lblPredracKol.Dpi = 254F;
            this.lblPredracKol.Font = new System.Drawing.Font("Arial", 8F);
            this.lblPredracKol.LocationFloat = new DevExpress.Utils.PointFloat(597.0004F, 323.8388F);
            this.lblPredracKol.Multiline = true;
            this.lblPredracKol.Name = "lblPredracKol";
            this.lblPredracKol.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblPredracKol.SizeF = new System.Drawing.SizeF(274.9999F, 40F);
            this.lblPredracKol.StylePriority.UseFont = false;
            this.lblPredracKol.StylePriority.UseTextAlignment = false;
            this.lblPredracKol.Text = "Predrač. količina:";
            this.lblPredracKol.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            this.lblPredracKol.WordWrap = false;
            // 
            // lblCenaEnota
            // 
            this.lblCenaEnota.CanGrow = false;
            this.lblCenaEnota.Dpi = 254F;
            this.lblCenaEnota.Font = new System.Drawing.Font("Arial", 8F);
            this.lblCenaEnota.LocationFloat = new DevExpress.Utils.PointFloat(901.0002F, 323.8388F);
            this.lblCenaEnota.Multiline = true;
            this.lblCenaEnota.Name = "lblCenaEnota";
            this.lblCenaEnota.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblCenaEnota.SizeF = new System.Drawing.SizeF(289.9999F, 40F);
            this.lblCenaEnota.StylePriority.UseFont = false;
            this.lblCenaEnota.StylePriority.UseTextAlignment = false;
            this.lblCenaEnota.Text = "Cena za enoto";
            this.lblCenaEnota.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            this.lblCenaEnota.WordWrap = false;
            // 
            // xrLabelCena
            // 
            this.xrLabelCena.CanGrow = false;
            this.xrLabelCena.Dpi = 254F;
            this.xrLabelCena.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
            this.xrLabelCena.LocationFloat = new DevExpress.Utils.PointFloat(901.0002F, 392.7195F);
            this.xrLabelCena.Name = "xrLabelCena";
            this.xrLabelCena.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelCena.SizeF = new System.Drawing.SizeF(290.9999F, 40F);
            this.xrLabelCena.StylePriority.UseFont = false;
            this.xrLabelCena.Text = "xrLabelCena";
            this.xrLabelCena.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            this.xrLabelCena.TextFormatString = "{0:n2}";
            this.xrLabelCena.WordWrap = false;
            // 
            // xrLabel16
            // 
            this.xrLabel16.CanGrow = false;
            this.xrLabel16.Dpi = 254F;
            this.xrLabel16.Font = new System.Drawing.Font("Arial", 8F);
            this.xrLabel16.LocationFloat = new DevExpress.Utils.PointFloat(1207F, 371.7196F);
            this.xrLabel16.Multiline = true;
            this.xrLabel16.Name = "xrLabel16";
            this.xrLabel16.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel16.SizeF = new System.Drawing.SizeF(280F, 42F);
            this.xrLabel16.StylePriority.UseFont = false;
            this.xrLabel16.StylePriority.UseTextAlignment = false;
            this.xrLabel16.Text = "Mesečna";
            this.xrLabel16.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.xrLabel16.WordWrap = false;
            // 
            // lblObracKol
            // 
            this.lblObracKol.CanGrow = false;
            this.lblObracKol.Dpi = 254F;
            this.lblObracKol.Font = new System.Drawing.Font("Arial", 8F);
            this.lblObracKol.LocationFloat = new DevExpress.Utils.PointFloat(1207F, 322.8388F);
            this.lblObracKol.Multiline = true;
            this.lblObracKol.Name = "lblObracKol";
            this.lblObracKol.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblObracKol.SizeF = new System.Drawing.SizeF(549F, 42F);
            this.lblObracKol.StylePriority.UseFont = false;
            this.lblObracKol.Text = "Obračunska količina";
            this.lblObracKol.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            this.lblObracKol.WordWrap = false;
            // 
            // xrLabel15
            // 
            this.xrLabel15.CanGrow = false;
            this.xrLabel15.Dpi = 254F;
            this.xrLabel15.Font = new System.Drawing.Font("Arial", 8F);
            this.xrLabel15.LocationFloat = new DevExpress.Utils.PointFloat(1502F, 371.7196F);
            this.xrLabel15.Multiline = true;
            this.xrLabel15.Name = "xrLabel15";
            this.xrLabel15.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel15.SizeF = new System.Drawing.SizeF(283.0002F, 40F);
            this.xrLabel15.StylePriority.UseFont = false;
            this.xrLabel15.StylePriority.UseTextAlignment = false;
            this.xrLabel15.Text = "Skupna";
            this.xrLabel15.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.xrLabel15.WordWrap = false;
            // 
            // xrLabelStrMst
            // 
            this.xrLabelStrMst.CanGrow = false;
            this.xrLabelStrMst.Dpi = 254F;
            this.xrLabelStrMst.Font = new System.Drawing.Font("Arial", 8F);
            this.xrLabelStrMst.LocationFloat = new DevExpress.Utils.PointFloat(1466F, 266.7195F);
            this.xrLabelStrMst.Name = "xrLabelStrMst";
            this.xrLabelStrMst.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelStrMst.SizeF = new System.Drawing.SizeF(317.9999F, 40F);
            this.xrLabelStrMst.StylePriority.UseFont = false;
            this.xrLabelStrMst.Text = "xrLabelStrMst";
            // 
            // lblStrm
            // 
            this.lblStrm.CanGrow = false;
            this.lblStrm.Dpi = 254F;
            this.lblStrm.Font = new System.Drawing.Font("Arial", 8F);
            this.lblStrm.LocationFloat = new DevExpress.Utils.PointFloat(1207F, 266.7195F);
            this.lblStrm.Multiline = true;
            this.lblStrm.Name = "lblStrm";
            this.lblStrm.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblStrm.SizeF = new System.Drawing.SizeF(246F, 40F);
            this.lblStrm.StylePriority.UseFont = false;
            this.lblStrm.Text = "Stroškovno mesto";
            this.lblStrm.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            this.lblStrm.WordWrap = false;
            // 
            // lblWBS
            // 
            this.lblWBS.CanGrow = false;
            this.lblWBS.Dpi = 254F;
            this.lblWBS.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblWBS.LocationFloat = new DevExpress.Utils.PointFloat(1234F, 202.7197F);
            this.lblWBS.Multiline = true;
            this.lblWBS.Name = "lblWBS";
            this.lblWBS.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblWBS.SizeF = new System.Drawing.SizeF(103F, 42F);
            this.lblWBS.StylePriority.UseFont = false;
            this.lblWBS.StylePriority.UseTextAlignment = false;
            this.lblWBS.Text = "WBS:";
            this.lblWBS.TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomLeft;
            this.lblWBS.WordWrap = false;
            // 
            // xrLabel9
            // 
            this.xrLabel9.CanGrow = false;
            this.xrLabel9.Dpi = 254F;
            this.xrLabel9.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[WBSOpis]")});
            this.xrLabel9.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.xrLabel9.LocationFloat = new DevExpress.Utils.PointFloat(1339F, 201.7197F);
            this.xrLabel9.Name = "xrLabel9";
            this.xrLabel9.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel9.SizeF = new System.Drawing.SizeF(423.0002F, 43F);
            this.xrLabel9.StylePriority.UseFont = false;
            this.xrLabel9.StylePriority.UseTextAlignment = false;
            this.xrLabel9.Text = "xrLabel6";
            this.xrLabel9.TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomLeft;
            // 
            // xrLabel12
            // 
            this.xrLabel12.CanGrow = false;
            this.xrLabel12.Dpi = 254F;
            this.xrLabel12.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[KrOpis]")});
            this.xrLabel12.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.xrLabel12.LocationFloat = new DevExpress.Utils.PointFloat(1234F, 131.7197F);
            this.xrLabel12.Name = "xrLabel12";
            this.xrLabel12.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel12.SizeF = new System.Drawing.SizeF(528.0002F, 62.00002F);
            this.xrLabel12.StylePriority.UseFont = false;
            this.xrLabel12.Text = "xrLabel11";
            this.xrLabel12.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            // 
            // lblPredracPostavka
            // 
            this.lblPredracPostavka.CanGrow = false;
            this.lblPredracPostavka.Dpi = 254F;
            this.lblPredracPostavka.Font = new System.Drawing.Font("Arial", 8F);
            this.lblPredracPostavka.LocationFloat = new DevExpress.Utils.PointFloat(1207F, 83.71967F);
            this.lblPredracPostavka.Multiline = true;
            this.lblPredracPostavka.Name = "lblPredracPostavka";
            this.lblPredracPostavka.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblPredracPostavka.SizeF = new System.Drawing.SizeF(553.0002F, 28F);
            this.lblPredracPostavka.StylePriority.UseFont = false;
            this.lblPredracPostavka.Text = "Predračunska postavka";
            this.lblPredracPostavka.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            this.lblPredracPostavka.WordWrap = false;
            // 
            // xrLabel49
            // 
            this.xrLabel49.CanGrow = false;
            this.xrLabel49.Dpi = 254F;
            this.xrLabel49.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[OrgOpis]")});
            this.xrLabel49.Font = new System.Drawing.Font("Arial", 8F);
            this.xrLabel49.LocationFloat = new DevExpress.Utils.PointFloat(388.0002F, 145.7196F);
            this.xrLabel49.Name = "xrLabel49";
            this.xrLabel49.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel49.SizeF = new System.Drawing.SizeF(802.9999F, 164F);
            this.xrLabel49.Text = "xrLabel49";
            this.xrLabel49.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabelNivo
            // 
            this.xrLabelNivo.CanGrow = false;
            this.xrLabelNivo.Dpi = 254F;
            this.xrLabelNivo.Font = new System.Drawing.Font("Arial", 8F);
            this.xrLabelNivo.LocationFloat = new DevExpress.Utils.PointFloat(387.0002F, 108.7197F);
            this.xrLabelNivo.Name = "xrLabelNivo";
            this.xrLabelNivo.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelNivo.SizeF = new System.Drawing.SizeF(803.9996F, 35.00004F);
            this.xrLabelNivo.Text = "xrLabelNivo";
            // 
            // lblOpisDelPostavka
            // 
            this.lblOpisDelPostavka.CanGrow = false;
            this.lblOpisDelPostavka.Dpi = 254F;
            this.lblOpisDelPostavka.Font = new System.Drawing.Font("Arial", 8F);
            this.lblOpisDelPostavka.LocationFloat = new DevExpress.Utils.PointFloat(387.0002F, 75.71969F);
            this.lblOpisDelPostavka.Name = "lblOpisDelPostavka";
            this.lblOpisDelPostavka.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblOpisDelPostavka.SizeF = new System.Drawing.SizeF(592.0002F, 31.99998F);
            this.lblOpisDelPostavka.StylePriority.UseFont = false;
            this.lblOpisDelPostavka.Text = "Opis del - postavka";
            this.lblOpisDelPostavka.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            this.lblOpisDelPostavka.WordWrap = false;
            // 
            // xrLine1
            // 
            this.xrLine1.Dpi = 254F;
            this.xrLine1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 433.7197F);
            this.xrLine1.Name = "xrLine1";
            this.xrLine1.SizeF = new System.Drawing.SizeF(1790.08F, 5.088135F);
            // 
            // lblNaslov
            // 
            this.lblNaslov.CanGrow = false;
            this.lblNaslov.Dpi = 254F;
            this.lblNaslov.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.lblNaslov.LocationFloat = new DevExpress.Utils.PointFloat(304.8747F, 0F);
            this.lblNaslov.Multiline = true;
            this.lblNaslov.Name = "lblNaslov";
            this.lblNaslov.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblNaslov.SizeF = new System.Drawing.SizeF(542.9999F, 56.00002F);
            this.lblNaslov.StylePriority.UseFont = false;
            this.lblNaslov.StylePriority.UseTextAlignment = false;
            this.lblNaslov.Text = "OBRAČUNSKI LIST št.";
            this.lblNaslov.TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomLeft;
            this.lblNaslov.WordWrap = false;
            // 
            // label2
            // 
            this.label2.CanGrow = false;
            this.label2.Dpi = 254F;
            this.label2.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
            this.label2.LocationFloat = new DevExpress.Utils.PointFloat(847.8748F, 0F);
            this.label2.Multiline = true;
            this.label2.Name = "label2";
            this.label2.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label2.SizeF = new System.Drawing.SizeF(305.0002F, 56.00002F);
            this.label2.StylePriority.UseFont = false;
            this.label2.StylePriority.UseTextAlignment = false;
            this.label2.Text = ".......................................";
            this.label2.TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomLeft;
            this.label2.WordWrap = false;
            // 
            // lblStran
            // 
            this.lblStran.CanGrow = false;
            this.lblStran.Dpi = 254F;
            this.lblStran.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.lblStran.LocationFloat = new DevExpress.Utils.PointFloat(1154.875F, 0F);
            this.lblStran.Multiline = true;
            this.lblStran.Name = "lblStran";
            this.lblStran.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblStran.SizeF = new System.Drawing.SizeF(132F, 56.00002F);
            this.lblStran.StylePriority.UseFont = false;
            this.lblStran.StylePriority.UseTextAlignment = false;
            this.lblStran.Text = "stran";
            this.lblStran.TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomLeft;
            this.lblStran.WordWrap = false;
            // 
            // txtTrenutnaStran
            // 
            this.txtTrenutnaStran.CanGrow = false;
            this.txtTrenutnaStran.Dpi = 254F;
            this.txtTrenutnaStran.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.txtTrenutnaStran.LocationFloat = new DevExpress.Utils.PointFloat(1289.875F, 0F);
            this.txtTrenutnaStran.Multiline = true;
            this.txtTrenutnaStran.Name = "txtTrenutnaStran";
            this.txtTrenutnaStran.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.txtTrenutnaStran.SizeF = new System.Drawing.SizeF(95.125F, 56.00002F);
            this.txtTrenutnaStran.StylePriority.UseFont = false;
            this.txtTrenutnaStran.StylePriority.UseTextAlignment = false;
            this.txtTrenutnaStran.TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomLeft;
            this.txtTrenutnaStran.WordWrap = false;
            // 
            // GroupHeader2
            // 
            this.GroupHeader2.Dpi = 254F;
            this.GroupHeader2.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("Kol_BLB_Obdo", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            this.GroupHeader2.HeightF = 6.65011F;
            this.GroupHeader2.Name = "GroupHeader2";
            this.GroupHeader2.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.GroupHeader2_BeforePrint);
            // 
            // GroupFooter1
            // 
            this.GroupFooter1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLine4,
            this.lblSkupaj,
            this.xrLabel17,
            this.xrSumSkupaj,
            this.xrSumaMesecna});
            this.GroupFooter1.Dpi = 254F;
            this.GroupFooter1.HeightF = 76.83024F;
            this.GroupFooter1.Name = "GroupFooter1";
            this.GroupFooter1.StylePriority.UseTextAlignment = false;
            this.GroupFooter1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomJustify;
            this.GroupFooter1.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.GroupFooter1_BeforePrint);
            // 
            // xrLine4
            // 
            this.xrLine4.Dpi = 254F;
            this.xrLine4.LocationFloat = new DevExpress.Utils.PointFloat(25.39997F, 3.194518F);
            this.xrLine4.Name = "xrLine4";
            this.xrLine4.SizeF = new System.Drawing.SizeF(1756.6F, 8.12967F);
            // 
            // lblSkupaj
            // 
            this.lblSkupaj.Dpi = 254F;
            this.lblSkupaj.Font = new System.Drawing.Font("Arial", 8F);
            this.lblSkupaj.LocationFloat = new DevExpress.Utils.PointFloat(776.3751F, 11.32416F);
            this.lblSkupaj.Multiline = true;
            this.lblSkupaj.Name = "lblSkupaj";
            this.lblSkupaj.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblSkupaj.SizeF = new System.Drawing.SizeF(232.9999F, 40.005F);
            this.lblSkupaj.StylePriority.UseFont = false;
            this.lblSkupaj.StylePriority.UseTextAlignment = false;
            this.lblSkupaj.Text = "Skupaj";
            this.lblSkupaj.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // xrLabel17
            // 
            this.xrLabel17.Dpi = 254F;
            this.xrLabel17.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Kol_BLB_Obdo]")});
            this.xrLabel17.Font = new System.Drawing.Font("Arial", 8F);
            this.xrLabel17.LocationFloat = new DevExpress.Utils.PointFloat(1027.905F, 11.32416F);
            this.xrLabel17.Multiline = true;
            this.xrLabel17.Name = "xrLabel17";
            this.xrLabel17.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel17.SizeF = new System.Drawing.SizeF(163.0948F, 40.005F);
            this.xrLabel17.StylePriority.UseFont = false;
            this.xrLabel17.StylePriority.UseTextAlignment = false;
            this.xrLabel17.Text = "xrLabel1";
            this.xrLabel17.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrSumSkupaj
            // 
            this.xrSumSkupaj.Dpi = 254F;
            this.xrSumSkupaj.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
            this.xrSumSkupaj.LocationFloat = new DevExpress.Utils.PointFloat(1502F, 11.32416F);
            this.xrSumSkupaj.Multiline = true;
            this.xrSumSkupaj.Name = "xrSumSkupaj";
            this.xrSumSkupaj.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrSumSkupaj.SizeF = new System.Drawing.SizeF(280F, 40.005F);
            this.xrSumSkupaj.StylePriority.UseFont = false;
            this.xrSumSkupaj.StylePriority.UseTextAlignment = false;
            this.xrSumSkupaj.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.xrSumSkupaj.TextFormatString = "{0:n2}";
            // 
            // xrSumaMesecna
            // 
            this.xrSumaMesecna.Dpi = 254F;
            this.xrSumaMesecna.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "sumSum([Kol_Calc_Result])")});
            this.xrSumaMesecna.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
            this.xrSumaMesecna.LocationFloat = new DevExpress.Utils.PointFloat(1207F, 11.32416F);
            this.xrSumaMesecna.Multiline = true;
            this.xrSumaMesecna.Name = "xrSumaMesecna";
            this.xrSumaMesecna.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrSumaMesecna.SizeF = new System.Drawing.SizeF(280F, 40.005F);
            this.xrSumaMesecna.StylePriority.UseFont = false;
            this.xrSumaMesecna.StylePriority.UseTextAlignment = false;
            xrSummary1.Running = DevExpress.XtraReports.UI.SummaryRunning.Group;
            this.xrSumaMesecna.Summary = xrSummary1;
            this.xrSumaMesecna.Text = "xrLabel1";
            this.xrSumaMesecna.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // GroupFooter2
            // 
            this.GroupFooter2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.lblPrenosStranStevilka,
            this.lblPrenosNaStran});
            this.GroupFooter2.Dpi = 254F;
            this.GroupFooter2.HeightF = 46.99998F;
            this.GroupFooter2.KeepTogether = true;
            this.GroupFooter2.Level = 1;
            this.GroupFooter2.Name = "GroupFooter2";
            this.GroupFooter2.PrintAtBottom = true;
            this.GroupFooter2.RepeatEveryPage = true;
            this.GroupFooter2.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.GroupFooter2_BeforePrint);
            this.GroupFooter2.AfterPrint += new System.EventHandler(this.GroupFooter2_AfterPrint);
            // 
            // objectDataSource3
            // 
            this.objectDataSource3.DataSourceType = null;
            this.objectDataSource3.Name = "objectDataSource3";
            // 
            // objectDataSource2
            // 
            this.objectDataSource2.DataSourceType = null;
            this.objectDataSource2.Name = "objectDataSource2";
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLine17,
            this.xrLine10,
            this.xrLine15,
            this.xrLine14});
            this.PageHeader.Dpi = 254F;
            this.PageHeader.HeightF = 2924F;
            this.PageHeader.Name = "PageHeader";
            this.PageHeader.PrintAcrossBands = true;
            this.PageHeader.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.PageHeader_BeforePrint);
            // 
            // xrLine17
            // 
            this.xrLine17.Dpi = 254F;
            this.xrLine17.LineDirection = DevExpress.XtraReports.UI.LineDirection.Vertical;
            this.xrLine17.LocationFloat = new DevExpress.Utils.PointFloat(1487F, 317.76F);
            this.xrLine17.Name = "xrLine17";
            this.xrLine17.SizeF = new System.Drawing.SizeF(5.120972F, 2367.24F);
            // 
            // xrLine10
            // 
            this.xrLine10.Dpi = 254F;
            this.xrLine10.LineDirection = DevExpress.XtraReports.UI.LineDirection.Vertical;
            this.xrLine10.LocationFloat = new DevExpress.Utils.PointFloat(1192F, 65.53997F);
            this.xrLine10.Name = "xrLine10";
            this.xrLine10.SizeF = new System.Drawing.SizeF(5.291748F, 2858.46F);
            // 
            // xrLine15
            // 
            this.xrLine15.Dpi = 254F;
            this.xrLine15.LineDirection = DevExpress.XtraReports.UI.LineDirection.Vertical;
            this.xrLine15.LocationFloat = new DevExpress.Utils.PointFloat(0F, 65.54001F);
            this.xrLine15.Name = "xrLine15";
            this.xrLine15.SizeF = new System.Drawing.SizeF(5.197172F, 2858.46F);
            // 
            // xrLine14
            // 
            this.xrLine14.Dpi = 254F;
            this.xrLine14.LineDirection = DevExpress.XtraReports.UI.LineDirection.Vertical;
            this.xrLine14.LocationFloat = new DevExpress.Utils.PointFloat(1785.62F, 65.54001F);
            this.xrLine14.Name = "xrLine14";
            this.xrLine14.SizeF = new System.Drawing.SizeF(5.080078F, 2858.46F);
            // 
            // PrintPredlogaGradbenaKnjigaNivoKol
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.TopMargin,
            this.BottomMargin,
            this.Detail,
            this.PageFooter,
            this.DetailReport,
            this.PageHeader});
            this.ComponentStorage.AddRange(new System.ComponentModel.IComponent[] {
            this.objectDataSource1,
            this.objectDataSource2,
            this.objectDataSource3});
            this.DataSource = this.objectDataSource3;
            this.Dpi = 254F;
            this.Font = new System.Drawing.Font("Arial", 9.75F);
            this.Margins = new System.Drawing.Printing.Margins(155, 153, 23, 23);
            this.PageHeight = 2970;
            this.PageWidth = 2100;
            this.PaperKind = System.Drawing.Printing.PaperKind.A4;
            this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
            this.SnapGridSize = 5F;
            this.SnapGridStepCount = 5;
            this.SnappingMode = DevExpress.XtraReports.UI.SnappingMode.SnapToGridAndSnapLines;
            this.Version = "20.2";
            this.PrintProgress += new DevExpress.XtraPrinting.PrintProgressEventHandler(this.PrintPredlogaGradbenaKnjigaNivoKol_PrintProgress);
            this.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.PrintPredlogaGradbenaKnjigaNivoKol_BeforePrint);
            ((System.ComponentModel.ISupportInitialize)(this.objectDataSource1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.objectDataSource3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.objectDataSource2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }
        
        #endregion

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.PageFooterBand PageFooter;
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource1;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport;
        private DevExpress.XtraReports.UI.DetailBand Detail1;
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource2;
        private DevExpress.XtraReports.UI.XRLine xrLine8;
        private DevExpress.XtraReports.UI.XRLine xrLine40;
        private DevExpress.XtraReports.UI.XRLine line1;
        private DevExpress.XtraReports.UI.XRLine line3;
        private DevExpress.XtraReports.UI.XRLine xrLine7;
        private DevExpress.XtraReports.UI.XRLabel lblSestavil;
        private DevExpress.XtraReports.UI.XRLabel xrLabelSestavil;
        private DevExpress.XtraReports.UI.XRLine xrLine37;
        private DevExpress.XtraReports.UI.XRLabel lblPodpis;
        private DevExpress.XtraReports.UI.XRLabel lblNarocnik;
        private DevExpress.XtraReports.UI.XRLabel lblNarPooblascenec;
        private DevExpress.XtraReports.UI.XRLabel xrLabelNar;
        private DevExpress.XtraReports.UI.XRLine xrLine38;
        private DevExpress.XtraReports.UI.XRLabel lblPodpisNar;
        private DevExpress.XtraReports.UI.XRLabel lblIzvajalec;
        private DevExpress.XtraReports.UI.XRLabel lblIzvVodjaDel;
        private DevExpress.XtraReports.UI.XRLabel xrLabelIzv;
        private DevExpress.XtraReports.UI.XRLine xrLine39;
        private DevExpress.XtraReports.UI.XRLabel lblPodpisIzv;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeader1;
        private DevExpress.XtraReports.UI.XRLabel xrLabel3;
        private DevExpress.XtraReports.UI.XRLabel xrLabel2;
        private DevExpress.XtraReports.UI.XRLabel xrLabel1;
        private DevExpress.XtraReports.UI.XRLine xrLine1;
        private DevExpress.XtraReports.UI.XRLabel lblNaslov;
        private DevExpress.XtraReports.UI.XRLabel label2;
        private DevExpress.XtraReports.UI.XRLabel lblStran;
        private DevExpress.XtraReports.UI.XRLabel txtTrenutnaStran;
        private DevExpress.XtraReports.UI.XRLine xrLine12;
        private DevExpress.XtraReports.UI.XRLine xrLine11;
        private DevExpress.XtraReports.UI.XRLine xrLine6;
        private DevExpress.XtraReports.UI.XRLine xrLine5;
        private DevExpress.XtraReports.UI.XRLine xrLine3;
        private DevExpress.XtraReports.UI.XRLabel lblObjekt;
        private DevExpress.XtraReports.UI.XRLabel xrLabelObjekt;
        private DevExpress.XtraReports.UI.XRLabel lblObracNacrt;
        private DevExpress.XtraReports.UI.XRLabel lblPriloga;
        private DevExpress.XtraReports.UI.XRLabel lblEM;
        private DevExpress.XtraReports.UI.XRLabel xrLabel41;
        private DevExpress.XtraReports.UI.XRLabel xrLabel42;
        private DevExpress.XtraReports.UI.XRLabel lblPredracKol;
        private DevExpress.XtraReports.UI.XRLabel lblCenaEnota;
        private DevExpress.XtraReports.UI.XRLabel xrLabelCena;
        private DevExpress.XtraReports.UI.XRLabel xrLabel16;
        private DevExpress.XtraReports.UI.XRLabel lblObracKol;
        private DevExpress.XtraReports.UI.XRLabel xrLabel15;
        private DevExpress.XtraReports.UI.XRLabel xrLabelStrMst;
        private DevExpress.XtraReports.UI.XRLabel lblStrm;
        private DevExpress.XtraReports.UI.XRLabel lblWBS;
        private DevExpress.XtraReports.UI.XRLabel xrLabel9;
        private DevExpress.XtraReports.UI.XRLabel xrLabel12;
        private DevExpress.XtraReports.UI.XRLabel lblPredracPostavka;
        private DevExpress.XtraReports.UI.XRLabel xrLabel49;
        private DevExpress.XtraReports.UI.XRLabel xrLabelNivo;
        private DevExpress.XtraReports.UI.XRLabel lblOpisDelPostavka;
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource3;
        private DevExpress.XtraReports.UI.XRLabel txtKol_Calc_Result;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeader2;
        private DevExpress.XtraReports.UI.GroupFooterBand GroupFooter1;
        private DevExpress.XtraReports.UI.XRLabel xrSumaMesecna;
        private DevExpress.XtraReports.UI.XRLabel xrSumSkupaj;
        private DevExpress.XtraReports.UI.XRLabel lblSkupaj;
        private DevExpress.XtraReports.UI.XRLabel xrLabel17;
        private DevExpress.XtraReports.UI.PageHeaderBand PageHeader;
        private DevExpress.XtraReports.UI.XRLine xrLine14;
        private DevExpress.XtraReports.UI.XRLine xrLine17;
        private DevExpress.XtraReports.UI.XRLine xrLine10;
        private DevExpress.XtraReports.UI.XRLine xrLine15;
        private DevExpress.XtraReports.UI.XRLine xrLine2;
        private DevExpress.XtraReports.UI.XRLabel txtPrenosSStrani;
        private DevExpress.XtraReports.UI.XRLabel lblPrenosSStrani;
        private DevExpress.XtraReports.UI.XRLabel lblSkiceIzmereIzracuni;
        private DevExpress.XtraReports.UI.XRLine xrLine4;
        private DevExpress.XtraReports.UI.GroupFooterBand GroupFooter2;
        private DevExpress.XtraReports.UI.XRLabel lblPrenosStranStevilka;
        private DevExpress.XtraReports.UI.XRLabel lblPrenosNaStran;
        private DevExpress.XtraReports.UI.XRLabel xrLabel4;

        #endregion
    }
}
