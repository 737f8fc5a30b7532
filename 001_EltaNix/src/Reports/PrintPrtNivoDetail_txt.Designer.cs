namespace EltaNix.Reports
{
    partial class PrintPrtNivoDetail_txt
    {
        #region Designer generated code

        // Only what differs from PrintPrtNivoDetail: the date in the page header, and the plain
        // description (Opis) in place of the rich one.
        private void InitializeComponent()
        {
            this.lblDatum = new DevExpress.XtraReports.UI.XRLabel();
            this.lblOpis = new DevExpress.XtraReports.UI.XRLabel();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // TopMargin
            // 
            this.TopMargin.Controls.Add(this.lblDatum);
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
            // Detail1
            // 
            this.Detail1.Controls.Remove(this.richOpis);
            this.Detail1.Controls.Add(this.lblOpis);
            // 
            // lblOpis
            // 
            this.lblOpis.CanGrow = true;
            this.lblOpis.Dpi = 254F;
            this.lblOpis.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Opis]")});
            this.lblOpis.LocationFloat = new DevExpress.Utils.PointFloat(250F, 0F);
            this.lblOpis.Multiline = true;
            this.lblOpis.Name = "lblOpis";
            this.lblOpis.SizeF = new System.Drawing.SizeF(700F, 45F);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion

        private DevExpress.XtraReports.UI.XRLabel lblDatum;
        private DevExpress.XtraReports.UI.XRLabel lblOpis;
    }
}
