namespace EltaNix.Reports
{
    partial class PrintPrtDokRekapitulacijaSituacija
    {
        #region Designer generated code

        // Only what differs from PrintPrtDokRekapitulacija: the value column becomes the cumulative
        // billed value (VredObr), and a monthly column (VredObrMes, VredMes) is added beside it.
        private void InitializeComponent()
        {
            this.lVred2 = new DevExpress.XtraReports.UI.XRLabel();
            this.lblVred2 = new DevExpress.XtraReports.UI.XRLabel();
            this.lblVredMes = new DevExpress.XtraReports.UI.XRLabel();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // GroupHeader1
            // 
            this.GroupHeader1.Controls.Add(this.lVred2);
            // 
            // lOpis
            // 
            this.lOpis.SizeF = new System.Drawing.SizeF(800F, 45F);
            // 
            // lVred1
            // 
            this.lVred1.LocationFloat = new DevExpress.Utils.PointFloat(1100F, 0F);
            this.lVred1.SizeF = new System.Drawing.SizeF(300F, 45F);
            this.lVred1.Text = "Kumulativno";
            // 
            // lVred2
            // 
            this.lVred2.Dpi = 254F;
            this.lVred2.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold);
            this.lVred2.LocationFloat = new DevExpress.Utils.PointFloat(1400F, 0F);
            this.lVred2.Name = "lVred2";
            this.lVred2.SizeF = new System.Drawing.SizeF(300F, 45F);
            this.lVred2.Text = "Mesečno";
            this.lVred2.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // Detail1
            // 
            this.Detail1.Controls.Add(this.lblVred2);
            // 
            // lblOpis
            // 
            this.lblOpis.SizeF = new System.Drawing.SizeF(800F, 45F);
            // 
            // lblVred1
            // 
            this.lblVred1.ExpressionBindings.Clear();
            this.lblVred1.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[VredObr]")});
            this.lblVred1.LocationFloat = new DevExpress.Utils.PointFloat(1100F, 0F);
            this.lblVred1.SizeF = new System.Drawing.SizeF(300F, 45F);
            // 
            // lblVred2
            // 
            this.lblVred2.Dpi = 254F;
            this.lblVred2.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[VredObrMes]")});
            this.lblVred2.LocationFloat = new DevExpress.Utils.PointFloat(1400F, 0F);
            this.lblVred2.Name = "lblVred2";
            this.lblVred2.SizeF = new System.Drawing.SizeF(300F, 45F);
            this.lblVred2.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblVred2.TextFormatString = "{0:N2}";
            // 
            // DetailDdv
            // 
            this.DetailDdv.Controls.Add(this.lblVredMes);
            // 
            // lblTip
            // 
            this.lblTip.SizeF = new System.Drawing.SizeF(600F, 45F);
            // 
            // lblVred
            // 
            this.lblVred.LocationFloat = new DevExpress.Utils.PointFloat(1100F, 0F);
            this.lblVred.SizeF = new System.Drawing.SizeF(300F, 45F);
            // 
            // lblVredMes
            // 
            this.lblVredMes.Dpi = 254F;
            this.lblVredMes.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[VredMes]"),
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Font.Bold", "[Bold] == 1")});
            this.lblVredMes.LocationFloat = new DevExpress.Utils.PointFloat(1400F, 0F);
            this.lblVredMes.Name = "lblVredMes";
            this.lblVredMes.SizeF = new System.Drawing.SizeF(300F, 45F);
            this.lblVredMes.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.lblVredMes.TextFormatString = "{0:N2}";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion

        private DevExpress.XtraReports.UI.XRLabel lVred2;
        private DevExpress.XtraReports.UI.XRLabel lblVred2;
        private DevExpress.XtraReports.UI.XRLabel lblVredMes;
    }
}
