namespace EltaNix.Reports
{
    partial class PrintSituacija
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
            this.lNeto = new DevExpress.XtraReports.UI.XRLabel();
            this.lBruto = new DevExpress.XtraReports.UI.XRLabel();
            this.lPrenos = new DevExpress.XtraReports.UI.XRLabel();
            this.lblPrenosNeto = new DevExpress.XtraReports.UI.XRLabel();
            this.lblPrenosBruto = new DevExpress.XtraReports.UI.XRLabel();
            this.lTekoca = new DevExpress.XtraReports.UI.XRLabel();
            this.lblTekocaNeto = new DevExpress.XtraReports.UI.XRLabel();
            this.lblTekocaBruto = new DevExpress.XtraReports.UI.XRLabel();
            this.lSkupaj = new DevExpress.XtraReports.UI.XRLabel();
            this.lblSkupajNeto = new DevExpress.XtraReports.UI.XRLabel();
            this.lblSkupajBruto = new DevExpress.XtraReports.UI.XRLabel();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.lblProjekt = new DevExpress.XtraReports.UI.XRLabel();
            this.lblDokument = new DevExpress.XtraReports.UI.XRLabel();
            this.lblDatum = new DevExpress.XtraReports.UI.XRLabel();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.xrLine1 = new DevExpress.XtraReports.UI.XRLine();
            this.xrPageInfo1 = new DevExpress.XtraReports.UI.XRPageInfo();
            this.DetailReport = new DevExpress.XtraReports.UI.DetailReportBand();
            this.GroupHeader1 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.lMesec = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine2 = new DevExpress.XtraReports.UI.XRLine();
            this.Detail1 = new DevExpress.XtraReports.UI.DetailBand();
            this.lblMesec = new DevExpress.XtraReports.UI.XRLabel();
            this.lblMesecNeto = new DevExpress.XtraReports.UI.XRLabel();
            this.lblMesecBruto = new DevExpress.XtraReports.UI.XRLabel();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.lNeto,
            this.lBruto,
            this.lPrenos,
            this.lblPrenosNeto,
            this.lblPrenosBruto,
            this.lTekoca,
            this.lblTekocaNeto,
            this.lblTekocaBruto,
            this.lSkupaj,
            this.lblSkupajNeto,
            this.lblSkupajBruto});
            this.Detail.Dpi = 254F;
            this.Detail.HeightF = 300F;
            this.Detail.Name = "Detail";
            // 
            // lNeto
            // 
            this.lNeto.Dpi = 254F;
            this.lNeto.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lNeto.LocationFloat = new DevExpress.Utils.PointFloat(900F, 0F);
            this.lNeto.Name = "lNeto";
            this.lNeto.SizeF = new System.Drawing.SizeF(400F, 45F);
            this.lNeto.Text = "Neto";
            this.lNeto.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // lBruto
            // 
            this.lBruto.Dpi = 254F;
            this.lBruto.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lBruto.LocationFloat = new DevExpress.Utils.PointFloat(1300F, 0F);
            this.lBruto.Name = "lBruto";
            this.lBruto.SizeF = new System.Drawing.SizeF(400F, 45F);
            this.lBruto.Text = "Bruto";
            this.lBruto.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // lPrenos
            // 
            this.lPrenos.Dpi = 254F;
            this.lPrenos.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lPrenos.LocationFloat = new DevExpress.Utils.PointFloat(0F, 60F);
            this.lPrenos.Name = "lPrenos";
            this.lPrenos.SizeF = new System.Drawing.SizeF(900F, 45F);
            this.lPrenos.Text = "Prenos iz preteklega leta";
            // 
            // lblPrenosNeto
            // 
            this.lblPrenosNeto.Dpi = 254F;
            this.lblPrenosNeto.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[lanskaSituacija].[VredObrBrezPop]")});
            this.lblPrenosNeto.LocationFloat = new DevExpress.Utils.PointFloat(900F, 60F);
            this.lblPrenosNeto.Name = "lblPrenosNeto";
            this.lblPrenosNeto.SizeF = new System.Drawing.SizeF(400F, 45F);
            this.lblPrenosNeto.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblPrenosNeto.TextFormatString = "{0:N2}";
            // 
            // lblPrenosBruto
            // 
            this.lblPrenosBruto.Dpi = 254F;
            this.lblPrenosBruto.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[lanskaSituacija].[VredObrBru]")});
            this.lblPrenosBruto.LocationFloat = new DevExpress.Utils.PointFloat(1300F, 60F);
            this.lblPrenosBruto.Name = "lblPrenosBruto";
            this.lblPrenosBruto.SizeF = new System.Drawing.SizeF(400F, 45F);
            this.lblPrenosBruto.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblPrenosBruto.TextFormatString = "{0:N2}";
            // 
            // lTekoca
            // 
            this.lTekoca.Dpi = 254F;
            this.lTekoca.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lTekoca.LocationFloat = new DevExpress.Utils.PointFloat(0F, 120F);
            this.lTekoca.Name = "lTekoca";
            this.lTekoca.SizeF = new System.Drawing.SizeF(900F, 45F);
            this.lTekoca.Text = "Tekoča situacija";
            // 
            // lblTekocaNeto
            // 
            this.lblTekocaNeto.Dpi = 254F;
            this.lblTekocaNeto.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[trenSituacija].[VredObrBrezPopMes]")});
            this.lblTekocaNeto.LocationFloat = new DevExpress.Utils.PointFloat(900F, 120F);
            this.lblTekocaNeto.Name = "lblTekocaNeto";
            this.lblTekocaNeto.SizeF = new System.Drawing.SizeF(400F, 45F);
            this.lblTekocaNeto.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblTekocaNeto.TextFormatString = "{0:N2}";
            // 
            // lblTekocaBruto
            // 
            this.lblTekocaBruto.Dpi = 254F;
            this.lblTekocaBruto.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[trenSituacija].[VredObrMesBru]")});
            this.lblTekocaBruto.LocationFloat = new DevExpress.Utils.PointFloat(1300F, 120F);
            this.lblTekocaBruto.Name = "lblTekocaBruto";
            this.lblTekocaBruto.SizeF = new System.Drawing.SizeF(400F, 45F);
            this.lblTekocaBruto.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblTekocaBruto.TextFormatString = "{0:N2}";
            // 
            // lSkupaj
            // 
            this.lSkupaj.Dpi = 254F;
            this.lSkupaj.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lSkupaj.LocationFloat = new DevExpress.Utils.PointFloat(0F, 180F);
            this.lSkupaj.Name = "lSkupaj";
            this.lSkupaj.SizeF = new System.Drawing.SizeF(900F, 45F);
            this.lSkupaj.Text = "Skupaj";
            // 
            // lblSkupajNeto
            // 
            this.lblSkupajNeto.Dpi = 254F;
            this.lblSkupajNeto.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[VredObrBrezPop]")});
            this.lblSkupajNeto.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lblSkupajNeto.LocationFloat = new DevExpress.Utils.PointFloat(900F, 180F);
            this.lblSkupajNeto.Name = "lblSkupajNeto";
            this.lblSkupajNeto.SizeF = new System.Drawing.SizeF(400F, 45F);
            this.lblSkupajNeto.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblSkupajNeto.TextFormatString = "{0:N2}";
            // 
            // lblSkupajBruto
            // 
            this.lblSkupajBruto.Dpi = 254F;
            this.lblSkupajBruto.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[VredObrBru]")});
            this.lblSkupajBruto.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lblSkupajBruto.LocationFloat = new DevExpress.Utils.PointFloat(1300F, 180F);
            this.lblSkupajBruto.Name = "lblSkupajBruto";
            this.lblSkupajBruto.SizeF = new System.Drawing.SizeF(400F, 45F);
            this.lblSkupajBruto.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblSkupajBruto.TextFormatString = "{0:N2}";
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
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[DokPonudba].[PoslPar_Nar_Naziv]")});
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
            // DetailReport
            // 
            this.DetailReport.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.GroupHeader1,
            this.Detail1});
            this.DetailReport.DataMember = "lSituacijeTekoceLeto";
            this.DetailReport.Dpi = 254F;
            this.DetailReport.Level = 0;
            this.DetailReport.Name = "DetailReport";
            // 
            // GroupHeader1
            // 
            this.GroupHeader1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.lMesec,
            this.xrLine2});
            this.GroupHeader1.Dpi = 254F;
            this.GroupHeader1.HeightF = 70F;
            this.GroupHeader1.Name = "GroupHeader1";
            // 
            // lMesec
            // 
            this.lMesec.Dpi = 254F;
            this.lMesec.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lMesec.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.lMesec.Name = "lMesec";
            this.lMesec.SizeF = new System.Drawing.SizeF(900F, 45F);
            this.lMesec.Text = "Mesec";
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
            this.lblMesec,
            this.lblMesecNeto,
            this.lblMesecBruto});
            this.Detail1.Dpi = 254F;
            this.Detail1.HeightF = 50F;
            this.Detail1.Name = "Detail1";
            // 
            // lblMesec
            // 
            this.lblMesec.Dpi = 254F;
            this.lblMesec.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Mesec]")});
            this.lblMesec.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.lblMesec.Name = "lblMesec";
            this.lblMesec.SizeF = new System.Drawing.SizeF(900F, 45F);
            // 
            // lblMesecNeto
            // 
            this.lblMesecNeto.Dpi = 254F;
            this.lblMesecNeto.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[VredObrBrezPopMes]")});
            this.lblMesecNeto.LocationFloat = new DevExpress.Utils.PointFloat(900F, 0F);
            this.lblMesecNeto.Name = "lblMesecNeto";
            this.lblMesecNeto.SizeF = new System.Drawing.SizeF(400F, 45F);
            this.lblMesecNeto.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblMesecNeto.TextFormatString = "{0:N2}";
            // 
            // lblMesecBruto
            // 
            this.lblMesecBruto.Dpi = 254F;
            this.lblMesecBruto.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[VredObrMesBru]")});
            this.lblMesecBruto.LocationFloat = new DevExpress.Utils.PointFloat(1300F, 0F);
            this.lblMesecBruto.Name = "lblMesecBruto";
            this.lblMesecBruto.SizeF = new System.Drawing.SizeF(400F, 45F);
            this.lblMesecBruto.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblMesecBruto.TextFormatString = "{0:N2}";
            // 
            // PrintSituacija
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
        private DevExpress.XtraReports.UI.XRLabel lNeto;
        private DevExpress.XtraReports.UI.XRLabel lBruto;
        private DevExpress.XtraReports.UI.XRLabel lPrenos;
        private DevExpress.XtraReports.UI.XRLabel lblPrenosNeto;
        private DevExpress.XtraReports.UI.XRLabel lblPrenosBruto;
        private DevExpress.XtraReports.UI.XRLabel lTekoca;
        private DevExpress.XtraReports.UI.XRLabel lblTekocaNeto;
        private DevExpress.XtraReports.UI.XRLabel lblTekocaBruto;
        private DevExpress.XtraReports.UI.XRLabel lSkupaj;
        private DevExpress.XtraReports.UI.XRLabel lblSkupajNeto;
        private DevExpress.XtraReports.UI.XRLabel lblSkupajBruto;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.XRLabel lblProjekt;
        private DevExpress.XtraReports.UI.XRLabel lblDokument;
        private DevExpress.XtraReports.UI.XRLabel lblDatum;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        private DevExpress.XtraReports.UI.XRLine xrLine1;
        private DevExpress.XtraReports.UI.XRPageInfo xrPageInfo1;
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeader1;
        private DevExpress.XtraReports.UI.XRLabel lMesec;
        private DevExpress.XtraReports.UI.XRLine xrLine2;
        private DevExpress.XtraReports.UI.DetailBand Detail1;
        private DevExpress.XtraReports.UI.XRLabel lblMesec;
        private DevExpress.XtraReports.UI.XRLabel lblMesecNeto;
        private DevExpress.XtraReports.UI.XRLabel lblMesecBruto;
    }
}
