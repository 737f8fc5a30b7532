namespace EltaNix.Reports
{
    partial class PrintPrtDokPrvaStran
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
            this.lblProjektNaziv = new DevExpress.XtraReports.UI.XRLabel();
            this.lStranka1 = new DevExpress.XtraReports.UI.XRLabel();
            this.lblStranka1 = new DevExpress.XtraReports.UI.XRLabel();
            this.lStranka2 = new DevExpress.XtraReports.UI.XRLabel();
            this.lblStranka2 = new DevExpress.XtraReports.UI.XRLabel();
            this.lStranka3 = new DevExpress.XtraReports.UI.XRLabel();
            this.lblStranka3 = new DevExpress.XtraReports.UI.XRLabel();
            this.lStranka4 = new DevExpress.XtraReports.UI.XRLabel();
            this.lblStranka4 = new DevExpress.XtraReports.UI.XRLabel();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.xrLine1 = new DevExpress.XtraReports.UI.XRLine();
            this.xrPageInfo1 = new DevExpress.XtraReports.UI.XRPageInfo();
            this.DetailReport1 = new DevExpress.XtraReports.UI.DetailReportBand();
            this.DetailDdv = new DevExpress.XtraReports.UI.DetailBand();
            this.lblTip = new DevExpress.XtraReports.UI.XRLabel();
            this.lblVred = new DevExpress.XtraReports.UI.XRLabel();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.lblNaslov,
            this.lblProjektNaziv,
            this.lStranka1,
            this.lblStranka1,
            this.lStranka2,
            this.lblStranka2,
            this.lStranka3,
            this.lblStranka3,
            this.lStranka4,
            this.lblStranka4});
            this.Detail.Dpi = 254F;
            this.Detail.HeightF = 700F;
            this.Detail.Name = "Detail";
            // 
            // lblNaslov
            // 
            this.lblNaslov.Dpi = 254F;
            this.lblNaslov.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[lPrtDok].[Opis]")});
            this.lblNaslov.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.lblNaslov.LocationFloat = new DevExpress.Utils.PointFloat(0F, 100F);
            this.lblNaslov.Name = "lblNaslov";
            this.lblNaslov.SizeF = new System.Drawing.SizeF(1700F, 80F);
            this.lblNaslov.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            // 
            // lblProjektNaziv
            // 
            this.lblProjektNaziv.Dpi = 254F;
            this.lblProjektNaziv.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[lPrtPro].[Opis]")});
            this.lblProjektNaziv.Font = new System.Drawing.Font("Arial", 10F);
            this.lblProjektNaziv.LocationFloat = new DevExpress.Utils.PointFloat(0F, 200F);
            this.lblProjektNaziv.Name = "lblProjektNaziv";
            this.lblProjektNaziv.SizeF = new System.Drawing.SizeF(1700F, 60F);
            this.lblProjektNaziv.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            // 
            // lStranka1
            // 
            this.lStranka1.Dpi = 254F;
            this.lStranka1.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lStranka1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 350F);
            this.lStranka1.Name = "lStranka1";
            this.lStranka1.SizeF = new System.Drawing.SizeF(400F, 45F);
            this.lStranka1.Text = "Naročnik:";
            // 
            // lblStranka1
            // 
            this.lblStranka1.Dpi = 254F;
            this.lblStranka1.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[lPrtDok].[PoslPar_Nar_Naziv]")});
            this.lblStranka1.LocationFloat = new DevExpress.Utils.PointFloat(400F, 350F);
            this.lblStranka1.Name = "lblStranka1";
            this.lblStranka1.SizeF = new System.Drawing.SizeF(1300F, 45F);
            // 
            // lStranka2
            // 
            this.lStranka2.Dpi = 254F;
            this.lStranka2.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lStranka2.LocationFloat = new DevExpress.Utils.PointFloat(0F, 420F);
            this.lStranka2.Name = "lStranka2";
            this.lStranka2.SizeF = new System.Drawing.SizeF(400F, 45F);
            this.lStranka2.Text = "Izvajalec:";
            // 
            // lblStranka2
            // 
            this.lblStranka2.Dpi = 254F;
            this.lblStranka2.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[lPrtDok].[PoslPar_Pon_Naziv]")});
            this.lblStranka2.LocationFloat = new DevExpress.Utils.PointFloat(400F, 420F);
            this.lblStranka2.Name = "lblStranka2";
            this.lblStranka2.SizeF = new System.Drawing.SizeF(1300F, 45F);
            // 
            // lStranka3
            // 
            this.lStranka3.Dpi = 254F;
            this.lStranka3.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lStranka3.LocationFloat = new DevExpress.Utils.PointFloat(0F, 490F);
            this.lStranka3.Name = "lStranka3";
            this.lStranka3.SizeF = new System.Drawing.SizeF(400F, 45F);
            this.lStranka3.Text = "Sestavil:";
            // 
            // lblStranka3
            // 
            this.lblStranka3.Dpi = 254F;
            this.lblStranka3.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[lPrtDok].[Izdelal]")});
            this.lblStranka3.LocationFloat = new DevExpress.Utils.PointFloat(400F, 490F);
            this.lblStranka3.Name = "lblStranka3";
            this.lblStranka3.SizeF = new System.Drawing.SizeF(1300F, 45F);
            // 
            // lStranka4
            // 
            this.lStranka4.Dpi = 254F;
            this.lStranka4.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lStranka4.LocationFloat = new DevExpress.Utils.PointFloat(0F, 560F);
            this.lStranka4.Name = "lStranka4";
            this.lStranka4.SizeF = new System.Drawing.SizeF(400F, 45F);
            this.lStranka4.Text = "Datum:";
            // 
            // lblStranka4
            // 
            this.lblStranka4.Dpi = 254F;
            this.lblStranka4.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "?Datum")});
            this.lblStranka4.LocationFloat = new DevExpress.Utils.PointFloat(400F, 560F);
            this.lblStranka4.Name = "lblStranka4";
            this.lblStranka4.SizeF = new System.Drawing.SizeF(1300F, 45F);
            // 
            // TopMargin
            // 
            this.TopMargin.Dpi = 254F;
            this.TopMargin.HeightF = 250F;
            this.TopMargin.Name = "TopMargin";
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
            // DetailReport1
            // 
            this.DetailReport1.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.DetailDdv});
            this.DetailReport1.DataMember = "lPrtDokDdvVertical";
            this.DetailReport1.Dpi = 254F;
            this.DetailReport1.Level = 0;
            this.DetailReport1.Name = "DetailReport1";
            // 
            // DetailDdv
            // 
            this.DetailDdv.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.lblTip,
            this.lblVred});
            this.DetailDdv.Dpi = 254F;
            this.DetailDdv.HeightF = 50F;
            this.DetailDdv.Name = "DetailDdv";
            // 
            // lblTip
            // 
            this.lblTip.Dpi = 254F;
            this.lblTip.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Tip]"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Font.Bold", "[Bold] == 1")});
            this.lblTip.LocationFloat = new DevExpress.Utils.PointFloat(500F, 0F);
            this.lblTip.Name = "lblTip";
            this.lblTip.SizeF = new System.Drawing.SizeF(800F, 45F);
            // 
            // lblVred
            // 
            this.lblVred.Dpi = 254F;
            this.lblVred.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Vred]"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Font.Bold", "[Bold] == 1")});
            this.lblVred.LocationFloat = new DevExpress.Utils.PointFloat(1300F, 0F);
            this.lblVred.Name = "lblVred";
            this.lblVred.SizeF = new System.Drawing.SizeF(400F, 45F);
            this.lblVred.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblVred.TextFormatString = "{0:N2}";
            // 
            // PrintPrtDokPrvaStran
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin,
            this.DetailReport1});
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
        private DevExpress.XtraReports.UI.XRLabel lblProjektNaziv;
        private DevExpress.XtraReports.UI.XRLabel lStranka1;
        private DevExpress.XtraReports.UI.XRLabel lblStranka1;
        private DevExpress.XtraReports.UI.XRLabel lStranka2;
        private DevExpress.XtraReports.UI.XRLabel lblStranka2;
        private DevExpress.XtraReports.UI.XRLabel lStranka3;
        private DevExpress.XtraReports.UI.XRLabel lblStranka3;
        private DevExpress.XtraReports.UI.XRLabel lStranka4;
        private DevExpress.XtraReports.UI.XRLabel lblStranka4;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        private DevExpress.XtraReports.UI.XRLine xrLine1;
        private DevExpress.XtraReports.UI.XRPageInfo xrPageInfo1;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport1;
        private DevExpress.XtraReports.UI.DetailBand DetailDdv;
        private DevExpress.XtraReports.UI.XRLabel lblTip;
        private DevExpress.XtraReports.UI.XRLabel lblVred;
    }
}
