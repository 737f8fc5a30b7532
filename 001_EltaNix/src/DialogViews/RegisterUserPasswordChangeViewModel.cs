/*
 * Holds the password values the RegisterUserPasswordChangeView dialog works with. The view
 * compares the typed old password against OldPassword and sets PritisnilOK when the user confirms
 * with OK.
 */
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
    using static EltaNix.Common.WebApiConnect;
    using EltaNix.Properties;
    using EltaNix.Views;
    using System.ComponentModel.DataAnnotations;
    #endregion
    [POCOViewModel()]
    public class RegisterUserPasswordChangeViewModel
    {
        public virtual string OldPasswordApp { get; set; }
        public virtual string OldPassword { get; set; }
        public virtual string NewPassword { get; set; }
        public virtual string ConfirmPassword { get; set; }
        public virtual bool PritisnilOK { get; set; }

        #region Constructor
        public RegisterUserPasswordChangeViewModel()
        {
            // PritisnilOK stays false unless OK is pressed, so closing the window any other way
            // reads as a cancel.
            PritisnilOK = false;
        }
        #endregion

    }
}
