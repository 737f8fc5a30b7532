namespace EltaNix.Reports
{
    partial class PrintPrtNivoDetail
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
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.lblProjekt = new DevExpress.XtraReports.UI.XRLabel();
            this.lblDokument = new DevExpress.XtraReports.UI.XRLabel();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.xrLine1 = new DevExpress.XtraReports.UI.XRLine();
            this.xrPageInfo1 = new DevExpress.XtraReports.UI.XRPageInfo();
            this.DetailReport = new DevExpress.XtraReports.UI.DetailReportBand();
            this.GroupHeader1 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.lWBS = new DevExpress.XtraReports.UI.XRLabel();
            this.lPostavka = new DevExpress.XtraReports.UI.XRLabel();
            this.lEM = new DevExpress.XtraReports.UI.XRLabel();
            this.lKolicina = new DevExpress.XtraReports.UI.XRLabel();
            this.lCenaEM = new DevExpress.XtraReports.UI.XRLabel();
            this.lVrednost = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine2 = new DevExpress.XtraReports.UI.XRLine();
            this.Detail1 = new DevExpress.XtraReports.UI.DetailBand();
            this.lblSif = new DevExpress.XtraReports.UI.XRLabel();
            this.richOpis = new DevExpress.XtraReports.UI.XRRichText();
            this.lblEM = new DevExpress.XtraReports.UI.XRLabel();
            this.lblKol = new DevExpress.XtraReports.UI.XRLabel();
            this.lblCena = new DevExpress.XtraReports.UI.XRLabel();
            this.lblVred = new DevExpress.XtraReports.UI.XRLabel();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Dpi = 254F;
            this.Detail.HeightF = 0F;
            this.Detail.Name = "Detail";
            // 
            // TopMargin
            // 
            this.TopMargin.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.lblProjekt,
            this.lblDokument});
            this.TopMargin.Dpi = 254F;
            this.TopMargin.HeightF = 250F;
            this.TopMargin.Name = "TopMargin";
            // 
            // lblProjekt
            // 
            this.lblProjekt.Dpi = 254F;
            this.lblProjekt.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[lPrtPro].[Opis]")});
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
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[lPrtDok].[Opis]")});
            this.lblDokument.Font = new System.Drawing.Font("Arial", 6F);
            this.lblDokument.LocationFloat = new DevExpress.Utils.PointFloat(0F, 110F);
            this.lblDokument.Name = "lblDokument";
            this.lblDokument.SizeF = new System.Drawing.SizeF(1700F, 45F);
            this.lblDokument.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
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
            // DetailReport
            // 
            this.DetailReport.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.GroupHeader1,
            this.Detail1});
            this.DetailReport.DataMember = "LPrtNivo";
            this.DetailReport.Dpi = 254F;
            this.DetailReport.Level = 0;
            this.DetailReport.Name = "DetailReport";
            // 
            // GroupHeader1
            // 
            this.GroupHeader1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.lWBS,
            this.lPostavka,
            this.lEM,
            this.lKolicina,
            this.lCenaEM,
            this.lVrednost,
            this.xrLine2});
            this.GroupHeader1.Dpi = 254F;
            this.GroupHeader1.HeightF = 70F;
            this.GroupHeader1.RepeatEveryPage = true;
            this.GroupHeader1.Name = "GroupHeader1";
            // 
            // lWBS
            // 
            this.lWBS.Dpi = 254F;
            this.lWBS.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lWBS.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.lWBS.Name = "lWBS";
            this.lWBS.SizeF = new System.Drawing.SizeF(250F, 45F);
            this.lWBS.Text = "WBS";
            // 
            // lPostavka
            // 
            this.lPostavka.Dpi = 254F;
            this.lPostavka.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lPostavka.LocationFloat = new DevExpress.Utils.PointFloat(250F, 0F);
            this.lPostavka.Name = "lPostavka";
            this.lPostavka.SizeF = new System.Drawing.SizeF(700F, 45F);
            this.lPostavka.Text = "Postavka";
            // 
            // lEM
            // 
            this.lEM.Dpi = 254F;
            this.lEM.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lEM.LocationFloat = new DevExpress.Utils.PointFloat(950F, 0F);
            this.lEM.Name = "lEM";
            this.lEM.SizeF = new System.Drawing.SizeF(150F, 45F);
            this.lEM.Text = "EM";
            // 
            // lKolicina
            // 
            this.lKolicina.Dpi = 254F;
            this.lKolicina.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lKolicina.LocationFloat = new DevExpress.Utils.PointFloat(1100F, 0F);
            this.lKolicina.Name = "lKolicina";
            this.lKolicina.SizeF = new System.Drawing.SizeF(200F, 45F);
            this.lKolicina.Text = "Količina";
            this.lKolicina.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // lCenaEM
            // 
            this.lCenaEM.Dpi = 254F;
            this.lCenaEM.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lCenaEM.LocationFloat = new DevExpress.Utils.PointFloat(1300F, 0F);
            this.lCenaEM.Name = "lCenaEM";
            this.lCenaEM.SizeF = new System.Drawing.SizeF(200F, 45F);
            this.lCenaEM.Text = "Cena/EM";
            this.lCenaEM.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // lVrednost
            // 
            this.lVrednost.Dpi = 254F;
            this.lVrednost.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lVrednost.LocationFloat = new DevExpress.Utils.PointFloat(1500F, 0F);
            this.lVrednost.Name = "lVrednost";
            this.lVrednost.SizeF = new System.Drawing.SizeF(200F, 45F);
            this.lVrednost.Text = "Vrednost";
            this.lVrednost.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // xrLine2
            // 
            this.xrLine2.BorderWidth = 1F;
            this.xrLine2.Dpi = 254F;
            this.xrLine2.LocationFloat = new DevExpress.Utils.PointFloat(0F, 50F);
            this.xrLine2.Name = "xrLine2";
            this.xrLine2.SizeF = new System.Drawing.SizeF(1700F, 10F);
            // 
            // Detail1
            // 
            this.Detail1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.lblSif,
            this.richOpis,
            this.lblEM,
            this.lblKol,
            this.lblCena,
            this.lblVred});
            this.Detail1.Dpi = 254F;
            this.Detail1.HeightF = 50F;
            this.Detail1.KeepTogether = true;
            this.Detail1.Name = "Detail1";
            // 
            // lblSif
            // 
            this.lblSif.Dpi = 254F;
            this.lblSif.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Sif]")});
            this.lblSif.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.lblSif.Name = "lblSif";
            this.lblSif.SizeF = new System.Drawing.SizeF(250F, 45F);
            // 
            // richOpis
            // 
            this.richOpis.CanGrow = true;
            this.richOpis.Dpi = 254F;
            this.richOpis.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Html", "[OrgOpis]")});
            this.richOpis.LocationFloat = new DevExpress.Utils.PointFloat(250F, 0F);
            this.richOpis.Name = "richOpis";
            this.richOpis.SizeF = new System.Drawing.SizeF(700F, 45F);
            // 
            // lblEM
            // 
            this.lblEM.Dpi = 254F;
            this.lblEM.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[MerEnotaKrOpis]")});
            this.lblEM.LocationFloat = new DevExpress.Utils.PointFloat(950F, 0F);
            this.lblEM.Name = "lblEM";
            this.lblEM.SizeF = new System.Drawing.SizeF(150F, 45F);
            // 
            // lblKol
            // 
            this.lblKol.Dpi = 254F;
            this.lblKol.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Kol]")});
            this.lblKol.LocationFloat = new DevExpress.Utils.PointFloat(1100F, 0F);
            this.lblKol.Name = "lblKol";
            this.lblKol.SizeF = new System.Drawing.SizeF(200F, 45F);
            this.lblKol.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblKol.TextFormatString = "{0:N2}";
            // 
            // lblCena
            // 
            this.lblCena.Dpi = 254F;
            this.lblCena.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[CenaPon]")});
            this.lblCena.LocationFloat = new DevExpress.Utils.PointFloat(1300F, 0F);
            this.lblCena.Name = "lblCena";
            this.lblCena.SizeF = new System.Drawing.SizeF(200F, 45F);
            this.lblCena.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblCena.TextFormatString = "{0:N2}";
            // 
            // lblVred
            // 
            this.lblVred.Dpi = 254F;
            this.lblVred.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Vred]")});
            this.lblVred.LocationFloat = new DevExpress.Utils.PointFloat(1500F, 0F);
            this.lblVred.Name = "lblVred";
            this.lblVred.SizeF = new System.Drawing.SizeF(200F, 45F);
            this.lblVred.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblVred.TextFormatString = "{0:N2}";
            // 
            // PrintPrtNivoDetail
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin,
            this.DetailReport});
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
        protected DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.XRLabel lblProjekt;
        private DevExpress.XtraReports.UI.XRLabel lblDokument;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        private DevExpress.XtraReports.UI.XRLine xrLine1;
        private DevExpress.XtraReports.UI.XRPageInfo xrPageInfo1;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeader1;
        private DevExpress.XtraReports.UI.XRLabel lWBS;
        private DevExpress.XtraReports.UI.XRLabel lPostavka;
        private DevExpress.XtraReports.UI.XRLabel lEM;
        private DevExpress.XtraReports.UI.XRLabel lKolicina;
        private DevExpress.XtraReports.UI.XRLabel lCenaEM;
        private DevExpress.XtraReports.UI.XRLabel lVrednost;
        private DevExpress.XtraReports.UI.XRLine xrLine2;
        protected DevExpress.XtraReports.UI.DetailBand Detail1;
        private DevExpress.XtraReports.UI.XRLabel lblSif;
        protected DevExpress.XtraReports.UI.XRRichText richOpis;
        private DevExpress.XtraReports.UI.XRLabel lblEM;
        private DevExpress.XtraReports.UI.XRLabel lblKol;
        private DevExpress.XtraReports.UI.XRLabel lblCena;
        private DevExpress.XtraReports.UI.XRLabel lblVred;
    }
}
