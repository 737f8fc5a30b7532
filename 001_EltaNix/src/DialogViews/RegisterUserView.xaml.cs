/*
 * Drives a WPF dialog for registering and maintaining a web user account, its licences and its
 * purchase orders, calling the remote API through WebApiConnect and keeping local rows in SQLite.
 * Field edits run ValidacijaVnosa, which checks the data-annotation rules of Api_Register and
 * enables or disables the register, save and change-password controls. Most server calls first
 * read the master PRTWPF_Web row and pass its _id, and show and hide the view model's splash
 * screen around the call. The RegisterUserViewModel in DataContext holds the shared state: the
 * order list SeznamNarocil, the cached package list, the licence and default-value collections,
 * and the registration flags. Order handlers depend on btnPreberiNarocila having filled
 * SeznamNarocil, because row selection and editing look orders up there by id.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Configuration;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm.POCO;
using SQLite;
using EltaNix.Common;
using static EltaNix.Common.WebApiConnect;
using EltaNix.Properties;
using DevExpress.Xpf.Grid;

namespace EltaNix.DialogViews
{
	public partial class RegisterUserView
	{
		/// <summary>
		/// One logger for the class; each handler logs under its own message tag so failures can be
		/// told apart.
		/// </summary>
		private static readonly NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();

		public RegisterUserView()
		{
			// The register button starts disabled, and the validation run below then sets the
			// final state of all three action controls.
			this.InitializeComponent();
			this.btnRegistriraj.IsEnabled = false;
			// Runs validation once so the error markers and button state match the initial field
			// values.
			ValidacijaVnosa();
		}

		/// <summary>
		/// Copies every editor into a fresh Api_Register, validates it against its data-annotation
		/// attributes, and marks each failing editor. Each error message is appended to txtNapake.
		/// On success, which buttons are enabled depends on the view model's isUserNameReadonly
		/// flag.
		/// </summary>
		private void ValidacijaVnosa()
		{
			Api_Register wpWebRegister = new Api_Register();
			try
			{
				// Clears every marker first so an editor that has become valid loses its old
				// warning. Only editors named again in this run's results are re-flagged.
				this.txtNapake.Text = "";
				this.txtUserName.ShowError = false;
				this.txtFirstName.ShowError = false;
				this.txtLastName.ShowError = false;
				this.txtPassword.ShowError = false;
				this.txtPasswordRepeate.ShowError = false;
				this.txtCompany.ShowError = false;
				this.comboDrzave.ShowError = false;
				this.txtPhoneNumber.ShowError = false;

				wpWebRegister.Username = this.txtUserName.Text;
				wpWebRegister.FirstName = this.txtFirstName.Text;
				wpWebRegister.LastName = this.txtLastName.Text;
				// Email is filled from the user-name box, so both properties are validated against
				// the same text. Email has no case in the switch below, so an Email error appears
				// only in txtNapake.
				wpWebRegister.Email = this.txtUserName.Text;
				wpWebRegister.Password = this.txtPassword.Text;
				wpWebRegister.ConfirmPassword = this.txtPasswordRepeate.Text;
				wpWebRegister.Company = this.txtCompany.Text;
				// A combo with no selection gives an empty string, so the country rule reports it
				// instead of ToString throwing.
				wpWebRegister.isocodealpha2 = this.comboDrzave.EditValue == null ? string.Empty : this.comboDrzave.EditValue.ToString();
				wpWebRegister.PhoneNumber = this.txtPhoneNumber.Text;
				ValidationContext validationContext = new ValidationContext(wpWebRegister);
				System.Collections.Generic.ICollection<ValidationResult> validationResults = new System.Collections.Generic.List<ValidationResult>();
				// The last argument true validates all property attributes, not only Required
				// ones. Every failure is collected rather than stopping at the first.
				var valid = Validator.TryValidateObject(wpWebRegister, validationContext, validationResults, true);

				if (!valid)
				{
					foreach (ValidationResult vr in validationResults)
					{
						// Builds one message per line. For example, two results "A" and "B" leave
						// the text as "A", newline, "B", newline.
						this.txtNapake.Text = string.Format("{0}{1}{2}", this.txtNapake.Text, vr.ErrorMessage, Environment.NewLine);
						// One result can name several members, and each named member gets its own
						// editor marked.
						foreach (string m in vr.MemberNames)
						{
							switch (m)
							{
								// Each case sets ShowError and attaches a Warning-type validation
								// error with the same message to the matching editor. Member names
								// without a case are ignored here.
								case "Username": this.txtUserName.ShowError = true; DevExpress.Xpf.Editors.Helpers.BaseEditHelper.SetValidationError(this.txtUserName, new DevExpress.Xpf.Editors.Validation.BaseValidationError(vr.ErrorMessage, null, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning)); break;
								case "FirstName": this.txtFirstName.ShowError = true; DevExpress.Xpf.Editors.Helpers.BaseEditHelper.SetValidationError(this.txtFirstName, new DevExpress.Xpf.Editors.Validation.BaseValidationError(vr.ErrorMessage, null, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning)); break;
								case "LastName": this.txtLastName.ShowError = true; DevExpress.Xpf.Editors.Helpers.BaseEditHelper.SetValidationError(this.txtLastName, new DevExpress.Xpf.Editors.Validation.BaseValidationError(vr.ErrorMessage, null, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning)); break;
								case "Password": this.txtPassword.ShowError = true; DevExpress.Xpf.Editors.Helpers.BaseEditHelper.SetValidationError(this.txtPassword, new DevExpress.Xpf.Editors.Validation.BaseValidationError(vr.ErrorMessage, null, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning)); break;
								case "Company": this.txtCompany.ShowError = true; DevExpress.Xpf.Editors.Helpers.BaseEditHelper.SetValidationError(this.txtCompany, new DevExpress.Xpf.Editors.Validation.BaseValidationError(vr.ErrorMessage, null, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning)); break;
								case "ConfirmPassword": this.txtPasswordRepeate.ShowError = true; DevExpress.Xpf.Editors.Helpers.BaseEditHelper.SetValidationError(this.txtPasswordRepeate, new DevExpress.Xpf.Editors.Validation.BaseValidationError(vr.ErrorMessage, null, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning)); break;
								case "isocodealpha2": this.comboDrzave.ShowError = true; DevExpress.Xpf.Editors.Helpers.BaseEditHelper.SetValidationError(this.comboDrzave, new DevExpress.Xpf.Editors.Validation.BaseValidationError(vr.ErrorMessage, null, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning)); break;
								case "PhoneNumber": this.txtPhoneNumber.ShowError = true; DevExpress.Xpf.Editors.Helpers.BaseEditHelper.SetValidationError(this.txtPhoneNumber, new DevExpress.Xpf.Editors.Validation.BaseValidationError(vr.ErrorMessage, null, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning)); break;
							}
						}
					}
					// Any failed rule disables the register button, the save button and the
					// change-password link.
					this.btnRegistriraj.IsEnabled = false;
					this.btnShrani.IsEnabled = false;
					this.hypSpremeniGeslo.IsEnabled = false;
				}
				else
				{
					// With isUserNameReadonly set, only registering is allowed. Otherwise saving
					// and changing the password are allowed and registering is not.
					this.btnRegistriraj.IsEnabled = ((RegisterUserViewModel)this.DataContext).isUserNameReadonly ? true : false;
					this.btnShrani.IsEnabled = ((RegisterUserViewModel)this.DataContext).isUserNameReadonly ? false : true;
					this.hypSpremeniGeslo.IsEnabled = ((RegisterUserViewModel)this.DataContext).isUserNameReadonly ? false : true;
				}
			}
			catch (Exception ex)
			{
				// Any exception during validation is only shown, and the button state stays as it
				// was before the failure.
				MessageBox.Show(ex.Message);
			}
		}

		private void txtUserName_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
		{
			// Every change to the user name re-runs the full validation.
			ValidacijaVnosa();
		}

		private void gcPRTWPF_WebLicence_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
		{
		}

		/// <summary>
		/// Handles edits in two grids. An IsDefault change (matched by field name) goes to the view
		/// model, and a ValueStr change (matched by column name) is written to the focused
		/// default-value row and stored at once.
		/// </summary>
		private void tvWebApi_CellValueChanging(object sender, DevExpress.Xpf.Grid.CellValueChangedEventArgs e)
		{
			if (e.Column.FieldName == "IsDefault")
			{
				// The new value is copied into the focused PRTWPF_Web row before the view model is
				// told, so the view model sees the updated flag.
				object wa = this.gcPRTWPF_Web.GetFocusedRow();
				((PRTWPF_Web)wa).IsDefault = (bool)e.Value;
				((RegisterUserViewModel)this.DataContext).gcPRTWPF_Web_IsDefault(wa);
				// Redraws the grid so row changes made by the view model call become visible.
				this.gcPRTWPF_Web.RefreshData();
			}

			if (e.Column.Name == "ValueStr")
			{
				object wa = this.gcPRTWPF_DefValues.GetFocusedRow();
				PRTWPF_Def_Values pw = (PRTWPF_Def_Values)wa;
				// Writes the value as a string and persists it immediately through
				// DefVrednostUpdate, with no separate save step.
				pw.ValueStr = e.Value.ToString();
				VpisDefaultVrednosti.DefVrednostUpdate((PRTWPF_Def_Values)wa);
			}
		}

		/// <summary>
		/// Refreshes server-side data for the entered user in three independent steps: licence
		/// transfer with grid reload, transfer of new web API entries, and a check of email
		/// confirmation. The connection is only used to find the master row and is closed in
		/// finally on every path.
		/// </summary>
		private void btnOsvezi_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
		{
			Api_Register wpWebRegister = new Api_Register();
			Api_Prenos_Licenc_Reply wlicReply = new Api_Prenos_Licenc_Reply();
			SQLiteConnection conn = mFunctions.SQLConnection();
			try
			{
				((RegisterUserViewModel)this.DataContext).SplashScreenService.ShowSplashScreen(Properties.Resources.WebApiUpdateUporabnikaSplashScreen.ToString());
				wpWebRegister.Username = this.txtUserName.Text;
				// Takes the first row flagged as master. If there is none, the else branch throws.
				PRTWPF_Web wWebMaster = conn.Table<PRTWPF_Web>().Where(t => t.isMaster == true).FirstOrDefault();
				if (wWebMaster != null)
				{
					wlicReply = WebApiConnect.WebApiPrenosLicenc(wWebMaster._id, wpWebRegister);
					if (wlicReply.Preneseno)
					{
						// Clearing ItemsSource before rebinding makes the grid drop its old
						// binding, so the reloaded collection is displayed even if it is the same
						// instance.
						this.gcPRTWPF_WebLicence.ItemsSource = null;
						((RegisterUserViewModel)this.DataContext).OsveziPrikazLicenc(wpWebRegister.Username);
						this.gcPRTWPF_WebLicence.ItemsSource = ((RegisterUserViewModel)this.DataContext).ocPRTWPF_Web;
					}

					// Runs whether or not the licence transfer succeeded.
					bool prenos = DataAccess.WebApi_PrenesiNoveWebApi();
					if (prenos)
					{
						((RegisterUserViewModel)this.DataContext).OsveziWebObservable();
					}

					// When the server reports the email confirmed, the view model re-checks
					// whether the user is already registered.
					Api_Registracija_Licence_Reply wpLicReply = WebApiConnect.WebApiPreveriCeJeEmailPotrjen(wWebMaster._id, this.txtUserName.Text);
					if (wpLicReply.Registrirano)
					{
						((RegisterUserViewModel)this.DataContext).AliJeUporabnikZeRegistriran();
					}
				}
				else
				{
					// The exception goes to the catch below, which hides the splash, logs the
					// error and shows its message.
					throw new Exception(Properties.Resources.WebApiIsMasterNiVpisan.ToString());
				}

				((RegisterUserViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
			}
			catch (Exception ex)
			{
				if (((RegisterUserViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive)
				{
					((RegisterUserViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
				}
				nlog.Error(ex, "btnRefreshLicences_Error");
				MessageBox.Show(ex.Message);
			}
			finally
			{
				conn.Close();
			}
		}

		/// <summary>
		/// Registers the licence selected in the licence grid for the entered user. When that
		/// succeeds, it transfers licences again and reloads the grid the same way btnOsvezi does.
		/// </summary>
		private void btnAktLicenco_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
		{
			Api_Register wpWebRegister = new Api_Register();
			Api_Registracija_Licence_Reply wpLicReply = new Api_Registracija_Licence_Reply();
			SQLiteConnection conn = mFunctions.SQLConnection();
			try
			{
				((RegisterUserViewModel)this.DataContext).SplashScreenService.ShowSplashScreen(Properties.Resources.WebApiUpdateUporabnikaSplashScreen.ToString());
				wpWebRegister.Username = this.txtUserName.Text;
				PRTWPF_Web wWebMaster = conn.Table<PRTWPF_Web>().Where(t => t.isMaster == true).FirstOrDefault();
				if (wWebMaster != null)
				{
					var wli = this.gcPRTWPF_WebLicence.CurrentItem;
					if (wli != null)
					{
						// The licence id comes from the selected row's nullable PRTWPF_Licenca_Id.
						wpLicReply = WebApiConnect.WebApiRegistracijaLicence(wWebMaster._id, wpWebRegister, ((PRTWPF_Web_Licence)wli).PRTWPF_Licenca_Id.Value);
						if (wpLicReply.Registrirano)
						{
							Api_Prenos_Licenc_Reply wlicReply = new Api_Prenos_Licenc_Reply();
							wlicReply = WebApiConnect.WebApiPrenosLicenc(wWebMaster._id, wpWebRegister);
							if (wlicReply.Preneseno)
							{
								this.gcPRTWPF_WebLicence.ItemsSource = null;
								((RegisterUserViewModel)this.DataContext).OsveziPrikazLicenc(wpWebRegister.Username);
								this.gcPRTWPF_WebLicence.ItemsSource = ((RegisterUserViewModel)this.DataContext).ocPRTWPF_Web;
							}
						}
					}
					else
					{
						// A missing selection only shows a message and does not throw, so control
						// falls through to the splash check below.
						MessageBox.Show(Properties.Resources.NiIzbraneLicence.ToString());
					}
				}
				else
				{
					throw new Exception(Properties.Resources.WebApiIsMasterNiVpisan.ToString());
				}
				// Hides the splash only if still shown, which covers the no-selection path as well
				// as the success path.
				if (((RegisterUserViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive)
				{
					((RegisterUserViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
				}
			}
			catch (Exception ex)
			{
				if (((RegisterUserViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive)
				{
					((RegisterUserViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
				}
				nlog.Error(ex, "btnRefreshLicences_Error");
				MessageBox.Show(ex.Message);
			}
			finally
			{
				conn.Close();
			}
		}

		private void gcPRTWPF_Web_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
		{
		}

		/// <summary>
		/// Opens the password-change dialog modally, prefilled with the current password. After OK,
		/// it sends old, new and confirmation passwords to the server for the master entry.
		/// </summary>
		private void hypSpremeniGeslo_Click(object sender, RoutedEventArgs e)
		{
			SQLiteConnection conn = mFunctions.SQLConnection();
			try
			{
				RegisterUserPasswordChangeView wpWebUserPassChange = new RegisterUserPasswordChangeView();
				wpWebUserPassChange.Owner = this;
				RegisterUserPasswordChangeViewModel vmWebUserPassChange = ViewModelSource.Create(() => new RegisterUserPasswordChangeViewModel());
				// Reads the Password property of the password editor, while validation and saving
				// read its Text.
				vmWebUserPassChange.OldPassword = this.txtPassword.Password;
				wpWebUserPassChange.DataContext = vmWebUserPassChange;
				wpWebUserPassChange.WindowStartupLocation = WindowStartupLocation.CenterOwner;
				wpWebUserPassChange.WindowState = WindowState.Normal;
				// ShowDialog blocks until the dialog closes, and only then is PritisnilOK read.
				wpWebUserPassChange.ShowDialog();
				if (vmWebUserPassChange.PritisnilOK)
				{
					((RegisterUserViewModel)this.DataContext).SplashScreenService.ShowSplashScreen(Properties.Resources.WebApiUpdateUporabnikaSplashScreen.ToString());
					PRTWPF_Web wWebMaster = conn.Table<PRTWPF_Web>().Where(t => t.isMaster == true).FirstOrDefault();
					Api_ChangePassword_Reply wpWebRegister;
					Api_PasswordChange wpwebchangepass = new Api_PasswordChange();
					wpwebchangepass.OldPassword = vmWebUserPassChange.OldPassword;
					wpwebchangepass.NewPassword = vmWebUserPassChange.NewPassword;
					wpwebchangepass.ConfirmPassword = vmWebUserPassChange.ConfirmPassword;
					wpWebRegister = WebApiConnect.WebApiChangePassword(wWebMaster._id, wpwebchangepass);
					if (wpWebRegister.Changed)
					{
						// On success, drops the cached token of this master entry from the
						// application-wide list before closing the window.
						var wbtkn = (Application.Current as App).lWebApiTokens.Where(t => t.PRTWPF_Web_Id == wWebMaster._id).FirstOrDefault();
						if (wbtkn != null)
						{
							(Application.Current as App).lWebApiTokens.Remove(wbtkn);
						}

						this.Close();
					}
					else
					{
						// On failure, the server's message replaces the error text and the window
						// stays open.
						this.txtNapake.Text = "";
						this.txtNapake.Text = wpWebRegister.ErrorMsg;
					}

					((RegisterUserViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
				}
			}
			catch (Exception ex)
			{
				if (((RegisterUserViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive)
				{
					((RegisterUserViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
				}
				nlog.Error(ex, "appBarRegistration_Click_Error");
				MessageBox.Show(ex.Message);
			}
			finally
			{
				conn.Close();
			}
		}

		/// <summary>
		/// Saves profile changes. It first updates the matching local login row, if one exists, and
		/// then sends the same data to the server.
		/// </summary>
		private void btnShrani_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
		{
			Api_Register wpWebRegister = new Api_Register();
			SQLiteConnection conn = mFunctions.SQLConnection();
			try
			{
				wpWebRegister.Username = this.txtUserName.Text;
				wpWebRegister.FirstName = this.txtFirstName.Text;
				wpWebRegister.LastName = this.txtLastName.Text;
				wpWebRegister.Email = this.txtUserName.Text;
				wpWebRegister.Password = this.txtPassword.Text;
				wpWebRegister.ConfirmPassword = this.txtPasswordRepeate.Text;
				wpWebRegister.Company = this.txtCompany.Text;
				// Unlike validation, this reads the country value directly with ToString.
				wpWebRegister.isocodealpha2 = this.comboDrzave.EditValue.ToString();
				wpWebRegister.PhoneNumber = this.txtPhoneNumber.Text;
				((RegisterUserViewModel)this.DataContext).SplashScreenService.ShowSplashScreen(Properties.Resources.WebApiUpdateUporabnikaSplashScreen.ToString());
				PRTWPF_Web wWebMaster = conn.Table<PRTWPF_Web>().Where(t => t.isMaster == true).FirstOrDefault();
				if (wWebMaster != null)
				{
					Api_UpdateUser_Reply wApiUpdateUser;
					// The local row is matched by master id and user name. Without a match, only
					// the server update runs.
					PRTWPF_Web_Login wupor = conn.Table<PRTWPF_Web_Login>().Where(t => t.PRTWPF_Web_Id == wWebMaster._id && t.UserName == wpWebRegister.Username).FirstOrDefault();
					if (wupor != null)
					{
						wupor.FirstName = wpWebRegister.FirstName;
						wupor.LastName = wpWebRegister.LastName;
						wupor.Company = wpWebRegister.Company;
						wupor.isocodealpha2 = wpWebRegister.isocodealpha2;
						wupor.PhoneNumber = wpWebRegister.PhoneNumber;
						// A changed password empties the whole application token list, not only
						// this entry's token.
						if (wupor.Password != wpWebRegister.Password)
						{
							wupor.Password = wpWebRegister.Password;
							if ((Application.Current as App).lWebApiTokens.Count > 0)
							{
								(Application.Current as App).lWebApiTokens.RemoveRange(0, (Application.Current as App).lWebApiTokens.Count);
							}
						}

						// The local row is written before the server call, so it keeps the new
						// values whatever the server replies.
						conn.Update(wupor);
					}

					wApiUpdateUser = WebApiConnect.WebApiUserUpdate(wWebMaster._id, wpWebRegister);
					if (wApiUpdateUser.Updated)
					{
						this.txtNapake.Text = "";
						// Syncs the view model's isRegistred flag with the server's EmailConfirmed
						// value when the reply carries user data and the two differ.
						if (wApiUpdateUser.rm != null && wApiUpdateUser.rm.EmailConfirmed != ((RegisterUserViewModel)this.DataContext).isRegistred)
						{
							((RegisterUserViewModel)this.DataContext).isRegistred = wApiUpdateUser.rm.EmailConfirmed;
						}

						((RegisterUserViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
						MessageBox.Show(Properties.Resources.WebApiUporabnikShranjen.ToString());
					}
					else
					{
						this.txtNapake.Text = "";
						// A rejected update shows the server's error text, and the splash is
						// hidden by the check below.
						this.txtNapake.Text = wApiUpdateUser.ErrorMsg;
					}
				}
				else
				{
					throw new Exception(Properties.Resources.WebApiIsMasterNiVpisan.ToString());
				}
				if (((RegisterUserViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive)
				{
					((RegisterUserViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
				}
			}
			catch (Exception ex)
			{
				if (((RegisterUserViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive)
				{
					((RegisterUserViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
				}
				MessageBox.Show(ex.Message);
			}
			finally
			{
				conn.Close();
			}
		}

		/// <summary>
		/// Sends a new registration built from the editors. The window closes when the server
		/// reports Registred; otherwise the server's error text is shown and the window stays open.
		/// </summary>
		private void btnRegistriraj_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
		{
			Api_Register wpWebRegister = new Api_Register();
			SQLiteConnection conn = mFunctions.SQLConnection();
			try
			{
				{
					wpWebRegister.Username = this.txtUserName.Text;
					wpWebRegister.FirstName = this.txtFirstName.Text;
					wpWebRegister.LastName = this.txtLastName.Text;
					wpWebRegister.Email = this.txtUserName.Text;
					wpWebRegister.Password = this.txtPassword.Text;
					wpWebRegister.ConfirmPassword = this.txtPasswordRepeate.Text;
					wpWebRegister.Company = this.txtCompany.Text;
					wpWebRegister.isocodealpha2 = this.comboDrzave.EditValue.ToString();
					wpWebRegister.PhoneNumber = this.txtPhoneNumber.Text;
					((RegisterUserViewModel)this.DataContext).SplashScreenService.ShowSplashScreen(Properties.Resources.WebApiRegistracijaUporabnikaSplashScreen.ToString());
					PRTWPF_Web wWebMaster = conn.Table<PRTWPF_Web>().Where(t => t.isMaster == true).FirstOrDefault();
					if (wWebMaster != null)
					{
						// The registration is sent for the master web entry's id.
						Api_Register_Reply wLogin = WebApiConnect.WebApiRegister(wWebMaster._id, wpWebRegister);

						if (wLogin.Registred)
						{
							this.Close();
						}
						else
						{
							this.txtNapake.Text = "";
							this.txtNapake.Text = wLogin.ErrorMsg;
						}
					}
					else
					{
						throw new Exception(Properties.Resources.WebApiIsMasterNiVpisan.ToString());
					}
					((RegisterUserViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
				}
			}
			catch (Exception ex)
			{
				if (((RegisterUserViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive)
				{
					((RegisterUserViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
				}
				MessageBox.Show(ex.Message);
			}
			finally
			{
				conn.Close();
			}
		}

		/// <summary>
		/// After confirmation, removes the entered user's local data in one SQLite transaction,
		/// then clears the four grids. Server-side data is not touched here.
		/// </summary>
		private void hypOdjava_Click(object sender, RoutedEventArgs e)
		{
			if (MessageBox.Show(Properties.Resources.WebApiMsgBoxBrisanjeUporabnika.ToString(), "", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
			{
				SQLiteConnection conn = mFunctions.SQLConnection();
				PRTWPF_Web web;
				PRTWPF_Web_Login uporabnik;
				try
				{
					web = conn.Table<PRTWPF_Web>().Where(w => w.isMaster == true).FirstOrDefault();
					// The login row is matched by master id and the user name in the editor.
					uporabnik = conn.Table<PRTWPF_Web_Login>().Where(u => u.PRTWPF_Web_Id == web._id && u.UserName == this.txtUserName.Text).FirstOrDefault();
					// Licences are read into a list before the transaction begins, so the deletes
					// below do not run against a live query.
					var lLics = conn.Table<PRTWPF_Web_Licence>().Where(l => l.PRTWPF_Web_Login_Id == uporabnik._id).ToList();

					conn.BeginTransaction();
					foreach (var lic in lLics)
					{
						// Text rows of each licence are deleted before the licence itself,
						// children before parent.
						var tsf = conn.Table<PRTWPF_Web_LicenceTXT>().Where(t1 => t1.PRTWPF_Web_Licenca_id == lic._id).ToList();
						foreach (var tx in tsf)
						{
							conn.Delete(tx);
						}
						conn.Delete(lic);
					}
					// Every non-master web row is removed, while the master row is kept for later
					// logins.
					var webs = conn.Table<PRTWPF_Web>().Where(e1 => e1.isMaster == false).ToList();
					foreach (var webx in webs)
					{
						conn.Delete(webx);
					}

					conn.Delete(uporabnik);
					// Commit makes the licence, web and login deletions take effect together.
					conn.Commit();

					((RegisterUserViewModel)this.DataContext).AliJeUporabnikZeRegistriran();
					this.gcPRTWPF_WebLicence.ItemsSource = null;
					this.gcPRTWPF_Web.ItemsSource = null;
					this.gcPRTWPF_Narocila.ItemsSource = null;
					this.gcPRTWPF_NarocilaVrstice.ItemsSource = null;
				}
				catch (Exception ex)
				{
					nlog.Error(ex, "Brisanje uporabnika");
					MessageBox.Show(ex.Message);
				}
				finally
				{
					conn.Close();
				}
			}
		}

		/// <summary>
		/// Asks the server to send a password-reset email to the address in the user-name box. No
		/// master row is read and no local data changes.
		/// </summary>
		private void hypPozabilGeslo_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// An empty user name is rejected before the confirmation question is shown.
				if (string.IsNullOrEmpty(this.txtUserName.Text))
				{
					throw new Exception(Properties.Resources.WebApiForgotEmailEmailNiVpisan.ToString());
				}

				if (MessageBox.Show(Properties.Resources.WebApiForgetPasswordMboxVprasanje, "", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
				{
					Api_Registracija_Licence_Reply wpFPassReply = new Api_Registracija_Licence_Reply();
					wpFPassReply = WebApiConnect.WebApiEmailForgotPassword(this.txtUserName.Text);
					// Registrirano is the reply's success flag here. A failure is raised with the
					// server's message so the catch logs it and shows it.
					if (wpFPassReply.Registrirano)
					{
						MessageBox.Show(Properties.Resources.WebApiForgetPasswordEmailPoslan);
					}
					else
					{
						throw new Exception(wpFPassReply.ErrorMsg);
					}
				}
			}
			catch (Exception ex)
			{
				nlog.Error(ex, "ForgotEmail");
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Signs in an existing account on a local store with no user. It refuses if any login for
		/// the master entry, any licence for that login, or any non-master web row is present.
		/// </summary>
		private void hypPrijava_Click(object sender, RoutedEventArgs e)
		{
			SQLiteConnection conn = mFunctions.SQLConnection();
			try
			{
				PRTWPF_Web wWebMaster = conn.Table<PRTWPF_Web>().Where(t => t.isMaster == true).FirstOrDefault();
				PRTWPF_Web_Login Logini = conn.Table<PRTWPF_Web_Login>().Where(t => t.PRTWPF_Web_Id == wWebMaster._id).FirstOrDefault();
				PRTWPF_Web_Licence lic = null;
				if (Logini != null)
				{
					lic = conn.Table<PRTWPF_Web_Licence>().Where(t => t.PRTWPF_Web_Login_Id == Logini._id).FirstOrDefault();
				}
				var inst = conn.Table<PRTWPF_Web>().Where(t => t.isMaster == false).FirstOrDefault();
				// Any one of the three being present is enough to refuse the sign-in.
				if (Logini != null || lic != null || inst != null)
				{
					throw new Exception(Properties.Resources.WebApiVpisUporabnikaNapakaUporabnikZeVpisan.ToString());
				}

				RegisterUserVpisView wpWebUserPassVpin = new RegisterUserVpisView();
				wpWebUserPassVpin.Owner = this;
				RegisterUserVpisViewModel vmWebUserPassVpin = ViewModelSource.Create(() => new RegisterUserVpisViewModel());
				wpWebUserPassVpin.DataContext = vmWebUserPassVpin;
				wpWebUserPassVpin.WindowStartupLocation = WindowStartupLocation.CenterOwner;
				wpWebUserPassVpin.WindowState = WindowState.Normal;
				// The sign-in dialog is modal, and nothing else happens unless it returns with
				// PritisnilOK set.
				wpWebUserPassVpin.ShowDialog();
				if (vmWebUserPassVpin.PritisnilOK)
				{
					((RegisterUserViewModel)this.DataContext).SplashScreenService.ShowSplashScreen(Properties.Resources.WebApiUpdateUporabnikaSplashScreen.ToString());
					// All cached tokens are dropped before signing in.
					if ((Application.Current as App).lWebApiTokens.Count > 0)
					{
						(Application.Current as App).lWebApiTokens.RemoveRange(0, (Application.Current as App).lWebApiTokens.Count);
					}
					this.txtNapake.Text = "";
					Api_UpdateUser_Reply wpWebRegister = new Api_UpdateUser_Reply();
					// Signs in with the dialog's email and password against the master entry.
					wpWebRegister = WebApiConnect.WebApiVpisiUporabnik(wWebMaster._id, vmWebUserPassVpin.Email, vmWebUserPassVpin.Password);
					if (wpWebRegister.Updated)
					{
						Api_Prenos_Licenc_Reply wlicReply = new Api_Prenos_Licenc_Reply();
						Api_Register wpWebRegisters = new Api_Register();
						wpWebRegisters.Username = vmWebUserPassVpin.Email;
						// After sign-in, runs the same licence transfer, web API transfer and
						// registration check as btnOsvezi, keyed by the dialog's email.
						wlicReply = WebApiConnect.WebApiPrenosLicenc(wWebMaster._id, wpWebRegisters);
						if (wlicReply.Preneseno)
						{
							this.gcPRTWPF_WebLicence.ItemsSource = null;
							((RegisterUserViewModel)this.DataContext).OsveziPrikazLicenc(wpWebRegisters.Username);
							this.gcPRTWPF_WebLicence.ItemsSource = ((RegisterUserViewModel)this.DataContext).ocPRTWPF_Web;
						}

						bool prenos = DataAccess.WebApi_PrenesiNoveWebApi();
						if (prenos)
						{
							((RegisterUserViewModel)this.DataContext).OsveziWebObservable();
						}

						((RegisterUserViewModel)this.DataContext).AliJeUporabnikZeRegistriran();
						// Raises the order-list button's click so the orders grid loads for the
						// newly signed-in user.
						this.btnPreberiNarocila.PerformClick();
					}
					else
					{
						this.txtNapake.Text = wpWebRegister.ErrorMsg;
						// The error is placed in the text block and also thrown, so it is logged
						// and shown in a message box as well.
						throw new Exception(wpWebRegister.ErrorMsg);
					}

					if (((RegisterUserViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive)
					{
						((RegisterUserViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
					}
					// Re-validates so the buttons reflect the state after sign-in.
					ValidacijaVnosa();
				}
			}
			catch (Exception ex)
			{
				if (((RegisterUserViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive)
				{
					((RegisterUserViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
				}
				nlog.Error(ex, "VpisiUporabnika_Click_Error");
				MessageBox.Show(ex.Message);
			}
			finally
			{
				conn.Close();
			}
		}

		/// <summary>
		/// Loads the order list from the server into both the view model and the orders grid. With
		/// no local login rows at all, it only clears the grid and makes no server call.
		/// </summary>
		private void btnPreberiNarocila_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
		{
			PovezavaOK wpWebPreberiNar = new PovezavaOK();
			SQLiteConnection conn = mFunctions.SQLConnection();

			try
			{
				var ul = conn.Table<PRTWPF_Web_Login>().ToList();
				if (ul.Count == 0)
				{
					this.gcPRTWPF_Narocila.ItemsSource = null;
					this.gcPRTWPF_Narocila.RefreshData();
				}
				else
				{
					((RegisterUserViewModel)this.DataContext).SplashScreenService.ShowSplashScreen(Properties.Resources.WebApiUpdateUporabnikaSplashScreen.ToString());
					wpWebPreberiNar = WebApiConnect.WebApiNakupSeznamNarocil();
					if (wpWebPreberiNar.Preneseno)
					{
						((RegisterUserViewModel)this.DataContext).SeznamNarocil = wpWebPreberiNar.Seznam;
						this.gcPRTWPF_Narocila.ItemsSource = wpWebPreberiNar.Seznam;
						this.gcPRTWPF_Narocila.RefreshData();
					}
					else
					{
						// A failed fetch leaves the previous list in place and reports the
						// server's message.
						throw new Exception(wpWebPreberiNar.ErrorMsg);
					}

					if (((RegisterUserViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive)
					{
						((RegisterUserViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
					}
				}
			}
			catch (Exception ex)
			{
				if (((RegisterUserViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive)
				{
					((RegisterUserViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
				}
				nlog.Error(ex.Message, "btnPreberiNarocila_ItemClick");
				MessageBox.Show(ex.Message);
			}
			finally
			{
				conn.Close();
			}
		}

		/// <summary>
		/// Shows the lines of the focused order by looking it up in SeznamNarocil by id and binding
		/// its Postavke.
		/// </summary>
		private void gcPRTWPF_Narocila_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
		{
			var rowData = this.gcPRTWPF_Narocila.GetFocusedRow() as PRTWPF_NarociloSeznam;
			if (rowData != null)
			{
				var t = ((RegisterUserViewModel)this.DataContext).SeznamNarocil.Where(s1 => s1.id == rowData.id)
					.Select(d => d.Postavke).FirstOrDefault();
				// Unbinds first, so an order without a match or without lines leaves the lines
				// grid empty.
				this.gcPRTWPF_NarocilaVrstice.ItemsSource = null;
				if (t != null)
				{
					this.gcPRTWPF_NarocilaVrstice.ItemsSource = t;
					this.gcPRTWPF_NarocilaVrstice.RefreshData();
				}
			}
		}

		private void btnNovoNarocilo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
		{
			// A new order is prepared without reading a focused row.
			VnosUrejanjeNarocila(true);
		}

		private void btnUrediNarocilo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
		{
			// Editing requires a focused order; VnosUrejanjeNarocila throws otherwise.
			VnosUrejanjeNarocila(false);
		}

		/// <summary>
		/// Opens the order dialog for a new order or for the focused one, then acts on the dialog's
		/// result. BrisiNarocilo runs the delete and reload buttons, and Shrani posts the order and
		/// reloads the list.
		/// </summary>
		private void VnosUrejanjeNarocila(bool NovoNarocilo)
		{
			try
			{
				PRTWPF_NarociloView wpW = new PRTWPF_NarociloView();
				wpW.Owner = this;
				var rowData = this.gcPRTWPF_Narocila.GetFocusedRow();
				if (!NovoNarocilo && rowData == null)
				{
					throw new Exception(Properties.Resources.WebApiNarociloUrejanjeNarocilaNiMoznoNiOznaceno.ToString());
				}

				// Preparation loads packages and header defaults. If it fails it logs, hides the
				// splash and still returns the view model, so the dialog opens with what was
				// filled.
				var vm = DodajUrediNarociloPripravaPodatkov(NovoNarocilo);
				vm.isReadonly = false;
				if (!NovoNarocilo)
				{
					var waketRow = this.gcPRTWPF_Narocila.GetFocusedRow() as PRTWPF_NarociloSeznam;
					if (waketRow != null)
					{
						// The stored order from SeznamNarocil supplies amounts, comment and
						// invoice code, while header fields come from the grid row.
						var wOrd = ((RegisterUserViewModel)this.DataContext).SeznamNarocil.Where(d => d.id == waketRow.id).FirstOrDefault();
						vm.Narocilo.Id = wOrd.id;
						vm.Narocilo.Komentar = wOrd.Komentar;
						// Stamps the order with the application's current culture.
						vm.Narocilo.IDS_Jez_SourceID = (Application.Current as App).pCulture.ToString();
						vm.Narocilo.ZnesekBrezDDV = wOrd.ZnesekBrezDDV;
						vm.Narocilo.ZnesekDDV = wOrd.ZnesekDDV;
						vm.Narocilo.Skupaj = wOrd.Skupaj;
						// Sklic is reset to empty and both dates to null for the edited order.
						vm.Narocilo.Sklic = string.Empty;
						vm.Narocilo.DatRac = null;
						vm.Narocilo.DatDDV = null;
						vm.Narocilo.SifraRacuna = wOrd.SifraRacuna;
						vm.Narocilo.ZnesekPopusta = wOrd.ZnesekPopusta;
						vm.Narocilo.ZnesekDDV = wOrd.ZnesekDDV;
						if (wOrd.Kupon != null && wOrd.Kupon.Count > 0)
						{
							// Only the first coupon of the stored order is carried over.
							vm.Narocilo.Kupon = wOrd.Kupon.FirstOrDefault();
						}

						Int32 document_state = waketRow.StatusID;
						// Status 10 keeps the dialog editable with the values from preparation.
						// Any other status copies the header from the row and opens the dialog
						// read-only.
						switch (document_state)
						{
							case 10:
								break;
							default:
								vm.Narocilo.IDDDV = waketRow.IDDDV;
								vm.Narocilo.Kraj = waketRow.Kraj;
								vm.Narocilo.Naziv = waketRow.Naziv;
								// A null ZavezanecZaDDV counts as false.
								vm.Narocilo.ZavezanecZaDDV = waketRow.ZavezanecZaDDV.HasValue && waketRow.ZavezanecZaDDV.Value ? true : false;
								vm.isReadonly = true;
								break;
						}
					}
				}

				wpW.DataContext = vm;
				wpW.Height = 800;
				wpW.Width = 700;
				wpW.WindowStartupLocation = WindowStartupLocation.CenterOwner;
				wpW.WindowState = WindowState.Normal;
				wpW.ShowDialog();
				if (vm.BrisiNarocilo)
				{
					// The delete button's handler does its own status check and asks for
					// confirmation before reloading.
					this.btnPobrisiNarocilo.PerformClick();
					this.btnPreberiNarocila.PerformClick();
				}

				if (vm.Shrani)
				{
					((RegisterUserViewModel)this.DataContext).SplashScreenService.ShowSplashScreen(Properties.Resources.WebApiNarociloVpisNarocila.ToString());
					vm.Narocilo.NarociloPaket = null;
					// The order's lines are replaced by the dialog's package list before posting.
					vm.Narocilo.NarociloPaket = vm.lPaketi;
					if (NovoNarocilo)
					{
						// Only new orders get the culture stamped here; edits received it above.
						vm.Narocilo.IDS_Jez_SourceID = (Application.Current as App).pCulture.ToString();
					}

					// The second argument tells the call whether to insert or update.
					var wpWebPostNarocilo = WebApiConnect.WebApiNarociloInsertUpdate(vm.Narocilo, NovoNarocilo);

					((RegisterUserViewModel)this.DataContext).OsveziDefaultVrednosti();
					if (((RegisterUserViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive)
					{
						((RegisterUserViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
					}

					if (wpWebPostNarocilo.Preneseno)
					{
						this.btnPreberiNarocila.PerformClick();
					}
					else
					{
						throw new Exception(wpWebPostNarocilo.ErrorMsg);
					}
				}
			}
			catch (Exception ex)
			{
				if (((RegisterUserViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive)
				{
					((RegisterUserViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
				}
				nlog.Error(ex, "btnNovoNarocilo_ItemClick");
				MessageBox.Show(ex.Message.ToString());
			}
		}

		/// <summary>
		/// Builds the order dialog's view model: the package list from cache or server, header
		/// defaults from the default-value collection, and for edits the focused order's header and
		/// lines. Exceptions are logged and swallowed, and the view model is returned in whatever
		/// state it reached.
		/// </summary>
		private PRTWPF_NarociloViewModel DodajUrediNarociloPripravaPodatkov(bool NovoNarocilo)
		{
			Int32 wKol = 1;
			PRTWPF_NarociloViewModel vm = ViewModelSource.Create(() => new PRTWPF_NarociloViewModel());

			try
			{
				System.Collections.Generic.List<PRTWPF_Paket> wpPaket = new System.Collections.Generic.List<PRTWPF_Paket>();
				((RegisterUserViewModel)this.DataContext).SplashScreenService.ShowSplashScreen(Properties.Resources.WebApiNarociloPripravaPodatkovZaVnosNarocila.ToString());
				// An empty cached list triggers a server fetch. A failed fetch or an empty reply
				// throws, and a non-empty result is cached in the view model for later calls.
				if (((RegisterUserViewModel)this.DataContext).lSeznamPaketov.Count == 0)
				{
					PovezavaOK wPakReply = WebApiConnect.WebApiNakupSeznamPaketov();
					if (!wPakReply.Preneseno)
					{
						throw new Exception(wPakReply.ErrorMsg.ToString());
					}

					if (wPakReply.SeznamPaketov.Count == 0)
					{
						throw new Exception(Properties.Resources.WebApiNarociloNiDodeljenihPaketov.ToString());
					}

					((RegisterUserViewModel)this.DataContext).lSeznamPaketov = wPakReply.SeznamPaketov;
					wpPaket = wPakReply.SeznamPaketov;
				}
				else
				{
					wpPaket = ((RegisterUserViewModel)this.DataContext).lSeznamPaketov;
				}

				// Header defaults are taken from the first default value of types 1, 2 and 3
				// respectively.
				vm.Narocilo.Naziv = ((RegisterUserViewModel)this.DataContext).ocPRTWPF_DefValues.Where(s => s.ValueType == 1).Select(t => t.ValueStr).FirstOrDefault().ToString();
				vm.Narocilo.Kraj = ((RegisterUserViewModel)this.DataContext).ocPRTWPF_DefValues.Where(s => s.ValueType == 2).Select(t => t.ValueStr).FirstOrDefault().ToString();
				vm.Narocilo.IDDDV = ((RegisterUserViewModel)this.DataContext).ocPRTWPF_DefValues.Where(s => s.ValueType == 3).Select(t => t.ValueStr).FirstOrDefault().ToString();
				vm.Narocilo.ZavezanecZaDDV = true;
				// The default value of type 8 decides ZavezanecZaDDV: any string containing "1"
				// gives true. For example, "1" gives true, while "0" or an empty string gives
				// false.
				string prejemnikDDV = ((RegisterUserViewModel)this.DataContext).ocPRTWPF_DefValues.Where(s => s.ValueType == 8).Select(t => t.ValueStr).FirstOrDefault().ToString();
				bool _st = false;
				if (!string.IsNullOrEmpty(prejemnikDDV))
				{
					_st = prejemnikDDV.Contains("1") ? true : false;
				}

				vm.Narocilo.ZavezanecZaDDV = _st;

				if (NovoNarocilo)
				{
					// For a new order, every package is reset to quantity 1 and unmarked. These
					// objects belong to the cached list, so the reset also clears choices left
					// from an earlier dialog.
					foreach (PRTWPF_Paket paket in wpPaket)
					{
						paket.Kol = wKol;
						paket.Oznacen = false;
					}

					vm.lPaketiSifrant = wpPaket;
					vm.NovoNarocilo = true;
				}
				else
				{
					// For an edit, the focused row's header overrides the defaults set above, and
					// its lines are copied into the dialog's package list.
					var waketRow = this.gcPRTWPF_Narocila.GetFocusedRow() as PRTWPF_NarociloSeznam;
					if (waketRow != null)
					{
						vm.Narocilo.Naziv = waketRow.Naziv;
						vm.Narocilo.Kraj = waketRow.Kraj;
						vm.Narocilo.IDDDV = waketRow.IDDDV;
						vm.Narocilo.ZavezanecZaDDV = waketRow.ZavezanecZaDDV.HasValue && waketRow.ZavezanecZaDDV.Value ? true : false;
						if (waketRow.Postavke != null && waketRow.Postavke.Count > 0)
						{
							foreach (PRTWPF_NarociloPaket postavka in waketRow.Postavke)
							{
								// Each copied line is stamped with the current culture.
								postavka.IDS_Jez_SourceID = (Application.Current as App).pCulture.ToString();
								vm.lPaketi.Add(postavka);
							}
						}
					}

					vm.NovoNarocilo = false;
					vm.lPaketiSifrant = wpPaket;
				}

				if (((RegisterUserViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive)
				{
					((RegisterUserViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
				}
			}
			catch (Exception ex)
			{
				// The error is only logged here, with no message shown; the caller continues with
				// the returned view model.
				nlog.Error(ex, "DodajUrediNarocilo_Procedura");
				if (((RegisterUserViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive)
				{
					((RegisterUserViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
				}
			}

			return vm;
		}

		private void ThemedWindow_Loaded(object sender, RoutedEventArgs e)
		{
			// Loads orders as soon as the window opens.
			this.btnPreberiNarocila.PerformClick();
			// A null OdpriTabNakup counts as false. When true, the tab at zero-based index 2, the
			// third tab, is selected.
			if (((RegisterUserViewModel)this.DataContext).OdpriTabNakup != null)
			{
				if (((RegisterUserViewModel)this.DataContext).OdpriTabNakup == true)
				{
					this.TabCtrl.SelectedIndex = 2;
				}
			}
		}

		/// <summary>
		/// Submits the focused order by moving it from status 10 to status 20 on the server, then
		/// reloads the list.
		/// </summary>
		private void btnPotrdiNarocilo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
		{
			try
			{
				object rowData = this.gcPRTWPF_Narocila.GetFocusedRow();
				if (rowData == null)
				{
					throw new Exception(Properties.Resources.WebApiNarociloUrejanjeNarocilaNiMoznoNiOznaceno.ToString());
				}

				// Only orders in status 10 may be submitted; any other status raises the resource
				// message.
				if (((PRTWPF_NarociloSeznam)rowData).StatusID != 10)
				{
					throw new Exception(Properties.Resources.WebApiNarociloUrejanjeNarocilaNiUstrezenStatus.ToString());
				}

				// OddajNarocilo shows its own errors, so this handler only reloads when it returns
				// true.
				Boolean _oddajStatus = OddajNarocilo(((PRTWPF_NarociloSeznam)rowData).id, 20);
				if (_oddajStatus)
				{
					this.btnPreberiNarocila.PerformClick();
				}

			}
			catch (Exception ex)
			{
				if (((RegisterUserViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive)
				{
					((RegisterUserViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
				}
				nlog.Error(ex, "btnPotrdiNarocilo_ItemClick");
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Sends a status change for one order and returns true only when the server reports
		/// Preneseno. Failures are logged and shown here and return false.
		/// </summary>
		private Boolean OddajNarocilo(Int32 NarociloID, Int32 StatusID)
		{
			Boolean _vrni = false;

			try
			{
				((RegisterUserViewModel)this.DataContext).SplashScreenService.ShowSplashScreen(Properties.Resources.WebApiNarociloOddaja.ToString());
				var wpWebOddaj = WebApiConnect.WebApiNakupUpateNarocila(NarociloID, StatusID);
				if (!wpWebOddaj.Preneseno)
				{
					throw new Exception(wpWebOddaj.ErrorMsg);
				}

				if (((RegisterUserViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive)
				{
					((RegisterUserViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
				}

				_vrni = true;
			}
			catch (Exception ex)
			{
				if (((RegisterUserViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive)
				{
					((RegisterUserViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
				}
				nlog.Error(ex, "OddajNarocilo");
				MessageBox.Show(ex.Message);
			}

			return _vrni;
		}

		/// <summary>
		/// Deletes one order on the server and returns true only when the server reports Preneseno.
		/// Errors are shown here, so callers need only check the result.
		/// </summary>
		private Boolean PobrisiNarocilo(Int32 NarociloID)
		{
			Boolean _vrni = false;

			try
			{
				((RegisterUserViewModel)this.DataContext).SplashScreenService.ShowSplashScreen(Properties.Resources.WebApiNarociloBrisanje.ToString());
				var wpWebOddaj = WebApiConnect.WebApiNakupBrisanjeNarocila(NarociloID);
				if (!wpWebOddaj.Preneseno)
				{
					throw new Exception(wpWebOddaj.ErrorMsg);
				}

				if (((RegisterUserViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive)
				{
					((RegisterUserViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
				}

				_vrni = true;

			}
			catch (Exception ex)
			{
				if (((RegisterUserViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive)
				{
					((RegisterUserViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
				}
				nlog.Error(ex, "OddajNarocilo");
				MessageBox.Show(ex.Message);
			}

			return _vrni;
		}

		/// <summary>
		/// Deletes the focused order after a status check and a confirmation question, then reloads
		/// the list on success.
		/// </summary>
		private void btnPobrisiNarocilo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
		{
			try
			{
				object rowData = this.gcPRTWPF_Narocila.GetFocusedRow();
				if (rowData == null)
				{
					throw new Exception(Properties.Resources.WebApiNarociloUrejanjeNarocilaNiMoznoNiOznaceno.ToString());
				}

				// As with submitting, only status 10 orders can be deleted.
				if (((PRTWPF_NarociloSeznam)rowData).StatusID != 10)
				{
					throw new Exception(Properties.Resources.WebApiNarociloBrisanjeNarocilaNiUstrezenStatus.ToString());
				}

				if (MessageBox.Show(Properties.Resources.WebApiNarociloBrisanjeVprasanje.ToString(), Properties.Resources.BrisanjeProjektaMsgBoxTitle.ToString(), MessageBoxButton.OKCancel) == MessageBoxResult.OK)
				{
					Boolean _brisiStatus = PobrisiNarocilo(((PRTWPF_NarociloSeznam)rowData).id);
					if (_brisiStatus)
					{
						this.btnPreberiNarocila.PerformClick();
					}
				}
			}
			catch (Exception ex)
			{
				if (((RegisterUserViewModel)this.DataContext).SplashScreenService.IsSplashScreenActive)
				{
					((RegisterUserViewModel)this.DataContext).SplashScreenService.HideSplashScreen();
				}
				nlog.Error(ex, "btnPobrisiNarocilo_ItemClick");
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Fills the country combo from the server each time it loads. The ISO code is both the
		/// shown text and the value.
		/// </summary>
		private void comboDrzave_Loaded(object sender, RoutedEventArgs e)
		{
			var cbo = (sender as DevExpress.Xpf.Editors.ComboBoxEdit);
			System.Collections.Generic.List<PRTWPF_Drzave> seznDrz = WebApiConnect.WebApiVrniSeznamDrzav();
			cbo.ItemsSource = seznDrz;
			cbo.DisplayMember = "isocodealpha2";
			cbo.ValueMember = "isocodealpha2";
			var vm_iso_code = ((RegisterUserViewModel)this.DataContext).isocodealpha2;
			// The view model's code is preferred. Without one, the DefaultDrzava application
			// setting selects the country.
			if (!string.IsNullOrEmpty(vm_iso_code))
			{
				cbo.EditValue = vm_iso_code;
			}
			else
			{
				cbo.EditValue = ConfigurationManager.AppSettings["DefaultDrzava"].ToString();
			}
		}

		private void comboDrzave_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
		{
			// Country changes re-run validation like the other editors.
			ValidacijaVnosa();
		}

		/// <summary>
		/// Checking stores "1" in the focused default value and persists it. A type 8 entry stored
		/// this way reads as true in DodajUrediNarociloPripravaPodatkov.
		/// </summary>
		private void chkOsnVrednosti_Checked(object sender, RoutedEventArgs e)
		{
			try
			{
				object wa = this.gcPRTWPF_DefValues.GetFocusedRow();
				PRTWPF_Def_Values pw = (PRTWPF_Def_Values)wa;
				pw.ValueStr = "1";
				VpisDefaultVrednosti.DefVrednostUpdate((PRTWPF_Def_Values)wa);
			}
			catch (Exception)
			{

				throw;
			}
		}

		/// <summary>
		/// Unchecking stores "0" and persists it, which reads as false for a type 8 entry.
		/// </summary>
		private void chkOsnVrednosti_Unchecked(object sender, RoutedEventArgs e)
		{
			try
			{
				object wa = this.gcPRTWPF_DefValues.GetFocusedRow();
				PRTWPF_Def_Values pw = (PRTWPF_Def_Values)wa;
				pw.ValueStr = "0";
				VpisDefaultVrednosti.DefVrednostUpdate((PRTWPF_Def_Values)wa);
			}
			catch (Exception)
			{

				throw;
			}
		}

		/// <summary>
		/// Writes the editor's new value as a string to the focused default-value row and persists
		/// it right away.
		/// </summary>
		private void TxtOsnVrednosti_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
		{
			object wa = this.gcPRTWPF_DefValues.GetFocusedRow();
			PRTWPF_Def_Values pw = (PRTWPF_Def_Values)wa;
			pw.ValueStr = e.NewValue.ToString();
			VpisDefaultVrednosti.DefVrednostUpdate((PRTWPF_Def_Values)wa);
		}
	}
}
