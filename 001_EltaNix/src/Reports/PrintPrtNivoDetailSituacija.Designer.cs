namespace EltaNix.Reports
{
    partial class PrintPrtNivoDetailSituacija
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintPrtNivoDetailSituacija));
            DevExpress.XtraReports.UI.XRSummary xrSummary1 = new DevExpress.XtraReports.UI.XRSummary();
            DevExpress.XtraReports.UI.XRSummary xrSummary2 = new DevExpress.XtraReports.UI.XRSummary();
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.xrPictureBox2 = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrLabel22 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel23 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel24 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel25 = new DevExpress.XtraReports.UI.XRLabel();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.xrLine4 = new DevExpress.XtraReports.UI.XRLine();
            this.xrPageInfo2 = new DevExpress.XtraReports.UI.XRPageInfo();
            this.objectDataSource1 = new DevExpress.DataAccess.ObjectBinding.ObjectDataSource(this.components);
            this.Title = new DevExpress.XtraReports.UI.XRControlStyle();
            this.DetailCaption3 = new DevExpress.XtraReports.UI.XRControlStyle();
            this.DetailData3 = new DevExpress.XtraReports.UI.XRControlStyle();
            this.DetailData3_Odd = new DevExpress.XtraReports.UI.XRControlStyle();
            this.DetailCaptionBackground3 = new DevExpress.XtraReports.UI.XRControlStyle();
            this.PageInfo = new DevExpress.XtraReports.UI.XRControlStyle();
            this.DetailReport = new DevExpress.XtraReports.UI.DetailReportBand();
            this.Detail1 = new DevExpress.XtraReports.UI.DetailBand();
            this.xrLabel10 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel5 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel4 = new DevExpress.XtraReports.UI.XRLabel();
            this.richText2 = new DevExpress.XtraReports.UI.XRRichText();
            this.xrLabel2 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine2 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLabel9 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel8 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel7 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel6 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel3 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel30 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel18 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel1 = new DevExpress.XtraReports.UI.XRLabel();
            this.GroupHeader1 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.lblEM = new DevExpress.XtraReports.UI.XRLabel();
            this.lblKolicinaKum = new DevExpress.XtraReports.UI.XRLabel();
            this.lblVrednostKum = new DevExpress.XtraReports.UI.XRLabel();
            this.lblSituacijaKumulativno = new DevExpress.XtraReports.UI.XRLabel();
            this.lblVrednostMes = new DevExpress.XtraReports.UI.XRLabel();
            this.lblSituacijaMesecno = new DevExpress.XtraReports.UI.XRLabel();
            this.lblPogodbeniPredracun = new DevExpress.XtraReports.UI.XRLabel();
            this.lKrOpis = new DevExpress.XtraReports.UI.XRLabel();
            this.lblKolicinaMes = new DevExpress.XtraReports.UI.XRLabel();
            this.lKolicina = new DevExpress.XtraReports.UI.XRLabel();
            this.lCenaEM = new DevExpress.XtraReports.UI.XRLabel();
            this.lPostavka = new DevExpress.XtraReports.UI.XRLabel();
            this.lWBS = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine3 = new DevExpress.XtraReports.UI.XRLine();
            this.DetailReport3 = new DevExpress.XtraReports.UI.DetailReportBand();
            this.Detail4 = new DevExpress.XtraReports.UI.DetailBand();
            this.xrDKolObrMes = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDKolObr = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDKolIzvMes = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDKolIzv = new DevExpress.XtraReports.UI.XRLabel();
            this.xrOpom = new DevExpress.XtraReports.UI.XRLabel();
            this.GroupHeader3 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.lKolObrMes = new DevExpress.XtraReports.UI.XRLabel();
            this.lKolObr = new DevExpress.XtraReports.UI.XRLabel();
            this.lKolIzvMes = new DevExpress.XtraReports.UI.XRLabel();
            this.lKolIzv = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine1 = new DevExpress.XtraReports.UI.XRLine();
            this.lObdobje = new DevExpress.XtraReports.UI.XRLabel();
            this.GroupFooter1 = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.xrLine5 = new DevExpress.XtraReports.UI.XRLine();
            this.lSkupaj = new DevExpress.XtraReports.UI.XRLabel();
            this.xrSitMesecnoSum = new DevExpress.XtraReports.UI.XRLabel();
            this.xrSitKumSum = new DevExpress.XtraReports.UI.XRLabel();
            this.NivoTip2Visible = new DevExpress.XtraReports.UI.FormattingRule();
            this.NivoTip1Visible = new DevExpress.XtraReports.UI.FormattingRule();
            this.NivoTip1NotVisible = new DevExpress.XtraReports.UI.FormattingRule();
            this.NivoTip2NotVisible = new DevExpress.XtraReports.UI.FormattingRule();
            this.DetailReport2 = new DevExpress.XtraReports.UI.DetailReportBand();
            this.Detail3 = new DevExpress.XtraReports.UI.DetailBand();
            this.xrLabel11 = new DevExpress.XtraReports.UI.XRLabel();
            this.label4 = new DevExpress.XtraReports.UI.XRLabel();
            this.label5 = new DevExpress.XtraReports.UI.XRLabel();
            this.GroupHeader2 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.table1 = new DevExpress.XtraReports.UI.XRTable();
            this.tableRow1 = new DevExpress.XtraReports.UI.XRTableRow();
            this.tableCell1 = new DevExpress.XtraReports.UI.XRTableCell();
            this.lTipVred = new DevExpress.XtraReports.UI.XRLabel();
            this.tableCell2 = new DevExpress.XtraReports.UI.XRTableCell();
            this.lPogodbene = new DevExpress.XtraReports.UI.XRLabel();
            this.xrTableCell1 = new DevExpress.XtraReports.UI.XRTableCell();
            this.lKumulativno = new DevExpress.XtraReports.UI.XRLabel();
            this.DetailReport1 = new DevExpress.XtraReports.UI.DetailReportBand();
            this.Detail2 = new DevExpress.XtraReports.UI.DetailBand();
            this.DetailReport4 = new DevExpress.XtraReports.UI.DetailReportBand();
            this.Detail5 = new DevExpress.XtraReports.UI.DetailBand();
            this.xrTablePRTNivo_Kol = new DevExpress.XtraReports.UI.XRTable();
            this.xrTableRow1 = new DevExpress.XtraReports.UI.XRTableRow();
            this.Zap = new DevExpress.XtraReports.UI.XRTableCell();
            this.Oznaka = new DevExpress.XtraReports.UI.XRTableCell();
            this.Opis = new DevExpress.XtraReports.UI.XRTableCell();
            this.Formula = new DevExpress.XtraReports.UI.XRTableCell();
            this.Rezultat = new DevExpress.XtraReports.UI.XRTableCell();
            ((System.ComponentModel.ISupportInitialize)(this.objectDataSource1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.richText2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.table1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrTablePRTNivo_Kol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Dpi = 254F;
            this.Detail.Expanded = false;
            this.Detail.HeightF = 0F;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // TopMargin
            // 
            this.TopMargin.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPictureBox2,
            this.xrLabel22,
            this.xrLabel23,
            this.xrLabel24,
            this.xrLabel25});
            this.TopMargin.Dpi = 254F;
            this.TopMargin.HeightF = 231F;
            this.TopMargin.Name = "TopMargin";
            this.TopMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.TopMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            this.TopMargin.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.TopMargin_BeforePrint);
            // 
            // xrPictureBox2
            // 
            this.xrPictureBox2.Dpi = 254F;
            this.xrPictureBox2.LocationFloat = new DevExpress.Utils.PointFloat(1F, 87F);
            this.xrPictureBox2.Name = "xrPictureBox2";
            this.xrPictureBox2.SizeF = new System.Drawing.SizeF(328F, 67F);
            this.xrPictureBox2.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            // 
            // xrLabel22
            // 
            this.xrLabel22.Dpi = 254F;
            this.xrLabel22.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[lPrtPro].[Opis]")});
            this.xrLabel22.Font = new System.Drawing.Font("Arial", 6F);
            this.xrLabel22.LocationFloat = new DevExpress.Utils.PointFloat(1222F, 87F);
            this.xrLabel22.Name = "xrLabel22";
            this.xrLabel22.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel22.SizeF = new System.Drawing.SizeF(1291F, 21F);
            this.xrLabel22.StylePriority.UseFont = false;
            this.xrLabel22.StylePriority.UseTextAlignment = false;
            this.xrLabel22.Text = "xrLabel6";
            this.xrLabel22.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // xrLabel23
            // 
            this.xrLabel23.Dpi = 254F;
            this.xrLabel23.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[lPrtDok].[Opis]")});
            this.xrLabel23.Font = new System.Drawing.Font("Arial", 6F);
            this.xrLabel23.LocationFloat = new DevExpress.Utils.PointFloat(1222F, 109F);
            this.xrLabel23.Name = "xrLabel23";
            this.xrLabel23.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel23.SizeF = new System.Drawing.SizeF(1291F, 21F);
            this.xrLabel23.StylePriority.UseFont = false;
            this.xrLabel23.StylePriority.UseTextAlignment = false;
            this.xrLabel23.Text = "--- PonPogOpis ----";
            this.xrLabel23.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // xrLabel24
            // 
            this.xrLabel24.Dpi = 254F;
            this.xrLabel24.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[lPrtDok].[IDS_Val_SourceID]")});
            this.xrLabel24.Font = new System.Drawing.Font("Arial", 6F);
            this.xrLabel24.LocationFloat = new DevExpress.Utils.PointFloat(1222F, 132F);
            this.xrLabel24.Name = "xrLabel24";
            this.xrLabel24.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel24.SizeF = new System.Drawing.SizeF(1291F, 21F);
            this.xrLabel24.StylePriority.UseFont = false;
            this.xrLabel24.StylePriority.UseTextAlignment = false;
            this.xrLabel24.Text = "--- Valuta ---";
            this.xrLabel24.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // xrLabel25
            // 
            this.xrLabel25.Dpi = 254F;
            this.xrLabel25.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[lPrtDok].[PoslPar_Pon_Naziv]")});
            this.xrLabel25.Font = new System.Drawing.Font("Arial", 6F);
            this.xrLabel25.LocationFloat = new DevExpress.Utils.PointFloat(1222F, 156F);
            this.xrLabel25.Name = "xrLabel25";
            this.xrLabel25.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel25.SizeF = new System.Drawing.SizeF(1291F, 21F);
            this.xrLabel25.StylePriority.UseFont = false;
            this.xrLabel25.StylePriority.UseTextAlignment = false;
            this.xrLabel25.Text = "--- Izvajalec ---";
            this.xrLabel25.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // BottomMargin
            // 
            this.BottomMargin.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLine4,
            this.xrPageInfo2});
            this.BottomMargin.Dpi = 254F;
            this.BottomMargin.HeightF = 150F;
            this.BottomMargin.Name = "BottomMargin";
            this.BottomMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLine4
            // 
            this.xrLine4.BorderWidth = 1F;
            this.xrLine4.Dpi = 254F;
            this.xrLine4.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.xrLine4.Name = "xrLine4";
            this.xrLine4.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.xrLine4.SizeF = new System.Drawing.SizeF(2513F, 10F);
            // 
            // xrPageInfo2
            // 
            this.xrPageInfo2.Dpi = 254F;
            this.xrPageInfo2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic);
            this.xrPageInfo2.LocationFloat = new DevExpress.Utils.PointFloat(2259F, 9.999994F);
            this.xrPageInfo2.Name = "xrPageInfo2";
            this.xrPageInfo2.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrPageInfo2.SizeF = new System.Drawing.SizeF(254F, 34F);
            this.xrPageInfo2.StyleName = "PageInfo";
            this.xrPageInfo2.StylePriority.UseFont = false;
            this.xrPageInfo2.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.xrPageInfo2.TextFormatString = "{0}/{1}";
            // 
            // objectDataSource1
            // 
            this.objectDataSource1.DataSourceType = null;
            this.objectDataSource1.Name = "objectDataSource1";
            // 
            // Title
            // 
            this.Title.BackColor = System.Drawing.Color.Transparent;
            this.Title.BorderColor = System.Drawing.Color.Black;
            this.Title.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.Title.BorderWidth = 1F;
            this.Title.Font = new System.Drawing.Font("Tahoma", 14F);
            this.Title.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
            this.Title.Name = "Title";
            // 
            // DetailCaption3
            // 
            this.DetailCaption3.BackColor = System.Drawing.Color.Transparent;
            this.DetailCaption3.BorderColor = System.Drawing.Color.Transparent;
            this.DetailCaption3.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.DetailCaption3.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.DetailCaption3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
            this.DetailCaption3.Name = "DetailCaption3";
            this.DetailCaption3.Padding = new DevExpress.XtraPrinting.PaddingInfo(15, 15, 0, 0, 254F);
            this.DetailCaption3.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // DetailData3
            // 
            this.DetailData3.Font = new System.Drawing.Font("Tahoma", 8F);
            this.DetailData3.ForeColor = System.Drawing.Color.Black;
            this.DetailData3.Name = "DetailData3";
            this.DetailData3.Padding = new DevExpress.XtraPrinting.PaddingInfo(15, 15, 0, 0, 254F);
            this.DetailData3.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // DetailData3_Odd
            // 
            this.DetailData3_Odd.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            this.DetailData3_Odd.BorderColor = System.Drawing.Color.Transparent;
            this.DetailData3_Odd.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.DetailData3_Odd.BorderWidth = 1F;
            this.DetailData3_Odd.Font = new System.Drawing.Font("Tahoma", 8F);
            this.DetailData3_Odd.ForeColor = System.Drawing.Color.Black;
            this.DetailData3_Odd.Name = "DetailData3_Odd";
            this.DetailData3_Odd.Padding = new DevExpress.XtraPrinting.PaddingInfo(15, 15, 0, 0, 254F);
            this.DetailData3_Odd.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            // 
            // DetailCaptionBackground3
            // 
            this.DetailCaptionBackground3.BackColor = System.Drawing.Color.Transparent;
            this.DetailCaptionBackground3.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(206)))), ((int)(((byte)(206)))));
            this.DetailCaptionBackground3.Borders = DevExpress.XtraPrinting.BorderSide.Top;
            this.DetailCaptionBackground3.BorderWidth = 2F;
            this.DetailCaptionBackground3.Name = "DetailCaptionBackground3";
            // 
            // PageInfo
            // 
            this.PageInfo.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.PageInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
            this.PageInfo.Name = "PageInfo";
            this.PageInfo.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            // 
            // DetailReport
            // 
            this.DetailReport.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail1,
            this.GroupHeader1,
            this.DetailReport3,
            this.GroupFooter1,
            this.DetailReport4});
            this.DetailReport.DataMember = "LPrtNivo";
            this.DetailReport.DataSource = this.objectDataSource1;
            this.DetailReport.Dpi = 254F;
            this.DetailReport.Level = 1;
            this.DetailReport.Name = "DetailReport";
            // 
            // Detail1
            // 
            this.Detail1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabel10,
            this.xrLabel5,
            this.xrLabel4,
            this.richText2,
            this.xrLabel2,
            this.xrLine2,
            this.xrLabel9,
            this.xrLabel8,
            this.xrLabel7,
            this.xrLabel6,
            this.xrLabel3,
            this.xrLabel30,
            this.xrLabel18,
            this.xrLabel1});
            this.Detail1.Dpi = 254F;
            this.Detail1.HeightF = 40.98463F;
            this.Detail1.KeepTogether = true;
            this.Detail1.Name = "Detail1";
            this.Detail1.Scripts.OnBeforePrint = "Detail1_BeforePrint";
            this.Detail1.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.Detail1_BeforePrint);
            // 
            // xrLabel10
            // 
            this.xrLabel10.Dpi = 254F;
            this.xrLabel10.Font = new System.Drawing.Font("Arial", 7F);
            this.xrLabel10.LocationFloat = new DevExpress.Utils.PointFloat(1685.944F, 0F);
            this.xrLabel10.Name = "xrLabel10";
            this.xrLabel10.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel10.SizeF = new System.Drawing.SizeF(199.9999F, 34F);
            this.xrLabel10.Text = "xrLabel9";
            this.xrLabel10.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.xrLabel10.TextFormatString = "{0:n2}";
            // 
            // xrLabel5
            // 
            this.xrLabel5.Dpi = 254F;
            this.xrLabel5.Font = new System.Drawing.Font("Arial", 7F);
            this.xrLabel5.LocationFloat = new DevExpress.Utils.PointFloat(1885.944F, 3.364351E-05F);
            this.xrLabel5.Name = "xrLabel5";
            this.xrLabel5.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel5.SizeF = new System.Drawing.SizeF(199.9999F, 34F);
            this.xrLabel5.Text = "xrLabel9";
            this.xrLabel5.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.xrLabel5.TextFormatString = "{0:n2}";
            // 
            // xrLabel4
            // 
            this.xrLabel4.Dpi = 254F;
            this.xrLabel4.Font = new System.Drawing.Font("Arial", 7F);
            this.xrLabel4.LocationFloat = new DevExpress.Utils.PointFloat(2113F, 0F);
            this.xrLabel4.Name = "xrLabel4";
            this.xrLabel4.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel4.SizeF = new System.Drawing.SizeF(199.9999F, 34F);
            this.xrLabel4.Text = "xrLabel9";
            this.xrLabel4.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.xrLabel4.TextFormatString = "{0:n2}";
            // 
            // richText2
            // 
            this.richText2.Dpi = 254F;
            this.richText2.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Html", "[OrgOpis]")});
            this.richText2.Font = new System.Drawing.Font("Times New Roman", 9.75F);
            this.richText2.LocationFloat = new DevExpress.Utils.PointFloat(418.0001F, 0F);
            this.richText2.Name = "richText2";
            this.richText2.NullValueText = "test111111";
            this.richText2.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.richText2.SerializableRtfString = resources.GetString("richText2.SerializableRtfString");
            this.richText2.SizeF = new System.Drawing.SizeF(837.9459F, 30.99994F);
            this.richText2.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.richText2_BeforePrint);
            // 
            // xrLabel2
            // 
            this.xrLabel2.Dpi = 254F;
            this.xrLabel2.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[KrOpis]")});
            this.xrLabel2.Font = new System.Drawing.Font("Arial", 7F);
            this.xrLabel2.LocationFloat = new DevExpress.Utils.PointFloat(200.0001F, 3.433228E-05F);
            this.xrLabel2.Name = "xrLabel2";
            this.xrLabel2.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel2.SizeF = new System.Drawing.SizeF(218F, 34F);
            this.xrLabel2.Text = "xrLabel2";
            this.xrLabel2.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLine2
            // 
            this.xrLine2.AnchorVertical = DevExpress.XtraReports.UI.VerticalAnchorStyles.Bottom;
            this.xrLine2.BorderWidth = 1F;
            this.xrLine2.CanPublish = false;
            this.xrLine2.Dpi = 254F;
            this.xrLine2.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.xrLine2.LineStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.xrLine2.LocationFloat = new DevExpress.Utils.PointFloat(1.000154F, 34F);
            this.xrLine2.Name = "xrLine2";
            this.xrLine2.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.xrLine2.SizeF = new System.Drawing.SizeF(2511.999F, 5.512154F);
            // 
            // xrLabel9
            // 
            this.xrLabel9.Dpi = 254F;
            this.xrLabel9.Font = new System.Drawing.Font("Arial", 7F);
            this.xrLabel9.LocationFloat = new DevExpress.Utils.PointFloat(2313F, 0F);
            this.xrLabel9.Name = "xrLabel9";
            this.xrLabel9.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel9.SizeF = new System.Drawing.SizeF(199.9999F, 34F);
            this.xrLabel9.Text = "xrLabel9";
            this.xrLabel9.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.xrLabel9.TextFormatString = "{0:n2}";
            // 
            // xrLabel8
            // 
            this.xrLabel8.Dpi = 254F;
            this.xrLabel8.Font = new System.Drawing.Font("Arial", 7F);
            this.xrLabel8.LocationFloat = new DevExpress.Utils.PointFloat(1511.946F, 0F);
            this.xrLabel8.Name = "xrLabel8";
            this.xrLabel8.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel8.SizeF = new System.Drawing.SizeF(150F, 32F);
            this.xrLabel8.Text = "xrLabel8";
            this.xrLabel8.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.xrLabel8.TextFormatString = "{0:n2}";
            // 
            // xrLabel7
            // 
            this.xrLabel7.Dpi = 254F;
            this.xrLabel7.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Kol]")});
            this.xrLabel7.Font = new System.Drawing.Font("Arial", 7F);
            this.xrLabel7.LocationFloat = new DevExpress.Utils.PointFloat(1255.946F, 0F);
            this.xrLabel7.Name = "xrLabel7";
            this.xrLabel7.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel7.Scripts.OnBeforePrint = "xrLabel7_BeforePrint";
            this.xrLabel7.SizeF = new System.Drawing.SizeF(150F, 34F);
            this.xrLabel7.Text = "xrLabel7";
            this.xrLabel7.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // xrLabel6
            // 
            this.xrLabel6.Dpi = 254F;
            this.xrLabel6.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[MerEnotaKrOpis]")});
            this.xrLabel6.Font = new System.Drawing.Font("Arial", 7F);
            this.xrLabel6.LocationFloat = new DevExpress.Utils.PointFloat(1405.946F, 0F);
            this.xrLabel6.Name = "xrLabel6";
            this.xrLabel6.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel6.SizeF = new System.Drawing.SizeF(106F, 34F);
            this.xrLabel6.Text = "xrLabel6";
            this.xrLabel6.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel3
            // 
            this.xrLabel3.Dpi = 254F;
            this.xrLabel3.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Sif]")});
            this.xrLabel3.Font = new System.Drawing.Font("Arial", 7F);
            this.xrLabel3.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.xrLabel3.Name = "xrLabel3";
            this.xrLabel3.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel3.SizeF = new System.Drawing.SizeF(200F, 34F);
            this.xrLabel3.Text = "xrLabel3";
            this.xrLabel3.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel30
            // 
            this.xrLabel30.Dpi = 254F;
            this.xrLabel30.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Sif]")});
            this.xrLabel30.Font = new System.Drawing.Font("Arial", 8.5F, System.Drawing.FontStyle.Bold);
            this.xrLabel30.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.xrLabel30.Name = "xrLabel30";
            this.xrLabel30.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel30.SizeF = new System.Drawing.SizeF(200F, 34F);
            this.xrLabel30.Text = "xrLabel30";
            this.xrLabel30.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel18
            // 
            this.xrLabel18.Dpi = 254F;
            this.xrLabel18.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[KrOpis]")});
            this.xrLabel18.Font = new System.Drawing.Font("Arial", 8.5F, System.Drawing.FontStyle.Bold);
            this.xrLabel18.LocationFloat = new DevExpress.Utils.PointFloat(200F, 0F);
            this.xrLabel18.Name = "xrLabel18";
            this.xrLabel18.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel18.SizeF = new System.Drawing.SizeF(218F, 34F);
            this.xrLabel18.Text = "xrLabel18";
            this.xrLabel18.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLabel1
            // 
            this.xrLabel1.Dpi = 254F;
            this.xrLabel1.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Opis]")});
            this.xrLabel1.Font = new System.Drawing.Font("Arial", 8.5F, (System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline));
            this.xrLabel1.LocationFloat = new DevExpress.Utils.PointFloat(418.0001F, 0F);
            this.xrLabel1.Multiline = true;
            this.xrLabel1.Name = "xrLabel1";
            this.xrLabel1.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel1.SizeF = new System.Drawing.SizeF(837.9459F, 34F);
            this.xrLabel1.Text = "xrLabel1";
            this.xrLabel1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // GroupHeader1
            // 
            this.GroupHeader1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.lblEM,
            this.lblKolicinaKum,
            this.lblVrednostKum,
            this.lblSituacijaKumulativno,
            this.lblVrednostMes,
            this.lblSituacijaMesecno,
            this.lblPogodbeniPredracun,
            this.lKrOpis,
            this.lblKolicinaMes,
            this.lKolicina,
            this.lCenaEM,
            this.lPostavka,
            this.lWBS,
            this.xrLine3});
            this.GroupHeader1.Dpi = 254F;
            this.GroupHeader1.HeightF = 66.70831F;
            this.GroupHeader1.Name = "GroupHeader1";
            this.GroupHeader1.RepeatEveryPage = true;
            // 
            // lblEM
            // 
            this.lblEM.Dpi = 254F;
            this.lblEM.Font = new System.Drawing.Font("Courier New", 6.5F);
            this.lblEM.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblEM.LocationFloat = new DevExpress.Utils.PointFloat(1405.946F, 40.19615F);
            this.lblEM.Name = "lblEM";
            this.lblEM.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblEM.SizeF = new System.Drawing.SizeF(106F, 21F);
            this.lblEM.StylePriority.UseTextAlignment = false;
            this.lblEM.Text = "EM";
            this.lblEM.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // lblKolicinaKum
            // 
            this.lblKolicinaKum.Dpi = 254F;
            this.lblKolicinaKum.Font = new System.Drawing.Font("Courier New", 6.5F);
            this.lblKolicinaKum.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblKolicinaKum.LocationFloat = new DevExpress.Utils.PointFloat(2113F, 40.19616F);
            this.lblKolicinaKum.Name = "lblKolicinaKum";
            this.lblKolicinaKum.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblKolicinaKum.SizeF = new System.Drawing.SizeF(200F, 21F);
            this.lblKolicinaKum.Text = "Količina";
            this.lblKolicinaKum.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // lblVrednostKum
            // 
            this.lblVrednostKum.Dpi = 254F;
            this.lblVrednostKum.Font = new System.Drawing.Font("Courier New", 6.5F);
            this.lblVrednostKum.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblVrednostKum.LocationFloat = new DevExpress.Utils.PointFloat(2313F, 40.19616F);
            this.lblVrednostKum.Name = "lblVrednostKum";
            this.lblVrednostKum.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblVrednostKum.SizeF = new System.Drawing.SizeF(200F, 21F);
            this.lblVrednostKum.Text = "Vrednost";
            this.lblVrednostKum.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // lblSituacijaKumulativno
            // 
            this.lblSituacijaKumulativno.Dpi = 254F;
            this.lblSituacijaKumulativno.Font = new System.Drawing.Font("Courier New", 6.5F);
            this.lblSituacijaKumulativno.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblSituacijaKumulativno.LocationFloat = new DevExpress.Utils.PointFloat(2162.609F, 19.19615F);
            this.lblSituacijaKumulativno.Name = "lblSituacijaKumulativno";
            this.lblSituacijaKumulativno.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblSituacijaKumulativno.SizeF = new System.Drawing.SizeF(328F, 21F);
            this.lblSituacijaKumulativno.Text = "Situacija kumulativno";
            this.lblSituacijaKumulativno.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // lblVrednostMes
            // 
            this.lblVrednostMes.Dpi = 254F;
            this.lblVrednostMes.Font = new System.Drawing.Font("Courier New", 6.5F);
            this.lblVrednostMes.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblVrednostMes.LocationFloat = new DevExpress.Utils.PointFloat(1885.944F, 40.19616F);
            this.lblVrednostMes.Name = "lblVrednostMes";
            this.lblVrednostMes.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblVrednostMes.SizeF = new System.Drawing.SizeF(200F, 21F);
            this.lblVrednostMes.Text = "Vrednost";
            this.lblVrednostMes.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // lblSituacijaMesecno
            // 
            this.lblSituacijaMesecno.Dpi = 254F;
            this.lblSituacijaMesecno.Font = new System.Drawing.Font("Courier New", 6.5F);
            this.lblSituacijaMesecno.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblSituacijaMesecno.LocationFloat = new DevExpress.Utils.PointFloat(1757.944F, 19.19615F);
            this.lblSituacijaMesecno.Name = "lblSituacijaMesecno";
            this.lblSituacijaMesecno.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblSituacijaMesecno.SizeF = new System.Drawing.SizeF(328F, 21F);
            this.lblSituacijaMesecno.Text = "Situacija mesečno";
            this.lblSituacijaMesecno.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // lblPogodbeniPredracun
            // 
            this.lblPogodbeniPredracun.Dpi = 254F;
            this.lblPogodbeniPredracun.Font = new System.Drawing.Font("Courier New", 6.5F);
            this.lblPogodbeniPredracun.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblPogodbeniPredracun.LocationFloat = new DevExpress.Utils.PointFloat(1.000154F, 19.7083F);
            this.lblPogodbeniPredracun.Name = "lblPogodbeniPredracun";
            this.lblPogodbeniPredracun.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblPogodbeniPredracun.SizeF = new System.Drawing.SizeF(328F, 21F);
            this.lblPogodbeniPredracun.Text = "Pogodbeni predračun";
            this.lblPogodbeniPredracun.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // lKrOpis
            // 
            this.lKrOpis.Dpi = 254F;
            this.lKrOpis.Font = new System.Drawing.Font("Courier New", 6.5F);
            this.lKrOpis.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lKrOpis.LocationFloat = new DevExpress.Utils.PointFloat(200F, 40.70831F);
            this.lKrOpis.Name = "lKrOpis";
            this.lKrOpis.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lKrOpis.SizeF = new System.Drawing.SizeF(218F, 21F);
            this.lKrOpis.Text = "KrOpis";
            this.lKrOpis.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // lblKolicinaMes
            // 
            this.lblKolicinaMes.Dpi = 254F;
            this.lblKolicinaMes.Font = new System.Drawing.Font("Courier New", 6.5F);
            this.lblKolicinaMes.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblKolicinaMes.LocationFloat = new DevExpress.Utils.PointFloat(1685.944F, 40.19616F);
            this.lblKolicinaMes.Name = "lblKolicinaMes";
            this.lblKolicinaMes.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lblKolicinaMes.SizeF = new System.Drawing.SizeF(200F, 21F);
            this.lblKolicinaMes.Text = "Količina";
            this.lblKolicinaMes.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // lKolicina
            // 
            this.lKolicina.Dpi = 254F;
            this.lKolicina.Font = new System.Drawing.Font("Courier New", 6.5F);
            this.lKolicina.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lKolicina.LocationFloat = new DevExpress.Utils.PointFloat(1255.946F, 40.70831F);
            this.lKolicina.Name = "lKolicina";
            this.lKolicina.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lKolicina.SizeF = new System.Drawing.SizeF(150F, 21F);
            this.lKolicina.Text = "Količina";
            this.lKolicina.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // lCenaEM
            // 
            this.lCenaEM.Dpi = 254F;
            this.lCenaEM.Font = new System.Drawing.Font("Courier New", 6.5F);
            this.lCenaEM.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lCenaEM.LocationFloat = new DevExpress.Utils.PointFloat(1511.946F, 40.19616F);
            this.lCenaEM.Name = "lCenaEM";
            this.lCenaEM.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lCenaEM.SizeF = new System.Drawing.SizeF(150F, 21F);
            this.lCenaEM.Text = "Cena/EM";
            this.lCenaEM.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // lPostavka
            // 
            this.lPostavka.Dpi = 254F;
            this.lPostavka.Font = new System.Drawing.Font("Courier New", 6.5F);
            this.lPostavka.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lPostavka.LocationFloat = new DevExpress.Utils.PointFloat(418F, 40.70831F);
            this.lPostavka.Name = "lPostavka";
            this.lPostavka.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lPostavka.SizeF = new System.Drawing.SizeF(612F, 21F);
            this.lPostavka.Text = "Postavka";
            this.lPostavka.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // lWBS
            // 
            this.lWBS.Dpi = 254F;
            this.lWBS.Font = new System.Drawing.Font("Courier New", 6.5F);
            this.lWBS.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lWBS.LocationFloat = new DevExpress.Utils.PointFloat(0F, 40.70831F);
            this.lWBS.Name = "lWBS";
            this.lWBS.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lWBS.SizeF = new System.Drawing.SizeF(200F, 21F);
            this.lWBS.Text = "WBS";
            this.lWBS.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrLine3
            // 
            this.xrLine3.BorderColor = System.Drawing.SystemColors.ControlText;
            this.xrLine3.BorderWidth = 1F;
            this.xrLine3.Dpi = 254F;
            this.xrLine3.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.xrLine3.LocationFloat = new DevExpress.Utils.PointFloat(0F, 61.19616F);
            this.xrLine3.Name = "xrLine3";
            this.xrLine3.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.xrLine3.SizeF = new System.Drawing.SizeF(2513F, 5.512154F);
            // 
            // DetailReport3
            // 
            this.DetailReport3.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail4,
            this.GroupHeader3});
            this.DetailReport3.Dpi = 254F;
            this.DetailReport3.Level = 0;
            this.DetailReport3.Name = "DetailReport3";
            // 
            // Detail4
            // 
            this.Detail4.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrDKolObrMes,
            this.xrDKolObr,
            this.xrDKolIzvMes,
            this.xrDKolIzv,
            this.xrOpom});
            this.Detail4.Dpi = 254F;
            this.Detail4.HeightF = 23.82979F;
            this.Detail4.HierarchyPrintOptions.Indent = 50.8F;
            this.Detail4.KeepTogether = true;
            this.Detail4.Name = "Detail4";
            this.Detail4.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.Detail4_BeforePrint);
            // 
            // xrDKolObrMes
            // 
            this.xrDKolObrMes.Dpi = 254F;
            this.xrDKolObrMes.Font = new System.Drawing.Font("Arial", 5F);
            this.xrDKolObrMes.LocationFloat = new DevExpress.Utils.PointFloat(633.4595F, 1.607621F);
            this.xrDKolObrMes.Name = "xrDKolObrMes";
            this.xrDKolObrMes.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrDKolObrMes.SizeF = new System.Drawing.SizeF(144.4866F, 21.00001F);
            this.xrDKolObrMes.StylePriority.UseFont = false;
            this.xrDKolObrMes.StylePriority.UseTextAlignment = false;
            this.xrDKolObrMes.Text = "xrLabel6";
            this.xrDKolObrMes.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // xrDKolObr
            // 
            this.xrDKolObr.Dpi = 254F;
            this.xrDKolObr.Font = new System.Drawing.Font("Arial", 5F);
            this.xrDKolObr.LocationFloat = new DevExpress.Utils.PointFloat(488.973F, 1.607621F);
            this.xrDKolObr.Name = "xrDKolObr";
            this.xrDKolObr.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrDKolObr.SizeF = new System.Drawing.SizeF(144.4866F, 21.00001F);
            this.xrDKolObr.StylePriority.UseFont = false;
            this.xrDKolObr.StylePriority.UseTextAlignment = false;
            this.xrDKolObr.Text = "xrLabel6";
            this.xrDKolObr.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // xrDKolIzvMes
            // 
            this.xrDKolIzvMes.Dpi = 254F;
            this.xrDKolIzvMes.Font = new System.Drawing.Font("Arial", 5F);
            this.xrDKolIzvMes.LocationFloat = new DevExpress.Utils.PointFloat(344.4865F, 1.607621F);
            this.xrDKolIzvMes.Name = "xrDKolIzvMes";
            this.xrDKolIzvMes.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrDKolIzvMes.SizeF = new System.Drawing.SizeF(144.4866F, 21.00001F);
            this.xrDKolIzvMes.StylePriority.UseFont = false;
            this.xrDKolIzvMes.StylePriority.UseTextAlignment = false;
            this.xrDKolIzvMes.Text = "xrLabel6";
            this.xrDKolIzvMes.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // xrDKolIzv
            // 
            this.xrDKolIzv.Dpi = 254F;
            this.xrDKolIzv.Font = new System.Drawing.Font("Arial", 5F);
            this.xrDKolIzv.LocationFloat = new DevExpress.Utils.PointFloat(199.9999F, 1.607621F);
            this.xrDKolIzv.Name = "xrDKolIzv";
            this.xrDKolIzv.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrDKolIzv.SizeF = new System.Drawing.SizeF(144.4866F, 21.00001F);
            this.xrDKolIzv.StylePriority.UseFont = false;
            this.xrDKolIzv.StylePriority.UseTextAlignment = false;
            this.xrDKolIzv.Text = "xrLabel6";
            this.xrDKolIzv.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // xrOpom
            // 
            this.xrOpom.Dpi = 254F;
            this.xrOpom.Font = new System.Drawing.Font("Arial", 5F);
            this.xrOpom.LocationFloat = new DevExpress.Utils.PointFloat(55.5134F, 1.607621F);
            this.xrOpom.Name = "xrOpom";
            this.xrOpom.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrOpom.SizeF = new System.Drawing.SizeF(144.4866F, 21.00001F);
            this.xrOpom.StylePriority.UseFont = false;
            this.xrOpom.Text = "xrLabel6";
            this.xrOpom.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // GroupHeader3
            // 
            this.GroupHeader3.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.lKolObrMes,
            this.lKolObr,
            this.lKolIzvMes,
            this.lKolIzv,
            this.xrLine1,
            this.lObdobje});
            this.GroupHeader3.Dpi = 254F;
            this.GroupHeader3.HeightF = 28.69516F;
            this.GroupHeader3.Name = "GroupHeader3";
            // 
            // lKolObrMes
            // 
            this.lKolObrMes.Dpi = 254F;
            this.lKolObrMes.Font = new System.Drawing.Font("Courier New", 5F);
            this.lKolObrMes.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lKolObrMes.LocationFloat = new DevExpress.Utils.PointFloat(633.4595F, 7.69516F);
            this.lKolObrMes.Name = "lKolObrMes";
            this.lKolObrMes.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lKolObrMes.SizeF = new System.Drawing.SizeF(144.4865F, 21F);
            this.lKolObrMes.StylePriority.UseFont = false;
            this.lKolObrMes.StylePriority.UseTextAlignment = false;
            this.lKolObrMes.Text = "KolObrMes";
            this.lKolObrMes.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // lKolObr
            // 
            this.lKolObr.Dpi = 254F;
            this.lKolObr.Font = new System.Drawing.Font("Courier New", 5F);
            this.lKolObr.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lKolObr.LocationFloat = new DevExpress.Utils.PointFloat(488.973F, 7.69516F);
            this.lKolObr.Name = "lKolObr";
            this.lKolObr.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lKolObr.SizeF = new System.Drawing.SizeF(144.4865F, 21F);
            this.lKolObr.StylePriority.UseFont = false;
            this.lKolObr.StylePriority.UseTextAlignment = false;
            this.lKolObr.Text = "KolObr";
            this.lKolObr.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // lKolIzvMes
            // 
            this.lKolIzvMes.Dpi = 254F;
            this.lKolIzvMes.Font = new System.Drawing.Font("Courier New", 5F);
            this.lKolIzvMes.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lKolIzvMes.LocationFloat = new DevExpress.Utils.PointFloat(344.4865F, 7.69516F);
            this.lKolIzvMes.Name = "lKolIzvMes";
            this.lKolIzvMes.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lKolIzvMes.SizeF = new System.Drawing.SizeF(144.4865F, 21F);
            this.lKolIzvMes.StylePriority.UseFont = false;
            this.lKolIzvMes.StylePriority.UseTextAlignment = false;
            this.lKolIzvMes.Text = "KolIzvMes";
            this.lKolIzvMes.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // lKolIzv
            // 
            this.lKolIzv.Dpi = 254F;
            this.lKolIzv.Font = new System.Drawing.Font("Courier New", 5F);
            this.lKolIzv.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lKolIzv.LocationFloat = new DevExpress.Utils.PointFloat(199.9999F, 7.69516F);
            this.lKolIzv.Name = "lKolIzv";
            this.lKolIzv.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lKolIzv.SizeF = new System.Drawing.SizeF(144.4865F, 21F);
            this.lKolIzv.StylePriority.UseFont = false;
            this.lKolIzv.StylePriority.UseTextAlignment = false;
            this.lKolIzv.Text = "KolIzv";
            this.lKolIzv.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // xrLine1
            // 
            this.xrLine1.BorderColor = System.Drawing.SystemColors.ControlText;
            this.xrLine1.BorderWidth = 1F;
            this.xrLine1.Dpi = 254F;
            this.xrLine1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.xrLine1.LocationFloat = new DevExpress.Utils.PointFloat(55.5134F, 23.18299F);
            this.xrLine1.Name = "xrLine1";
            this.xrLine1.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.xrLine1.SizeF = new System.Drawing.SizeF(745.38F, 5.512154F);
            // 
            // lObdobje
            // 
            this.lObdobje.Dpi = 254F;
            this.lObdobje.Font = new System.Drawing.Font("Courier New", 5F);
            this.lObdobje.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lObdobje.LocationFloat = new DevExpress.Utils.PointFloat(55.5134F, 7.69516F);
            this.lObdobje.Name = "lObdobje";
            this.lObdobje.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lObdobje.SizeF = new System.Drawing.SizeF(144.4865F, 21F);
            this.lObdobje.StylePriority.UseFont = false;
            this.lObdobje.StylePriority.UseTextAlignment = false;
            this.lObdobje.Text = "Obdobje";
            this.lObdobje.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // GroupFooter1
            // 
            this.GroupFooter1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLine5,
            this.lSkupaj,
            this.xrSitMesecnoSum,
            this.xrSitKumSum});
            this.GroupFooter1.Dpi = 254F;
            this.GroupFooter1.HeightF = 55.11744F;
            this.GroupFooter1.Name = "GroupFooter1";
            this.GroupFooter1.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.GroupFooter1_BeforePrint);
            // 
            // xrLine5
            // 
            this.xrLine5.Dpi = 254F;
            this.xrLine5.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.xrLine5.Name = "xrLine5";
            this.xrLine5.SizeF = new System.Drawing.SizeF(2512.999F, 5.000008F);
            // 
            // lSkupaj
            // 
            this.lSkupaj.Dpi = 254F;
            this.lSkupaj.Font = new System.Drawing.Font("Arial", 8F);
            this.lSkupaj.LocationFloat = new DevExpress.Utils.PointFloat(937.9462F, 4.999963F);
            this.lSkupaj.Name = "lSkupaj";
            this.lSkupaj.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lSkupaj.SizeF = new System.Drawing.SizeF(318F, 32.99999F);
            this.lSkupaj.Text = "Skupaj:";
            this.lSkupaj.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // xrSitMesecnoSum
            // 
            this.xrSitMesecnoSum.Dpi = 254F;
            this.xrSitMesecnoSum.Font = new System.Drawing.Font("Arial", 8F);
            this.xrSitMesecnoSum.LocationFloat = new DevExpress.Utils.PointFloat(1889.235F, 4.999963F);
            this.xrSitMesecnoSum.Name = "xrSitMesecnoSum";
            this.xrSitMesecnoSum.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrSitMesecnoSum.SizeF = new System.Drawing.SizeF(196.7086F, 32.99999F);
            xrSummary1.FormatString = "{0:n2}";
            this.xrSitMesecnoSum.Summary = xrSummary1;
            this.xrSitMesecnoSum.Text = "xrLabel8";
            this.xrSitMesecnoSum.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.xrSitMesecnoSum.TextFormatString = "{0:n2}";
            // 
            // xrSitKumSum
            // 
            this.xrSitKumSum.Dpi = 254F;
            this.xrSitKumSum.Font = new System.Drawing.Font("Arial", 8F);
            this.xrSitKumSum.LocationFloat = new DevExpress.Utils.PointFloat(2313F, 4.999963F);
            this.xrSitKumSum.Name = "xrSitKumSum";
            this.xrSitKumSum.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrSitKumSum.SizeF = new System.Drawing.SizeF(200F, 32.99999F);
            xrSummary2.FormatString = "{0:n2}";
            this.xrSitKumSum.Summary = xrSummary2;
            this.xrSitKumSum.Text = "xrLabel8";
            this.xrSitKumSum.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.xrSitKumSum.TextFormatString = "{0:n2}";
            // 
            // NivoTip2Visible
            // 
            this.NivoTip2Visible.Formatting.Visible = DevExpress.Utils.DefaultBoolean.True;
            this.NivoTip2Visible.Name = "NivoTip2Visible";
            // 
            // NivoTip1Visible
            // 
            this.NivoTip1Visible.Formatting.Visible = DevExpress.Utils.DefaultBoolean.True;
            this.NivoTip1Visible.Name = "NivoTip1Visible";
            // 
            // NivoTip1NotVisible
            // 
            this.NivoTip1NotVisible.Formatting.Visible = DevExpress.Utils.DefaultBoolean.False;
            this.NivoTip1NotVisible.Name = "NivoTip1NotVisible";
            // 
            // NivoTip2NotVisible
            // 
            this.NivoTip2NotVisible.Formatting.Visible = DevExpress.Utils.DefaultBoolean.False;
            this.NivoTip2NotVisible.Name = "NivoTip2NotVisible";
            // 
            // DetailReport2
            // 
            this.DetailReport2.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail3,
            this.GroupHeader2});
            this.DetailReport2.DataMember = "lPrtDokDdvVertical";
            this.DetailReport2.DataSource = this.objectDataSource1;
            this.DetailReport2.Dpi = 254F;
            this.DetailReport2.Level = 2;
            this.DetailReport2.Name = "DetailReport2";
            // 
            // Detail3
            // 
            this.Detail3.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabel11,
            this.label4,
            this.label5});
            this.Detail3.Dpi = 254F;
            this.Detail3.HeightF = 34F;
            this.Detail3.Name = "Detail3";
            this.Detail3.Scripts.OnBeforePrint = "Detail3_BeforePrint";
            this.Detail3.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.Detail3_BeforePrint);
            // 
            // xrLabel11
            // 
            this.xrLabel11.Dpi = 254F;
            this.xrLabel11.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Vred]")});
            this.xrLabel11.Font = new System.Drawing.Font("Arial", 7F);
            this.xrLabel11.LocationFloat = new DevExpress.Utils.PointFloat(652.9998F, 0F);
            this.xrLabel11.Name = "xrLabel11";
            this.xrLabel11.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel11.SizeF = new System.Drawing.SizeF(230F, 34F);
            this.xrLabel11.StylePriority.UseFont = false;
            this.xrLabel11.StylePriority.UseTextAlignment = false;
            this.xrLabel11.Text = "label5";
            this.xrLabel11.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.xrLabel11.TextFormatString = "{0:n2}";
            // 
            // label4
            // 
            this.label4.Dpi = 254F;
            this.label4.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Tip]")});
            this.label4.Font = new System.Drawing.Font("Arial", 7F);
            this.label4.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.label4.Name = "label4";
            this.label4.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label4.SizeF = new System.Drawing.SizeF(423F, 34F);
            this.label4.StylePriority.UseFont = false;
            this.label4.Text = "label4";
            // 
            // label5
            // 
            this.label5.Dpi = 254F;
            this.label5.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[VredMes]")});
            this.label5.Font = new System.Drawing.Font("Arial", 7F);
            this.label5.LocationFloat = new DevExpress.Utils.PointFloat(423F, 0F);
            this.label5.Name = "label5";
            this.label5.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.label5.SizeF = new System.Drawing.SizeF(230F, 34F);
            this.label5.StylePriority.UseFont = false;
            this.label5.StylePriority.UseTextAlignment = false;
            this.label5.Text = "label5";
            this.label5.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.label5.TextFormatString = "{0:n2}";
            // 
            // GroupHeader2
            // 
            this.GroupHeader2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.table1});
            this.GroupHeader2.Dpi = 254F;
            this.GroupHeader2.HeightF = 88.50002F;
            this.GroupHeader2.Name = "GroupHeader2";
            // 
            // table1
            // 
            this.table1.BorderColor = System.Drawing.SystemColors.ControlDarkDark;
            this.table1.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.table1.Dpi = 254F;
            this.table1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.table1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 25F);
            this.table1.Name = "table1";
            this.table1.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.tableRow1});
            this.table1.SizeF = new System.Drawing.SizeF(882.9999F, 63.50002F);
            this.table1.StylePriority.UseBorderColor = false;
            this.table1.StylePriority.UseBorders = false;
            this.table1.StylePriority.UseForeColor = false;
            // 
            // tableRow1
            // 
            this.tableRow1.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.tableCell1,
            this.tableCell2,
            this.xrTableCell1});
            this.tableRow1.Dpi = 254F;
            this.tableRow1.Font = new System.Drawing.Font("Courier New", 6F);
            this.tableRow1.Name = "tableRow1";
            this.tableRow1.StylePriority.UseFont = false;
            this.tableRow1.Weight = 1D;
            // 
            // tableCell1
            // 
            this.tableCell1.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.tableCell1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.lTipVred});
            this.tableCell1.Dpi = 254F;
            this.tableCell1.Name = "tableCell1";
            this.tableCell1.StylePriority.UseBorders = false;
            this.tableCell1.Weight = 0.774252591238242D;
            // 
            // lTipVred
            // 
            this.lTipVred.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lTipVred.Dpi = 254F;
            this.lTipVred.Font = new System.Drawing.Font("Courier New", 6F);
            this.lTipVred.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lTipVred.LocationFloat = new DevExpress.Utils.PointFloat(0F, 10F);
            this.lTipVred.Name = "lTipVred";
            this.lTipVred.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lTipVred.SizeF = new System.Drawing.SizeF(300F, 21F);
            this.lTipVred.StylePriority.UseBorders = false;
            this.lTipVred.StylePriority.UseFont = false;
            this.lTipVred.StylePriority.UseForeColor = false;
            this.lTipVred.StylePriority.UseTextAlignment = false;
            this.lTipVred.Text = "Tip vrednosti";
            this.lTipVred.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // tableCell2
            // 
            this.tableCell2.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.tableCell2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.lPogodbene});
            this.tableCell2.Dpi = 254F;
            this.tableCell2.Name = "tableCell2";
            this.tableCell2.StylePriority.UseBorders = false;
            this.tableCell2.Weight = 0.4209882086343103D;
            // 
            // lPogodbene
            // 
            this.lPogodbene.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lPogodbene.Dpi = 254F;
            this.lPogodbene.Font = new System.Drawing.Font("Courier New", 6F);
            this.lPogodbene.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lPogodbene.LocationFloat = new DevExpress.Utils.PointFloat(0F, 10.00001F);
            this.lPogodbene.Name = "lPogodbene";
            this.lPogodbene.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lPogodbene.SizeF = new System.Drawing.SizeF(229.9999F, 21.00001F);
            this.lPogodbene.StylePriority.UseBorders = false;
            this.lPogodbene.StylePriority.UseFont = false;
            this.lPogodbene.StylePriority.UseForeColor = false;
            this.lPogodbene.StylePriority.UseTextAlignment = false;
            this.lPogodbene.Text = "Pogodbene";
            this.lPogodbene.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // xrTableCell1
            // 
            this.xrTableCell1.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
            this.xrTableCell1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.lKumulativno});
            this.xrTableCell1.Dpi = 254F;
            this.xrTableCell1.Multiline = true;
            this.xrTableCell1.Name = "xrTableCell1";
            this.xrTableCell1.StylePriority.UseBorders = false;
            this.xrTableCell1.Text = "xrTableCell1";
            this.xrTableCell1.Weight = 0.4209882086343103D;
            // 
            // lKumulativno
            // 
            this.lKumulativno.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.lKumulativno.Dpi = 254F;
            this.lKumulativno.Font = new System.Drawing.Font("Courier New", 6F);
            this.lKumulativno.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lKumulativno.LocationFloat = new DevExpress.Utils.PointFloat(0.0001831055F, 9.999969F);
            this.lKumulativno.Name = "lKumulativno";
            this.lKumulativno.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.lKumulativno.SizeF = new System.Drawing.SizeF(229.9999F, 21.00001F);
            this.lKumulativno.StylePriority.UseBorders = false;
            this.lKumulativno.StylePriority.UseFont = false;
            this.lKumulativno.StylePriority.UseForeColor = false;
            this.lKumulativno.StylePriority.UseTextAlignment = false;
            this.lKumulativno.Text = "Pogodbene";
            this.lKumulativno.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // DetailReport1
            // 
            this.DetailReport1.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail2});
            this.DetailReport1.DataMember = "LParametri";
            this.DetailReport1.DataSource = this.objectDataSource1;
            this.DetailReport1.Dpi = 254F;
            this.DetailReport1.Expanded = false;
            this.DetailReport1.Level = 0;
            this.DetailReport1.Name = "DetailReport1";
            // 
            // Detail2
            // 
            this.Detail2.Dpi = 254F;
            this.Detail2.HeightF = 0F;
            this.Detail2.Name = "Detail2";
            // 
            // DetailReport4
            // 
            this.DetailReport4.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail5});
            this.DetailReport4.Dpi = 254F;
            this.DetailReport4.Level = 1;
            this.DetailReport4.Name = "DetailReport4";
            // 
            // Detail5
            // 
            this.Detail5.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrTablePRTNivo_Kol});
            this.Detail5.Dpi = 254F;
            this.Detail5.HeightF = 45.34681F;
            this.Detail5.HierarchyPrintOptions.Indent = 50.8F;
            this.Detail5.Name = "Detail5";
            this.Detail5.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.Detail5_BeforePrint);
            // 
            // xrTablePRTNivo_Kol
            // 
            this.xrTablePRTNivo_Kol.BackColor = System.Drawing.Color.Gainsboro;
            this.xrTablePRTNivo_Kol.Dpi = 254F;
            this.xrTablePRTNivo_Kol.Font = new System.Drawing.Font("Arial", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.xrTablePRTNivo_Kol.LocationFloat = new DevExpress.Utils.PointFloat(796.554F, 0F);
            this.xrTablePRTNivo_Kol.Name = "xrTablePRTNivo_Kol";
            this.xrTablePRTNivo_Kol.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 96F);
            this.xrTablePRTNivo_Kol.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.xrTableRow1});
            this.xrTablePRTNivo_Kol.SizeF = new System.Drawing.SizeF(1089.39F, 34F);
            this.xrTablePRTNivo_Kol.StylePriority.UseBackColor = false;
            this.xrTablePRTNivo_Kol.StylePriority.UseFont = false;
            // 
            // xrTableRow1
            // 
            this.xrTableRow1.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.Zap,
            this.Oznaka,
            this.Opis,
            this.Formula,
            this.Rezultat});
            this.xrTableRow1.Dpi = 254F;
            this.xrTableRow1.Name = "xrTableRow1";
            this.xrTableRow1.Weight = 1D;
            // 
            // Zap
            // 
            this.Zap.CanGrow = false;
            this.Zap.Dpi = 254F;
            this.Zap.Name = "Zap";
            this.Zap.Text = "Zap";
            this.Zap.Weight = 0.19639781794246433D;
            this.Zap.WordWrap = false;
            // 
            // Oznaka
            // 
            this.Oznaka.CanGrow = false;
            this.Oznaka.Dpi = 254F;
            this.Oznaka.Name = "Oznaka";
            this.Oznaka.Text = "Oznaka";
            this.Oznaka.Weight = 0.23818458712256174D;
            this.Oznaka.WordWrap = false;
            // 
            // Opis
            // 
            this.Opis.CanGrow = false;
            this.Opis.Dpi = 254F;
            this.Opis.Name = "Opis";
            this.Opis.Text = "Opis";
            this.Opis.Weight = 1.7383296913567827D;
            this.Opis.WordWrap = false;
            // 
            // Formula
            // 
            this.Formula.CanGrow = false;
            this.Formula.Dpi = 254F;
            this.Formula.Name = "Formula";
            this.Formula.Text = "Formula\r\n";
            this.Formula.Weight = 1.4541796047873765D;
            this.Formula.WordWrap = false;
            // 
            // Rezultat
            // 
            this.Rezultat.CanGrow = false;
            this.Rezultat.Dpi = 254F;
            this.Rezultat.Name = "Rezultat";
            this.Rezultat.StylePriority.UseTextAlignment = false;
            this.Rezultat.Text = "Rezultat";
            this.Rezultat.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.Rezultat.Weight = 0.8559609247558524D;
            this.Rezultat.WordWrap = false;
            // 
            // PrintPrtNivoDetailSituacija
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin,
            this.DetailReport,
            this.DetailReport2,
            this.DetailReport1});
            this.ComponentStorage.AddRange(new System.ComponentModel.IComponent[] {
            this.objectDataSource1});
            this.DataSource = this.objectDataSource1;
            this.Dpi = 254F;
            this.Landscape = true;
            this.Margins = new System.Drawing.Printing.Margins(254, 203, 231, 150);
            this.PageHeight = 2100;
            this.PageWidth = 2970;
            this.PaperKind = System.Drawing.Printing.PaperKind.A4;
            this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
            this.SnapGridSize = 25F;
            this.StyleSheet.AddRange(new DevExpress.XtraReports.UI.XRControlStyle[] {
            this.Title,
            this.DetailCaption3,
            this.DetailData3,
            this.DetailData3_Odd,
            this.DetailCaptionBackground3,
            this.PageInfo});
            this.Version = "20.2";
            this.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.PrintPrtNivoDetail_BeforePrint);
            ((System.ComponentModel.ISupportInitialize)(this.objectDataSource1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.richText2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.table1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrTablePRTNivo_Kol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion

        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource1;
        private DevExpress.XtraReports.UI.XRControlStyle Title;
        private DevExpress.XtraReports.UI.XRControlStyle DetailCaption3;
        private DevExpress.XtraReports.UI.XRControlStyle DetailData3;
        private DevExpress.XtraReports.UI.XRControlStyle DetailData3_Odd;
        private DevExpress.XtraReports.UI.XRControlStyle DetailCaptionBackground3;
        private DevExpress.XtraReports.UI.XRControlStyle PageInfo;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport;
        private DevExpress.XtraReports.UI.DetailBand Detail1;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeader1;
        private DevExpress.XtraReports.UI.FormattingRule NivoTip2Visible;
        private DevExpress.XtraReports.UI.FormattingRule NivoTip2NotVisible;
        private DevExpress.XtraReports.UI.FormattingRule NivoTip1NotVisible;
        private DevExpress.XtraReports.UI.FormattingRule NivoTip1Visible;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport2;
        private DevExpress.XtraReports.UI.DetailBand Detail3;
        private DevExpress.XtraReports.UI.XRPictureBox xrPictureBox2;
        private DevExpress.XtraReports.UI.XRLabel xrLabel22;
        private DevExpress.XtraReports.UI.XRLabel xrLabel23;
        private DevExpress.XtraReports.UI.XRLabel xrLabel24;
        private DevExpress.XtraReports.UI.XRLabel xrLabel25;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeader2;
        private DevExpress.XtraReports.UI.XRTable table1;
        private DevExpress.XtraReports.UI.XRTableRow tableRow1;
        private DevExpress.XtraReports.UI.XRTableCell tableCell1;
        private DevExpress.XtraReports.UI.XRLabel lTipVred;
        private DevExpress.XtraReports.UI.XRTableCell tableCell2;
        private DevExpress.XtraReports.UI.XRLabel lPogodbene;
        private DevExpress.XtraReports.UI.XRLine xrLine4;
        private DevExpress.XtraReports.UI.XRPageInfo xrPageInfo2;
        private DevExpress.XtraReports.UI.XRLabel label4;
        private DevExpress.XtraReports.UI.XRLabel label5;
        private DevExpress.XtraReports.UI.XRLabel lKrOpis;
        private DevExpress.XtraReports.UI.XRLabel lblKolicinaMes;
        private DevExpress.XtraReports.UI.XRLabel lKolicina;
        private DevExpress.XtraReports.UI.XRLabel lCenaEM;
        private DevExpress.XtraReports.UI.XRLabel lPostavka;
        private DevExpress.XtraReports.UI.XRLabel lWBS;
        private DevExpress.XtraReports.UI.XRLine xrLine3;
        private DevExpress.XtraReports.UI.XRLabel xrLabel30;
        private DevExpress.XtraReports.UI.XRLabel xrLabel1;
        private DevExpress.XtraReports.UI.XRLabel xrLabel18;
        private DevExpress.XtraReports.UI.XRLabel xrLabel2;
        private DevExpress.XtraReports.UI.XRLine xrLine2;
        private DevExpress.XtraReports.UI.XRLabel xrLabel9;
        private DevExpress.XtraReports.UI.XRLabel xrLabel8;
        private DevExpress.XtraReports.UI.XRLabel xrLabel7;
        private DevExpress.XtraReports.UI.XRLabel xrLabel6;
        private DevExpress.XtraReports.UI.XRLabel xrLabel3;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport1;
        private DevExpress.XtraReports.UI.DetailBand Detail2;
        private DevExpress.XtraReports.UI.XRRichText richText2;
        private DevExpress.XtraReports.UI.XRLabel lblSituacijaMesecno;
        private DevExpress.XtraReports.UI.XRLabel lblPogodbeniPredracun;
        private DevExpress.XtraReports.UI.XRLabel lblKolicinaKum;
        private DevExpress.XtraReports.UI.XRLabel lblVrednostKum;
        private DevExpress.XtraReports.UI.XRLabel lblSituacijaKumulativno;
        private DevExpress.XtraReports.UI.XRLabel lblVrednostMes;
        private DevExpress.XtraReports.UI.XRLabel xrLabel10;
        private DevExpress.XtraReports.UI.XRLabel xrLabel5;
        private DevExpress.XtraReports.UI.XRLabel xrLabel4;
        private DevExpress.XtraReports.UI.XRLabel lblEM;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport3;
        private DevExpress.XtraReports.UI.DetailBand Detail4;
        private DevExpress.XtraReports.UI.XRLabel xrOpom;
        private DevExpress.XtraReports.UI.XRLabel xrDKolObrMes;
        private DevExpress.XtraReports.UI.XRLabel xrDKolObr;
        private DevExpress.XtraReports.UI.XRLabel xrDKolIzvMes;
        private DevExpress.XtraReports.UI.XRLabel xrDKolIzv;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeader3;
        private DevExpress.XtraReports.UI.XRLabel lKolObrMes;
        private DevExpress.XtraReports.UI.XRLabel lKolObr;
        private DevExpress.XtraReports.UI.XRLabel lKolIzvMes;
        private DevExpress.XtraReports.UI.XRLabel lKolIzv;
        private DevExpress.XtraReports.UI.XRLine xrLine1;
        private DevExpress.XtraReports.UI.XRLabel lObdobje;
        private DevExpress.XtraReports.UI.XRLabel xrLabel11;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell1;
        private DevExpress.XtraReports.UI.XRLabel lKumulativno;
        private DevExpress.XtraReports.UI.GroupFooterBand GroupFooter1;
        private DevExpress.XtraReports.UI.XRLabel lSkupaj;
        private DevExpress.XtraReports.UI.XRLabel xrSitMesecnoSum;
        private DevExpress.XtraReports.UI.XRLabel xrSitKumSum;
        private DevExpress.XtraReports.UI.XRLine xrLine5;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport4;
        private DevExpress.XtraReports.UI.DetailBand Detail5;
        private DevExpress.XtraReports.UI.XRTable xrTablePRTNivo_Kol;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow1;
        private DevExpress.XtraReports.UI.XRTableCell Zap;
        private DevExpress.XtraReports.UI.XRTableCell Oznaka;
        private DevExpress.XtraReports.UI.XRTableCell Opis;
        private DevExpress.XtraReports.UI.XRTableCell Formula;
        private DevExpress.XtraReports.UI.XRTableCell Rezultat;
    }
}
