namespace EltaNix.Reports
{
    partial class PrintPrtDokRekapitulacija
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
            this.lblDatum = new DevExpress.XtraReports.UI.XRLabel();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.xrLine1 = new DevExpress.XtraReports.UI.XRLine();
            this.xrPageInfo1 = new DevExpress.XtraReports.UI.XRPageInfo();
            this.DetailReport = new DevExpress.XtraReports.UI.DetailReportBand();
            this.GroupHeader1 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.lWBS = new DevExpress.XtraReports.UI.XRLabel();
            this.lOpis = new DevExpress.XtraReports.UI.XRLabel();
            this.lVred1 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine2 = new DevExpress.XtraReports.UI.XRLine();
            this.Detail1 = new DevExpress.XtraReports.UI.DetailBand();
            this.lblSif = new DevExpress.XtraReports.UI.XRLabel();
            this.lblOpis = new DevExpress.XtraReports.UI.XRLabel();
            this.lblVred1 = new DevExpress.XtraReports.UI.XRLabel();
            this.DetailReport1 = new DevExpress.XtraReports.UI.DetailReportBand();
            this.DetailDdv = new DevExpress.XtraReports.UI.DetailBand();
            this.lblTip = new DevExpress.XtraReports.UI.XRLabel();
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
            this.lOpis,
            this.lVred1,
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
            this.lWBS.SizeF = new System.Drawing.SizeF(300F, 45F);
            this.lWBS.Text = "WBS";
            // 
            // lOpis
            // 
            this.lOpis.Dpi = 254F;
            this.lOpis.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lOpis.LocationFloat = new DevExpress.Utils.PointFloat(300F, 0F);
            this.lOpis.Name = "lOpis";
            this.lOpis.SizeF = new System.Drawing.SizeF(1000F, 45F);
            this.lOpis.Text = "Opis";
            // 
            // lVred1
            // 
            this.lVred1.Dpi = 254F;
            this.lVred1.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lVred1.LocationFloat = new DevExpress.Utils.PointFloat(1300F, 0F);
            this.lVred1.Name = "lVred1";
            this.lVred1.SizeF = new System.Drawing.SizeF(400F, 45F);
            this.lVred1.Text = "Vrednost";
            this.lVred1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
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
            this.lblOpis,
            this.lblVred1});
            this.Detail1.Dpi = 254F;
            this.Detail1.HeightF = 50F;
            this.Detail1.Name = "Detail1";
            this.Detail1.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.Detail1_BeforePrint);
            // 
            // lblSif
            // 
            this.lblSif.Dpi = 254F;
            this.lblSif.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Sif]")});
            this.lblSif.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.lblSif.Name = "lblSif";
            this.lblSif.SizeF = new System.Drawing.SizeF(300F, 45F);
            // 
            // lblOpis
            // 
            this.lblOpis.CanGrow = true;
            this.lblOpis.Dpi = 254F;
            this.lblOpis.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Opis]")});
            this.lblOpis.LocationFloat = new DevExpress.Utils.PointFloat(300F, 0F);
            this.lblOpis.Name = "lblOpis";
            this.lblOpis.SizeF = new System.Drawing.SizeF(1000F, 45F);
            // 
            // lblVred1
            // 
            this.lblVred1.Dpi = 254F;
            this.lblVred1.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Vred]")});
            this.lblVred1.LocationFloat = new DevExpress.Utils.PointFloat(1300F, 0F);
            this.lblVred1.Name = "lblVred1";
            this.lblVred1.SizeF = new System.Drawing.SizeF(400F, 45F);
            this.lblVred1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblVred1.TextFormatString = "{0:N2}";
            // 
            // DetailReport1
            // 
            this.DetailReport1.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.DetailDdv});
            this.DetailReport1.DataMember = "lPrtDokDdvVertical";
            this.DetailReport1.Dpi = 254F;
            this.DetailReport1.Level = 1;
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
            // PrintPrtDokRekapitulacija
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin,
            this.DetailReport,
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
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.XRLabel lblProjekt;
        private DevExpress.XtraReports.UI.XRLabel lblDokument;
        private DevExpress.XtraReports.UI.XRLabel lblDatum;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        private DevExpress.XtraReports.UI.XRLine xrLine1;
        private DevExpress.XtraReports.UI.XRPageInfo xrPageInfo1;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport;
        protected DevExpress.XtraReports.UI.GroupHeaderBand GroupHeader1;
        private DevExpress.XtraReports.UI.XRLabel lWBS;
        protected DevExpress.XtraReports.UI.XRLabel lOpis;
        protected DevExpress.XtraReports.UI.XRLabel lVred1;
        private DevExpress.XtraReports.UI.XRLine xrLine2;
        protected DevExpress.XtraReports.UI.DetailBand Detail1;
        private DevExpress.XtraReports.UI.XRLabel lblSif;
        protected DevExpress.XtraReports.UI.XRLabel lblOpis;
        protected DevExpress.XtraReports.UI.XRLabel lblVred1;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport1;
        protected DevExpress.XtraReports.UI.DetailBand DetailDdv;
        protected DevExpress.XtraReports.UI.XRLabel lblTip;
        protected DevExpress.XtraReports.UI.XRLabel lblVred;
    }
}
