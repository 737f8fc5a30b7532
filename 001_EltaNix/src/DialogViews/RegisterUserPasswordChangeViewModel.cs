namespace EltaNix.DialogViews
{
    #region Using directives
    using System.Windows;
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.DataAnnotations;
    using DevExpress.Mvvm.POCO;
    using DevExpress.Xpf.DocumentViewer;
    using DevExpress.Xpf.Grid;
    using NLog;
    using SQLite;
    using EltaNix.Common;
    using EltaNix.Common.DataViews;
    using EltaNix.Common.WebApiConnect;
    using EltaNix.Documents;
    using EltaNix.Knjiga;
    using EltaNix.PRBazeViews;
    using SAB = EltaNix.PRBazeViews.StavbeBaza;
    using VM = EltaNix.PRBazeViews.CenikiPostavkeBaza.CenikiPostavkeVM;
    using EltaNix.Properties;
    using EltaNix.UserControls;
    using EltaNix.Views;
    using static Common.mMailServerUtils;
    using System.ComponentModel.DataAnnotations;
    #endregion
    [POCOViewModel()]
    public class RegisterUserPasswordChangeViewModel
    {
        /// <summary>
        /// OldPasswordApp is bound to the old-password box, while OldPassword holds the stored
        /// password the view compares against, set by the caller.
        /// </summary>
        public virtual string OldPasswordApp { get; set; }
        public virtual string OldPassword { get; set; }
        public virtual string NewPassword { get; set; }
        public virtual string ConfirmPassword { get; set; }
        public virtual bool PritisnilOK { get; set; }

        #region Constructor
        public RegisterUserPasswordChangeViewModel()
        {
            // Stays false unless OK is pressed, so the caller can tell confirmation from
            // cancellation.
            PritisnilOK = false;
        }
        #endregion

    }
}
