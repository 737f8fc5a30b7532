/*
 * Dialog for entering an email and password that enables its OK button only while both pass
 * data-annotation validation. Validation runs once after the controls are built and again each
 * time the email editor changes. OK sets PritisnilOK on the view model before closing. Because the
 * view model constructor starts that flag as false, the caller can tell a confirmation from a
 * plain close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using DevExpress.Mvvm.DataAnnotations;

namespace EltaNix.DialogViews
{
    /// <summary>
    /// Interaction logic for RegisterUserVpisView.xaml
    /// </summary>
    public partial class RegisterUserVpisView : DevExpress.Xpf.Core.ThemedWindow
    {
        public RegisterUserVpisView()
        {
            InitializeComponent();
            // Must follow InitializeComponent because it reads the editors and sets btnOk; with
            // empty fields the button starts disabled.
            ValidacijaVnosa();
        }
        private void txtEmail_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            ValidacijaVnosa();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            ((RegisterUserVpisViewModel)this.DataContext).PritisnilOK = true;
            this.Close();
        }
        private void ValidacijaVnosa()
        {
            Email1 model = new Email1();
            try
            {
                // Error display on both editors is switched off, so the validation result only
                // decides whether OK is enabled.
                txtEmail.ShowError = false;
                txtPassword.ShowError = false;
                model.Email = txtEmail.Text;
                model.Password = txtPassword.Text;
                var context = new ValidationContext(model);
                var results = new List<ValidationResult>();
                // The true argument validates all properties, including the EmailAddress format
                // and not only Required. Any failure, such as an empty password, disables OK.
                if (!Validator.TryValidateObject(model, context, results, true))
                {
                    btnOk.IsEnabled = false;
                }
                else
                {
                    btnOk.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Serves only as the target object for Validator, carrying the annotations that the
        /// editors' text is checked against.
        /// </summary>
        private class Email1
        {
            [Required, EmailAddress]
            public string Email { get; set; }

            [Required]
            [DataType(DataType.Password)]
            public string Password { get; set; }
        }
    }

    [POCOViewModel]
    public class RegisterUserVpisViewModel
    {
        #region ViewModelBase Services
        public virtual string Email { get; set; }
        public virtual string Password { get; set; }

        public virtual bool PritisnilOK { get; set; }

        #endregion

        public RegisterUserVpisViewModel()
        {
            PritisnilOK = false;
        }
    }

}
