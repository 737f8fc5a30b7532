namespace EltaNix.Reports
{
    partial class PrintSituacijaPrvaStran
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        private void InitializeComponent()
        {
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.lblNaslov = new DevExpress.XtraReports.UI.XRLabel();
            this.lStranka1 = new DevExpress.XtraReports.UI.XRLabel();
            this.lblStranka1 = new DevExpress.XtraReports.UI.XRLabel();
            this.lStranka2 = new DevExpress.XtraReports.UI.XRLabel();
            this.lblStranka2 = new DevExpress.XtraReports.UI.XRLabel();
            this.lPogodba = new DevExpress.XtraReports.UI.XRLabel();
            this.lPredhodna = new DevExpress.XtraReports.UI.XRLabel();
            this.lTekoca = new DevExpress.XtraReports.UI.XRLabel();
            this.lMesecno = new DevExpress.XtraReports.UI.XRLabel();
            this.lOsnova = new DevExpress.XtraReports.UI.XRLabel();
            this.lblOsnovaPogodba = new DevExpress.XtraReports.UI.XRLabel();
            this.lblOsnovaPredhodnaKumulativa = new DevExpress.XtraReports.UI.XRLabel();
            this.lblOsnovaTekocaKumulativa = new DevExpress.XtraReports.UI.XRLabel();
            this.lblOsnovaMesecno = new DevExpress.XtraReports.UI.XRLabel();
            this.lPodrazitev = new DevExpress.XtraReports.UI.XRLabel();
            this.lblPodrazitevPogodba = new DevExpress.XtraReports.UI.XRLabel();
            this.lblPodrazitevPredhodnaKumulativa = new DevExpress.XtraReports.UI.XRLabel();
            this.lblPodrazitevTekocaKumulativa = new DevExpress.XtraReports.UI.XRLabel();
            this.lblPodrazitevMesecno = new DevExpress.XtraReports.UI.XRLabel();
            this.lPopust = new DevExpress.XtraReports.UI.XRLabel();
            this.lblPopustPogodba = new DevExpress.XtraReports.UI.XRLabel();
            this.lblPopustPredhodnaKumulativa = new DevExpress.XtraReports.UI.XRLabel();
            this.lblPopustTekocaKumulativa = new DevExpress.XtraReports.UI.XRLabel();
            this.lblPopustMesecno = new DevExpress.XtraReports.UI.XRLabel();
            this.lNeto = new DevExpress.XtraReports.UI.XRLabel();
            this.lblNetoPogodba = new DevExpress.XtraReports.UI.XRLabel();
            this.lblNetoPredhodnaKumulativa = new DevExpress.XtraReports.UI.XRLabel();
            this.lblNetoTekocaKumulativa = new DevExpress.XtraReports.UI.XRLabel();
            this.lblNetoMesecno = new DevExpress.XtraReports.UI.XRLabel();
            this.lDDV = new DevExpress.XtraReports.UI.XRLabel();
            this.lblDDVPogodba = new DevExpress.XtraReports.UI.XRLabel();
            this.lblDDVPredhodnaKumulativa = new DevExpress.XtraReports.UI.XRLabel();
            this.lblDDVTekocaKumulativa = new DevExpress.XtraReports.UI.XRLabel();
            this.lblDDVMesecno = new DevExpress.XtraReports.UI.XRLabel();
            this.lBruto = new DevExpress.XtraReports.UI.XRLabel();
            this.lblBrutoPogodba = new DevExpress.XtraReports.UI.XRLabel();
            this.lblBrutoPredhodnaKumulativa = new DevExpress.XtraReports.UI.XRLabel();
            this.lblBrutoTekocaKumulativa = new DevExpress.XtraReports.UI.XRLabel();
            this.lblBrutoMesecno = new DevExpress.XtraReports.UI.XRLabel();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.lblProjekt = new DevExpress.XtraReports.UI.XRLabel();
            this.lblDokument = new DevExpress.XtraReports.UI.XRLabel();
            this.lblDatum = new DevExpress.XtraReports.UI.XRLabel();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.xrLine1 = new DevExpress.XtraReports.UI.XRLine();
            this.xrPageInfo1 = new DevExpress.XtraReports.UI.XRPageInfo();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.lblNaslov,
            this.lStranka1,
            this.lblStranka1,
            this.lStranka2,
            this.lblStranka2,
            this.lPogodba,
            this.lPredhodna,
            this.lTekoca,
            this.lMesecno,
            this.lOsnova,
            this.lblOsnovaPogodba,
            this.lblOsnovaPredhodnaKumulativa,
            this.lblOsnovaTekocaKumulativa,
            this.lblOsnovaMesecno,
            this.lPodrazitev,
            this.lblPodrazitevPogodba,
            this.lblPodrazitevPredhodnaKumulativa,
            this.lblPodrazitevTekocaKumulativa,
            this.lblPodrazitevMesecno,
            this.lPopust,
            this.lblPopustPogodba,
            this.lblPopustPredhodnaKumulativa,
            this.lblPopustTekocaKumulativa,
            this.lblPopustMesecno,
            this.lNeto,
            this.lblNetoPogodba,
            this.lblNetoPredhodnaKumulativa,
            this.lblNetoTekocaKumulativa,
            this.lblNetoMesecno,
            this.lDDV,
            this.lblDDVPogodba,
            this.lblDDVPredhodnaKumulativa,
            this.lblDDVTekocaKumulativa,
            this.lblDDVMesecno,
            this.lBruto,
            this.lblBrutoPogodba,
            this.lblBrutoPredhodnaKumulativa,
            this.lblBrutoTekocaKumulativa,
            this.lblBrutoMesecno});
            this.Detail.Dpi = 254F;
            this.Detail.HeightF = 700F;
            this.Detail.Name = "Detail";
            // 
            // lblNaslov
            // 
            this.lblNaslov.Dpi = 254F;
            this.lblNaslov.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Situacija].[Opis]")});
            this.lblNaslov.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblNaslov.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.lblNaslov.Name = "lblNaslov";
            this.lblNaslov.SizeF = new System.Drawing.SizeF(1700F, 70F);
            this.lblNaslov.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            // 
            // lStranka1
            // 
            this.lStranka1.Dpi = 254F;
            this.lStranka1.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lStranka1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 100F);
            this.lStranka1.Name = "lStranka1";
            this.lStranka1.SizeF = new System.Drawing.SizeF(400F, 45F);
            this.lStranka1.Text = "Naročnik:";
            // 
            // lblStranka1
            // 
            this.lblStranka1.Dpi = 254F;
            this.lblStranka1.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[DokPonudba].[PoslPar_Nar_Naziv]")});
            this.lblStranka1.LocationFloat = new DevExpress.Utils.PointFloat(400F, 100F);
            this.lblStranka1.Name = "lblStranka1";
            this.lblStranka1.SizeF = new System.Drawing.SizeF(1300F, 45F);
            // 
            // lStranka2
            // 
            this.lStranka2.Dpi = 254F;
            this.lStranka2.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lStranka2.LocationFloat = new DevExpress.Utils.PointFloat(0F, 160F);
            this.lStranka2.Name = "lStranka2";
            this.lStranka2.SizeF = new System.Drawing.SizeF(400F, 45F);
            this.lStranka2.Text = "Izvajalec:";
            // 
            // lblStranka2
            // 
            this.lblStranka2.Dpi = 254F;
            this.lblStranka2.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[DokPonudba].[PoslPar_Pon_Naziv]")});
            this.lblStranka2.LocationFloat = new DevExpress.Utils.PointFloat(400F, 160F);
            this.lblStranka2.Name = "lblStranka2";
            this.lblStranka2.SizeF = new System.Drawing.SizeF(1300F, 45F);
            // 
            // lPogodba
            // 
            this.lPogodba.Dpi = 254F;
            this.lPogodba.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lPogodba.LocationFloat = new DevExpress.Utils.PointFloat(400F, 260F);
            this.lPogodba.Name = "lPogodba";
            this.lPogodba.SizeF = new System.Drawing.SizeF(325F, 45F);
            this.lPogodba.Text = "Pogodba";
            this.lPogodba.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // lPredhodna
            // 
            this.lPredhodna.Dpi = 254F;
            this.lPredhodna.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lPredhodna.LocationFloat = new DevExpress.Utils.PointFloat(725F, 260F);
            this.lPredhodna.Name = "lPredhodna";
            this.lPredhodna.SizeF = new System.Drawing.SizeF(325F, 45F);
            this.lPredhodna.Text = "Predhodna kumulativa";
            this.lPredhodna.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // lTekoca
            // 
            this.lTekoca.Dpi = 254F;
            this.lTekoca.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lTekoca.LocationFloat = new DevExpress.Utils.PointFloat(1050F, 260F);
            this.lTekoca.Name = "lTekoca";
            this.lTekoca.SizeF = new System.Drawing.SizeF(325F, 45F);
            this.lTekoca.Text = "Tekoča kumulativa";
            this.lTekoca.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // lMesecno
            // 
            this.lMesecno.Dpi = 254F;
            this.lMesecno.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lMesecno.LocationFloat = new DevExpress.Utils.PointFloat(1375F, 260F);
            this.lMesecno.Name = "lMesecno";
            this.lMesecno.SizeF = new System.Drawing.SizeF(325F, 45F);
            this.lMesecno.Text = "Mesečno";
            this.lMesecno.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // lOsnova
            // 
            this.lOsnova.Dpi = 254F;
            this.lOsnova.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lOsnova.LocationFloat = new DevExpress.Utils.PointFloat(0F, 330F);
            this.lOsnova.Name = "lOsnova";
            this.lOsnova.SizeF = new System.Drawing.SizeF(400F, 45F);
            this.lOsnova.Text = "Osnova";
            // 
            // lblOsnovaPogodba
            // 
            this.lblOsnovaPogodba.Dpi = 254F;
            this.lblOsnovaPogodba.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Osnova].[Pogodba]")});
            this.lblOsnovaPogodba.LocationFloat = new DevExpress.Utils.PointFloat(400F, 330F);
            this.lblOsnovaPogodba.Name = "lblOsnovaPogodba";
            this.lblOsnovaPogodba.SizeF = new System.Drawing.SizeF(325F, 45F);
            this.lblOsnovaPogodba.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblOsnovaPogodba.TextFormatString = "{0:N2}";
            // 
            // lblOsnovaPredhodnaKumulativa
            // 
            this.lblOsnovaPredhodnaKumulativa.Dpi = 254F;
            this.lblOsnovaPredhodnaKumulativa.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Osnova].[PredhodnaKumulativa]")});
            this.lblOsnovaPredhodnaKumulativa.LocationFloat = new DevExpress.Utils.PointFloat(725F, 330F);
            this.lblOsnovaPredhodnaKumulativa.Name = "lblOsnovaPredhodnaKumulativa";
            this.lblOsnovaPredhodnaKumulativa.SizeF = new System.Drawing.SizeF(325F, 45F);
            this.lblOsnovaPredhodnaKumulativa.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblOsnovaPredhodnaKumulativa.TextFormatString = "{0:N2}";
            // 
            // lblOsnovaTekocaKumulativa
            // 
            this.lblOsnovaTekocaKumulativa.Dpi = 254F;
            this.lblOsnovaTekocaKumulativa.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Osnova].[TekocaKumulativa]")});
            this.lblOsnovaTekocaKumulativa.LocationFloat = new DevExpress.Utils.PointFloat(1050F, 330F);
            this.lblOsnovaTekocaKumulativa.Name = "lblOsnovaTekocaKumulativa";
            this.lblOsnovaTekocaKumulativa.SizeF = new System.Drawing.SizeF(325F, 45F);
            this.lblOsnovaTekocaKumulativa.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblOsnovaTekocaKumulativa.TextFormatString = "{0:N2}";
            // 
            // lblOsnovaMesecno
            // 
            this.lblOsnovaMesecno.Dpi = 254F;
            this.lblOsnovaMesecno.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Osnova].[Mesecno]")});
            this.lblOsnovaMesecno.LocationFloat = new DevExpress.Utils.PointFloat(1375F, 330F);
            this.lblOsnovaMesecno.Name = "lblOsnovaMesecno";
            this.lblOsnovaMesecno.SizeF = new System.Drawing.SizeF(325F, 45F);
            this.lblOsnovaMesecno.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblOsnovaMesecno.TextFormatString = "{0:N2}";
            // 
            // lPodrazitev
            // 
            this.lPodrazitev.Dpi = 254F;
            this.lPodrazitev.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[IzpisiPodrazitev]")});
            this.lPodrazitev.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lPodrazitev.LocationFloat = new DevExpress.Utils.PointFloat(0F, 385F);
            this.lPodrazitev.Name = "lPodrazitev";
            this.lPodrazitev.SizeF = new System.Drawing.SizeF(400F, 45F);
            this.lPodrazitev.Text = "Podražitev";
            // 
            // lblPodrazitevPogodba
            // 
            this.lblPodrazitevPogodba.Dpi = 254F;
            this.lblPodrazitevPogodba.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Podrazitev].[Pogodba]"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[IzpisiPodrazitev]")});
            this.lblPodrazitevPogodba.LocationFloat = new DevExpress.Utils.PointFloat(400F, 385F);
            this.lblPodrazitevPogodba.Name = "lblPodrazitevPogodba";
            this.lblPodrazitevPogodba.SizeF = new System.Drawing.SizeF(325F, 45F);
            this.lblPodrazitevPogodba.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblPodrazitevPogodba.TextFormatString = "{0:N2}";
            // 
            // lblPodrazitevPredhodnaKumulativa
            // 
            this.lblPodrazitevPredhodnaKumulativa.Dpi = 254F;
            this.lblPodrazitevPredhodnaKumulativa.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Podrazitev].[PredhodnaKumulativa]"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[IzpisiPodrazitev]")});
            this.lblPodrazitevPredhodnaKumulativa.LocationFloat = new DevExpress.Utils.PointFloat(725F, 385F);
            this.lblPodrazitevPredhodnaKumulativa.Name = "lblPodrazitevPredhodnaKumulativa";
            this.lblPodrazitevPredhodnaKumulativa.SizeF = new System.Drawing.SizeF(325F, 45F);
            this.lblPodrazitevPredhodnaKumulativa.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblPodrazitevPredhodnaKumulativa.TextFormatString = "{0:N2}";
            // 
            // lblPodrazitevTekocaKumulativa
            // 
            this.lblPodrazitevTekocaKumulativa.Dpi = 254F;
            this.lblPodrazitevTekocaKumulativa.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Podrazitev].[TekocaKumulativa]"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[IzpisiPodrazitev]")});
            this.lblPodrazitevTekocaKumulativa.LocationFloat = new DevExpress.Utils.PointFloat(1050F, 385F);
            this.lblPodrazitevTekocaKumulativa.Name = "lblPodrazitevTekocaKumulativa";
            this.lblPodrazitevTekocaKumulativa.SizeF = new System.Drawing.SizeF(325F, 45F);
            this.lblPodrazitevTekocaKumulativa.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblPodrazitevTekocaKumulativa.TextFormatString = "{0:N2}";
            // 
            // lblPodrazitevMesecno
            // 
            this.lblPodrazitevMesecno.Dpi = 254F;
            this.lblPodrazitevMesecno.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Podrazitev].[Mesecno]"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Visible", "[IzpisiPodrazitev]")});
            this.lblPodrazitevMesecno.LocationFloat = new DevExpress.Utils.PointFloat(1375F, 385F);
            this.lblPodrazitevMesecno.Name = "lblPodrazitevMesecno";
            this.lblPodrazitevMesecno.SizeF = new System.Drawing.SizeF(325F, 45F);
            this.lblPodrazitevMesecno.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblPodrazitevMesecno.TextFormatString = "{0:N2}";
            // 
            // lPopust
            // 
            this.lPopust.Dpi = 254F;
            this.lPopust.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lPopust.LocationFloat = new DevExpress.Utils.PointFloat(0F, 440F);
            this.lPopust.Name = "lPopust";
            this.lPopust.SizeF = new System.Drawing.SizeF(400F, 45F);
            this.lPopust.Text = "Popust";
            // 
            // lblPopustPogodba
            // 
            this.lblPopustPogodba.Dpi = 254F;
            this.lblPopustPogodba.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Popust].[Pogodba]")});
            this.lblPopustPogodba.LocationFloat = new DevExpress.Utils.PointFloat(400F, 440F);
            this.lblPopustPogodba.Name = "lblPopustPogodba";
            this.lblPopustPogodba.SizeF = new System.Drawing.SizeF(325F, 45F);
            this.lblPopustPogodba.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblPopustPogodba.TextFormatString = "{0:N2}";
            // 
            // lblPopustPredhodnaKumulativa
            // 
            this.lblPopustPredhodnaKumulativa.Dpi = 254F;
            this.lblPopustPredhodnaKumulativa.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Popust].[PredhodnaKumulativa]")});
            this.lblPopustPredhodnaKumulativa.LocationFloat = new DevExpress.Utils.PointFloat(725F, 440F);
            this.lblPopustPredhodnaKumulativa.Name = "lblPopustPredhodnaKumulativa";
            this.lblPopustPredhodnaKumulativa.SizeF = new System.Drawing.SizeF(325F, 45F);
            this.lblPopustPredhodnaKumulativa.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblPopustPredhodnaKumulativa.TextFormatString = "{0:N2}";
            // 
            // lblPopustTekocaKumulativa
            // 
            this.lblPopustTekocaKumulativa.Dpi = 254F;
            this.lblPopustTekocaKumulativa.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Popust].[TekocaKumulativa]")});
            this.lblPopustTekocaKumulativa.LocationFloat = new DevExpress.Utils.PointFloat(1050F, 440F);
            this.lblPopustTekocaKumulativa.Name = "lblPopustTekocaKumulativa";
            this.lblPopustTekocaKumulativa.SizeF = new System.Drawing.SizeF(325F, 45F);
            this.lblPopustTekocaKumulativa.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblPopustTekocaKumulativa.TextFormatString = "{0:N2}";
            // 
            // lblPopustMesecno
            // 
            this.lblPopustMesecno.Dpi = 254F;
            this.lblPopustMesecno.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Popust].[Mesecno]")});
            this.lblPopustMesecno.LocationFloat = new DevExpress.Utils.PointFloat(1375F, 440F);
            this.lblPopustMesecno.Name = "lblPopustMesecno";
            this.lblPopustMesecno.SizeF = new System.Drawing.SizeF(325F, 45F);
            this.lblPopustMesecno.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblPopustMesecno.TextFormatString = "{0:N2}";
            // 
            // lNeto
            // 
            this.lNeto.Dpi = 254F;
            this.lNeto.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lNeto.LocationFloat = new DevExpress.Utils.PointFloat(0F, 495F);
            this.lNeto.Name = "lNeto";
            this.lNeto.SizeF = new System.Drawing.SizeF(400F, 45F);
            this.lNeto.Text = "Neto";
            // 
            // lblNetoPogodba
            // 
            this.lblNetoPogodba.Dpi = 254F;
            this.lblNetoPogodba.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Neto].[Pogodba]")});
            this.lblNetoPogodba.LocationFloat = new DevExpress.Utils.PointFloat(400F, 495F);
            this.lblNetoPogodba.Name = "lblNetoPogodba";
            this.lblNetoPogodba.SizeF = new System.Drawing.SizeF(325F, 45F);
            this.lblNetoPogodba.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblNetoPogodba.TextFormatString = "{0:N2}";
            // 
            // lblNetoPredhodnaKumulativa
            // 
            this.lblNetoPredhodnaKumulativa.Dpi = 254F;
            this.lblNetoPredhodnaKumulativa.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Neto].[PredhodnaKumulativa]")});
            this.lblNetoPredhodnaKumulativa.LocationFloat = new DevExpress.Utils.PointFloat(725F, 495F);
            this.lblNetoPredhodnaKumulativa.Name = "lblNetoPredhodnaKumulativa";
            this.lblNetoPredhodnaKumulativa.SizeF = new System.Drawing.SizeF(325F, 45F);
            this.lblNetoPredhodnaKumulativa.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblNetoPredhodnaKumulativa.TextFormatString = "{0:N2}";
            // 
            // lblNetoTekocaKumulativa
            // 
            this.lblNetoTekocaKumulativa.Dpi = 254F;
            this.lblNetoTekocaKumulativa.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Neto].[TekocaKumulativa]")});
            this.lblNetoTekocaKumulativa.LocationFloat = new DevExpress.Utils.PointFloat(1050F, 495F);
            this.lblNetoTekocaKumulativa.Name = "lblNetoTekocaKumulativa";
            this.lblNetoTekocaKumulativa.SizeF = new System.Drawing.SizeF(325F, 45F);
            this.lblNetoTekocaKumulativa.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblNetoTekocaKumulativa.TextFormatString = "{0:N2}";
            // 
            // lblNetoMesecno
            // 
            this.lblNetoMesecno.Dpi = 254F;
            this.lblNetoMesecno.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Neto].[Mesecno]")});
            this.lblNetoMesecno.LocationFloat = new DevExpress.Utils.PointFloat(1375F, 495F);
            this.lblNetoMesecno.Name = "lblNetoMesecno";
            this.lblNetoMesecno.SizeF = new System.Drawing.SizeF(325F, 45F);
            this.lblNetoMesecno.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblNetoMesecno.TextFormatString = "{0:N2}";
            // 
            // lDDV
            // 
            this.lDDV.Dpi = 254F;
            this.lDDV.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lDDV.LocationFloat = new DevExpress.Utils.PointFloat(0F, 550F);
            this.lDDV.Name = "lDDV";
            this.lDDV.SizeF = new System.Drawing.SizeF(400F, 45F);
            this.lDDV.Text = "DDV";
            // 
            // lblDDVPogodba
            // 
            this.lblDDVPogodba.Dpi = 254F;
            this.lblDDVPogodba.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[DDV].[Pogodba]")});
            this.lblDDVPogodba.LocationFloat = new DevExpress.Utils.PointFloat(400F, 550F);
            this.lblDDVPogodba.Name = "lblDDVPogodba";
            this.lblDDVPogodba.SizeF = new System.Drawing.SizeF(325F, 45F);
            this.lblDDVPogodba.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblDDVPogodba.TextFormatString = "{0:N2}";
            // 
            // lblDDVPredhodnaKumulativa
            // 
            this.lblDDVPredhodnaKumulativa.Dpi = 254F;
            this.lblDDVPredhodnaKumulativa.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[DDV].[PredhodnaKumulativa]")});
            this.lblDDVPredhodnaKumulativa.LocationFloat = new DevExpress.Utils.PointFloat(725F, 550F);
            this.lblDDVPredhodnaKumulativa.Name = "lblDDVPredhodnaKumulativa";
            this.lblDDVPredhodnaKumulativa.SizeF = new System.Drawing.SizeF(325F, 45F);
            this.lblDDVPredhodnaKumulativa.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblDDVPredhodnaKumulativa.TextFormatString = "{0:N2}";
            // 
            // lblDDVTekocaKumulativa
            // 
            this.lblDDVTekocaKumulativa.Dpi = 254F;
            this.lblDDVTekocaKumulativa.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[DDV].[TekocaKumulativa]")});
            this.lblDDVTekocaKumulativa.LocationFloat = new DevExpress.Utils.PointFloat(1050F, 550F);
            this.lblDDVTekocaKumulativa.Name = "lblDDVTekocaKumulativa";
            this.lblDDVTekocaKumulativa.SizeF = new System.Drawing.SizeF(325F, 45F);
            this.lblDDVTekocaKumulativa.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblDDVTekocaKumulativa.TextFormatString = "{0:N2}";
            // 
            // lblDDVMesecno
            // 
            this.lblDDVMesecno.Dpi = 254F;
            this.lblDDVMesecno.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[DDV].[Mesecno]")});
            this.lblDDVMesecno.LocationFloat = new DevExpress.Utils.PointFloat(1375F, 550F);
            this.lblDDVMesecno.Name = "lblDDVMesecno";
            this.lblDDVMesecno.SizeF = new System.Drawing.SizeF(325F, 45F);
            this.lblDDVMesecno.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblDDVMesecno.TextFormatString = "{0:N2}";
            // 
            // lBruto
            // 
            this.lBruto.Dpi = 254F;
            this.lBruto.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lBruto.LocationFloat = new DevExpress.Utils.PointFloat(0F, 605F);
            this.lBruto.Name = "lBruto";
            this.lBruto.SizeF = new System.Drawing.SizeF(400F, 45F);
            this.lBruto.Text = "Bruto";
            // 
            // lblBrutoPogodba
            // 
            this.lblBrutoPogodba.Dpi = 254F;
            this.lblBrutoPogodba.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Bruto].[Pogodba]")});
            this.lblBrutoPogodba.LocationFloat = new DevExpress.Utils.PointFloat(400F, 605F);
            this.lblBrutoPogodba.Name = "lblBrutoPogodba";
            this.lblBrutoPogodba.SizeF = new System.Drawing.SizeF(325F, 45F);
            this.lblBrutoPogodba.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblBrutoPogodba.TextFormatString = "{0:N2}";
            // 
            // lblBrutoPredhodnaKumulativa
            // 
            this.lblBrutoPredhodnaKumulativa.Dpi = 254F;
            this.lblBrutoPredhodnaKumulativa.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Bruto].[PredhodnaKumulativa]")});
            this.lblBrutoPredhodnaKumulativa.LocationFloat = new DevExpress.Utils.PointFloat(725F, 605F);
            this.lblBrutoPredhodnaKumulativa.Name = "lblBrutoPredhodnaKumulativa";
            this.lblBrutoPredhodnaKumulativa.SizeF = new System.Drawing.SizeF(325F, 45F);
            this.lblBrutoPredhodnaKumulativa.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblBrutoPredhodnaKumulativa.TextFormatString = "{0:N2}";
            // 
            // lblBrutoTekocaKumulativa
            // 
            this.lblBrutoTekocaKumulativa.Dpi = 254F;
            this.lblBrutoTekocaKumulativa.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Bruto].[TekocaKumulativa]")});
            this.lblBrutoTekocaKumulativa.LocationFloat = new DevExpress.Utils.PointFloat(1050F, 605F);
            this.lblBrutoTekocaKumulativa.Name = "lblBrutoTekocaKumulativa";
            this.lblBrutoTekocaKumulativa.SizeF = new System.Drawing.SizeF(325F, 45F);
            this.lblBrutoTekocaKumulativa.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblBrutoTekocaKumulativa.TextFormatString = "{0:N2}";
            // 
            // lblBrutoMesecno
            // 
            this.lblBrutoMesecno.Dpi = 254F;
            this.lblBrutoMesecno.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Bruto].[Mesecno]")});
            this.lblBrutoMesecno.LocationFloat = new DevExpress.Utils.PointFloat(1375F, 605F);
            this.lblBrutoMesecno.Name = "lblBrutoMesecno";
            this.lblBrutoMesecno.SizeF = new System.Drawing.SizeF(325F, 45F);
            this.lblBrutoMesecno.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblBrutoMesecno.TextFormatString = "{0:N2}";
            // 
            // TopMargin
            // 
            this.TopMargin.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.lblProjekt,
            this.lblDokument,
            this.lblDatum});
            this.TopMargin.Dpi = 254F;
            this.TopMargin.HeightF = 250F;
            this.TopMargin.Name = "TopMargin";
            // 
            // lblProjekt
            // 
            this.lblProjekt.Dpi = 254F;
            this.lblProjekt.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Pro].[Opis]")});
            this.lblProjekt.Font = new System.Drawing.Font("Arial", 6F);
            this.lblProjekt.LocationFloat = new DevExpress.Utils.PointFloat(0F, 60F);
            this.lblProjekt.Name = "lblProjekt";
            this.lblProjekt.SizeF = new System.Drawing.SizeF(1700F, 45F);
            this.lblProjekt.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // lblDokument
            // 
            this.lblDokument.Dpi = 254F;
            this.lblDokument.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[DokPonudba].[Opis]")});
            this.lblDokument.Font = new System.Drawing.Font("Arial", 6F);
            this.lblDokument.LocationFloat = new DevExpress.Utils.PointFloat(0F, 110F);
            this.lblDokument.Name = "lblDokument";
            this.lblDokument.SizeF = new System.Drawing.SizeF(1700F, 45F);
            this.lblDokument.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // lblDatum
            // 
            this.lblDatum.Dpi = 254F;
            this.lblDatum.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "?Datum")});
            this.lblDatum.Font = new System.Drawing.Font("Arial", 6F);
            this.lblDatum.LocationFloat = new DevExpress.Utils.PointFloat(0F, 160F);
            this.lblDatum.Name = "lblDatum";
            this.lblDatum.SizeF = new System.Drawing.SizeF(1700F, 45F);
            this.lblDatum.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // BottomMargin
            // 
            this.BottomMargin.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLine1,
            this.xrPageInfo1});
            this.BottomMargin.Dpi = 254F;
            this.BottomMargin.HeightF = 150F;
            this.BottomMargin.Name = "BottomMargin";
            // 
            // xrLine1
            // 
            this.xrLine1.BorderWidth = 1F;
            this.xrLine1.Dpi = 254F;
            this.xrLine1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 10F);
            this.xrLine1.Name = "xrLine1";
            this.xrLine1.SizeF = new System.Drawing.SizeF(1700F, 10F);
            // 
            // xrPageInfo1
            // 
            this.xrPageInfo1.Dpi = 254F;
            this.xrPageInfo1.LocationFloat = new DevExpress.Utils.PointFloat(1400F, 30F);
            this.xrPageInfo1.Name = "xrPageInfo1";
            this.xrPageInfo1.SizeF = new System.Drawing.SizeF(300F, 45F);
            this.xrPageInfo1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.xrPageInfo1.TextFormatString = "{0}/{1}";
            // 
            // PrintSituacijaPrvaStran
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin});
            this.Dpi = 254F;
            this.Font = new System.Drawing.Font("Arial", 7F);
            this.Margins = new System.Drawing.Printing.Margins(200, 200, 250, 150);
            this.PageHeight = 2970;
            this.PageWidth = 2100;
            this.PaperKind = System.Drawing.Printing.PaperKind.A4;
            this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
            this.SnapGridSize = 25F;
            this.Version = "20.2";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion

        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.XRLabel lblNaslov;
        private DevExpress.XtraReports.UI.XRLabel lStranka1;
        private DevExpress.XtraReports.UI.XRLabel lblStranka1;
        private DevExpress.XtraReports.UI.XRLabel lStranka2;
        private DevExpress.XtraReports.UI.XRLabel lblStranka2;
        private DevExpress.XtraReports.UI.XRLabel lPogodba;
        private DevExpress.XtraReports.UI.XRLabel lPredhodna;
        private DevExpress.XtraReports.UI.XRLabel lTekoca;
        private DevExpress.XtraReports.UI.XRLabel lMesecno;
        private DevExpress.XtraReports.UI.XRLabel lOsnova;
        private DevExpress.XtraReports.UI.XRLabel lblOsnovaPogodba;
        private DevExpress.XtraReports.UI.XRLabel lblOsnovaPredhodnaKumulativa;
        private DevExpress.XtraReports.UI.XRLabel lblOsnovaTekocaKumulativa;
        private DevExpress.XtraReports.UI.XRLabel lblOsnovaMesecno;
        private DevExpress.XtraReports.UI.XRLabel lPodrazitev;
        private DevExpress.XtraReports.UI.XRLabel lblPodrazitevPogodba;
        private DevExpress.XtraReports.UI.XRLabel lblPodrazitevPredhodnaKumulativa;
        private DevExpress.XtraReports.UI.XRLabel lblPodrazitevTekocaKumulativa;
        private DevExpress.XtraReports.UI.XRLabel lblPodrazitevMesecno;
        private DevExpress.XtraReports.UI.XRLabel lPopust;
        private DevExpress.XtraReports.UI.XRLabel lblPopustPogodba;
        private DevExpress.XtraReports.UI.XRLabel lblPopustPredhodnaKumulativa;
        private DevExpress.XtraReports.UI.XRLabel lblPopustTekocaKumulativa;
        private DevExpress.XtraReports.UI.XRLabel lblPopustMesecno;
        private DevExpress.XtraReports.UI.XRLabel lNeto;
        private DevExpress.XtraReports.UI.XRLabel lblNetoPogodba;
        private DevExpress.XtraReports.UI.XRLabel lblNetoPredhodnaKumulativa;
        private DevExpress.XtraReports.UI.XRLabel lblNetoTekocaKumulativa;
        private DevExpress.XtraReports.UI.XRLabel lblNetoMesecno;
        private DevExpress.XtraReports.UI.XRLabel lDDV;
        private DevExpress.XtraReports.UI.XRLabel lblDDVPogodba;
        private DevExpress.XtraReports.UI.XRLabel lblDDVPredhodnaKumulativa;
        private DevExpress.XtraReports.UI.XRLabel lblDDVTekocaKumulativa;
        private DevExpress.XtraReports.UI.XRLabel lblDDVMesecno;
        private DevExpress.XtraReports.UI.XRLabel lBruto;
        private DevExpress.XtraReports.UI.XRLabel lblBrutoPogodba;
        private DevExpress.XtraReports.UI.XRLabel lblBrutoPredhodnaKumulativa;
        private DevExpress.XtraReports.UI.XRLabel lblBrutoTekocaKumulativa;
        private DevExpress.XtraReports.UI.XRLabel lblBrutoMesecno;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.XRLabel lblProjekt;
        private DevExpress.XtraReports.UI.XRLabel lblDokument;
        private DevExpress.XtraReports.UI.XRLabel lblDatum;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        private DevExpress.XtraReports.UI.XRLine xrLine1;
        private DevExpress.XtraReports.UI.XRPageInfo xrPageInfo1;
    }
}
