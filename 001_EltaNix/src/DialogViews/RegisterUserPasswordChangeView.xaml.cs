/*
 * Code-behind for a password-change dialog that checks its three password fields again after each
 * edit. ValidacijaVnosa copies the field texts into an Api_PasswordChange object and runs
 * data-annotation validation on it. It lists each message in txtNapake and marks the editors each
 * result names. OK is enabled only when validation passes and the typed old password equals the
 * view model's OldPassword. Pressing OK sets PritisnilOK on the view model before closing, so the
 * caller can tell a confirmation from any other way of closing.
 */
namespace EltaNix.DialogViews
{
    #region Using directives

    using System;
    using System.Collections.Generic;
    using System.Windows;
    using NLog;
    using IO = System.IO;

    using SQLite;

    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Editors.Validation;
    using DevExpress.Xpf.Editors.ExpressionEditor;

    using DevExpress.Xpf.Editors.Helpers;
    using EltaNix.Common;
    using EltaNix.Properties;

    using DevExpress.Mvvm;
    using DevExpress.Xpf.Editors;
    using System.ComponentModel.DataAnnotations;
    using System.Windows.Controls;
    using static EltaNix.Common.WebApiConnect;

    #endregion

    /// <summary>
    /// Interaction logic for RegisterUserPasswordChangeView.xaml
    /// </summary>
    public partial class RegisterUserPasswordChangeView : ThemedWindow
    {
        #region Variables
        #endregion Variables

        #region Constructor
        public RegisterUserPasswordChangeView()
        {
            InitializeComponent();
            // Validation runs once at construction, so the button and messages match the initial
            // field contents before any edit.
            ValidacijaVnosa();
        }
        #endregion Constructor

        #region Methods
        private void ValidacijaVnosa()
        {
            Api_PasswordChange ppcVM = new Api_PasswordChange();

            try
            {
                // Clears the state left by the previous run; without this, messages and error
                // marks would build up across edits.
                txtNapake.Text = "";

                txtOldPassword.ShowError = false;
                txtNewPassword.ShowError = false;
                txtConfirmPassword.ShowError = false;

                ppcVM.OldPassword = txtOldPassword.Text;
                ppcVM.NewPassword = txtNewPassword.Text;
                ppcVM.ConfirmPassword = txtConfirmPassword.Text;

                var context = new ValidationContext(ppcVM);
                var results = new List<System.ComponentModel.DataAnnotations.ValidationResult>();
                // The final true checks all validation attributes, not only [Required], on every
                // property of Api_PasswordChange.
                var valid = Validator.TryValidateObject(ppcVM, context, results, true);

                if (!valid)
                {
                    foreach (var result in results)
                    {
                        // Messages are appended one per line, so two failures give two lines in
                        // txtNapake.
                        txtNapake.Text = string.Format("{0}{1}{2}", txtNapake.Text, result.ErrorMessage, Environment.NewLine);

                        // A result may name several members, and each matching field gets a
                        // warning-level error. Names outside the three cases appear only in the
                        // text.
                        foreach (var prop in result.MemberNames)
                        {
                            switch (prop)
                            {
                                case "OldPassword":
                                    txtOldPassword.ShowError = true;
                                    BaseEditHelper.SetValidationError(txtOldPassword, new BaseValidationError(result.ErrorMessage, null, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning));
                                    break;
                                case "NewPassword":
                                    txtNewPassword.ShowError = true;
                                    BaseEditHelper.SetValidationError(txtNewPassword, new BaseValidationError(result.ErrorMessage, null, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning));
                                    break;
                                case "ConfirmPassword":
                                    txtConfirmPassword.ShowError = true;
                                    BaseEditHelper.SetValidationError(txtConfirmPassword, new BaseValidationError(result.ErrorMessage, null, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning));
                                    break;
                            }
                        }
                    }
                    btnOk.IsEnabled = false;
                }
                else
                {
                    btnOk.IsEnabled = true;
                }

                // This check runs after annotation validation and can disable OK even when all
                // annotations pass. string.Compare here is case-sensitive, so "Abc" and "abc"
                // count as different.
                if (string.Compare(txtOldPassword.Text,((RegisterUserPasswordChangeViewModel)(this.DataContext)).OldPassword) != 0)
                {
                    btnOk.IsEnabled = false;
                    txtNapake.Text = string.Format("{0}{1}{2}", txtNapake.Text, "Staro geslo ni pravilno!", Environment.NewLine);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void txtPassword_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Running the full validation again on each edit keeps the button state in step with
            // the current text.
            ValidacijaVnosa();
        }
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            ((RegisterUserPasswordChangeViewModel)(this.DataContext)).PritisnilOK = true;
            this.Close();
        }

        #endregion Methods
    }
}
