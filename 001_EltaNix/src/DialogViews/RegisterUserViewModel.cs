/*
 * Loads the locally stored registration of the master web entry into bindable properties and holds
 * grid collections of licences, web entries and default values. The constructor finds the SQLite
 * row flagged isMaster, copies its linked login record, derives a status text and fills the
 * licence and web collections. Default values are read after that. Grid handlers save an edited
 * web entry through DataAccess or store its IsDefault flag, clearing the flag on the other
 * non-master rows. They then merge a fresh read into the shown collection so the bound row objects
 * stay the same.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using SQLite;
using EltaNix.Common;
using static EltaNix.Common.WebApiConnect;
using EltaNix.Properties;

namespace EltaNix.DialogViews
{
    [POCOViewModel]
    public class RegisterUserViewModel : BaseViewModel
    {

        #region ObservableCollection

        private ObservableCollection<PRTWPF_Web_Licence> _ocPRTWPF_Web;
        private ObservableCollection<PRTWPF_Web> _ocPRTWPF_WebApi;
        private ObservableCollection<PRTWPF_Def_Values> _ocPRTWPF_DefValues;

        #endregion

        public virtual string UserName { get; set; }
        public virtual string FirstName { get; set; }
        public virtual string LastName { get; set; }
        public virtual string Email { get; set; }
        public virtual string Company { get; set; }

        public virtual string Password { get; set; }
        public virtual string PasswordRepeate { get; set; }

        public virtual bool isRegistred { get; set; }
        public virtual string Status { get; set; }

        public virtual string isocodealpha2 { get; set; }

        public virtual bool? OdpriTabNakup { get; set; }

        public virtual string PhoneNumber { get; set; }

        public virtual bool isReadonly { get; set; }
        public virtual bool isUserNameReadonly { get; set; }

        public virtual ObservableCollection<PRTWPF_Web_Licence> ocPRTWPF_Web { get { return _ocPRTWPF_Web; } set { _ocPRTWPF_Web = value; RaisePropertyChanged("ocPRTWPF_Web"); } }
        public virtual ObservableCollection<PRTWPF_Web> ocPRTWPF_WebApi { get { return _ocPRTWPF_WebApi; } set { _ocPRTWPF_WebApi = value; RaisePropertyChanged("ocPRTWPF_WebApi"); } }
        public virtual ObservableCollection<PRTWPF_Def_Values> ocPRTWPF_DefValues { get { return _ocPRTWPF_DefValues; } set { _ocPRTWPF_DefValues = value; RaisePropertyChanged("ocPRTWPF_DefValues"); } }
        #region ViewModelBase Services

        public ISplashScreenService SplashScreenService => GetService<ISplashScreenService>();
        public virtual IMessageBoxService MessageBoxService => null;

        #endregion
        #region Global Variables
        public List<PRTWPF_NarociloSeznam> SeznamNarocil = new List<PRTWPF_NarociloSeznam>();
        public List<PRTWPF_Paket> lSeznamPaketov = new List<PRTWPF_Paket>();

        #endregion
        public RegisterUserViewModel()
        {
            // Starts read-only; AliJeUporabnikZeRegistriran sets it to false only when a login
            // record exists for the master entry.
            isUserNameReadonly = true;
            AliJeUporabnikZeRegistriran();
            // Runs whatever the registration lookup found; when no master row exists, the licence
            // and web collections stay null.
            OsveziDefaultVrednosti();
        }

        public void OsveziDefaultVrednosti()
        {
            ocPRTWPF_DefValues = VpisDefaultVrednosti.PreberiSeznamDefVrednosti();
        }

        public void OsveziPrikazLicenc(string Username)
        {
            // Assigning null first raises a change notification with no collection, so bound views
            // are cleared before the new collection is assigned.
            ocPRTWPF_Web = null;
            ocPRTWPF_Web = DataAccess.PreberiWebLicence(Username);
        }

        public void OsveziWeb()
        {
            // Writes the backing field directly, so only the final assignment through the property
            // raises a change notification.
            _ocPRTWPF_WebApi = null;
            _ocPRTWPF_WebApi = DataAccess.PreberiWeb(false, true);
            ocPRTWPF_WebApi = _ocPRTWPF_WebApi;
        }
        /// <summary>
        /// Copies IsDefault from a fresh read onto the items already shown, drops the rows the read
        /// no longer has and adds its new ones, so the same collection and row objects stay bound.
        /// OsveziWeb must have run first, because the loop needs the field to be non-null.
        /// </summary>
        public void OsveziWebObservable()
        {
            var obsloc = DataAccess.PreberiWeb(false, true);
            // Iterates a ToList copy because rows may be removed from the collection inside the
            // loop. Rows are matched by _id, and if the read has duplicate ids the first one is
            // used.
            foreach (var ispraviti in _ocPRTWPF_WebApi.ToList())
            {
                var j = obsloc.Where(f => f._id == ispraviti._id).FirstOrDefault();
                if (j != null)
                {
                    ispraviti.IsDefault = j.IsDefault;
                }
                else
                {
                    _ocPRTWPF_WebApi.Remove(ispraviti);
                }
            }
            // Appends rows whose _id is not shown yet; ToList materialises them before Add changes
            // the collection being queried.
            foreach (var nov in obsloc.Where(f => !_ocPRTWPF_WebApi.Any(s => s._id == f._id)).ToList())
            {
                _ocPRTWPF_WebApi.Add(nov);
            }
            // Assigns the same instance back only to raise a property-changed notification for
            // ocPRTWPF_WebApi.
            ocPRTWPF_WebApi = _ocPRTWPF_WebApi;
        }

        /// <summary>
        /// If no master row exists, nothing is changed. If one exists without a login record, every
        /// field is cleared and the status is set to unregistered. Any exception is swallowed, and
        /// the connection is closed in finally.
        /// </summary>
        public void AliJeUporabnikZeRegistriran()
        {
            var _connection = mFunctions.SQLConnection();
            try
            {
                // Takes the first row flagged isMaster; any further master rows are ignored.
                var lokalni = _connection.Table<PRTWPF_Web>().Where(t => t.isMaster == true).FirstOrDefault();
                if (lokalni != null)
                {
                    var registracija = _connection.Table<PRTWPF_Web_Login>()
                        .Where(g => g.PRTWPF_Web_Id == lokalni._id)
                        .FirstOrDefault();
                    if (registracija != null)
                    {
                        UserName = registracija.UserName;
                        FirstName = registracija.FirstName;
                        LastName = registracija.LastName;
                        Email = registracija.Email;
                        Company = registracija.Company;
                        Password = registracija.Password;
                        PasswordRepeate = registracija.Password;
                        isRegistred = registracija.IsRegistred;
                        isocodealpha2 = registracija.isocodealpha2;
                        PhoneNumber = registracija.PhoneNumber;

                        // Status precedence: a confirmed registration comes first. Otherwise an
                        // empty UserName means not registered and a non-empty one means
                        // confirmation is pending. For example, IsRegistred false with UserName
                        // "user1" gives the pending text.
                        if (registracija.IsRegistred)
                        {
                            Status = Resources.WebApiUporabnikMailPotrjen.ToString();
                        }
                        else if (string.IsNullOrEmpty(UserName))
                        {
                            Status = Resources.WebApiUporabnikNeregistriran.ToString();
                        }
                        else
                        {
                            Status = Resources.WebApiUporabnikVPotrjevanjuRegistracije.ToString();
                        }
                        isUserNameReadonly = false;
                    }
                    else
                    {
                        UserName = null;
                        FirstName = null;
                        LastName = null;
                        Email = null;
                        Company = null;
                        Password = null;
                        PasswordRepeate = null;
                        isRegistred = false;
                        Status = Resources.WebApiUporabnikNeregistriran.ToString();
                        isocodealpha2 = null;
                        PhoneNumber = null;
                        isUserNameReadonly = true;
                    }
                    // Runs for both branches; when no login record exists, the licence read
                    // receives a null user name.
                    OsveziPrikazLicenc(UserName);
                    OsveziWeb();
                }
            }
            catch (Exception) { }
            finally
            {
                _connection.Close();
            }
        }

        public virtual void gcPRTWPF_Web_Edit(object row)
        {
            try
            {
                var c = (PRTWPF_Web)row;
                // The returned flag is not checked; only an exception reaches the error path.
                bool er = DataAccess.WebApi_UrediWebApi(c);
            }
            catch (Exception ex)
            {
                nlog.Error(ex, ex.Message);
                MessageBoxService.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Writes the row's IsDefault to its stored copy. If the flag became true, every other
        /// non-master row is set to false, so no other non-master entry stays default, and the
        /// master row is left as it is. The shown collection is then updated in place.
        /// </summary>
        public virtual void gcPRTWPF_Web_IsDefault(object row)
        {
            var _connection = mFunctions.SQLConnection();

            try
            {
                var c = (PRTWPF_Web)row;
                // Looks the row up by _id. A row missing from the table is not inserted, but the
                // clearing below still runs.
                var c1 = _connection.Table<PRTWPF_Web>().Where(r => r._id == c._id).FirstOrDefault();
                if (c1 != null)
                {
                    c1.IsDefault = c.IsDefault;
                    _connection.Update(c1);
                }

                if (c.IsDefault == true)
                {
                    var doMain = _connection.Table<PRTWPF_Web>().Where(t => t.isMaster == false && t._id != c._id).ToList();
                    foreach (var item in doMain)
                    {
                        item.IsDefault = false;
                        _connection.Update(item);
                    }
                }
                // OsveziWebObservable needs _ocPRTWPF_WebApi to be set, which the constructor does
                // only when a master row exists.
                OsveziWebObservable();
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "RegisterUser_DefaultWebApi");
                MessageBoxService.ShowMessage(ex.Message);
            }
            finally
            {
                _connection.Close();
            }
        }

        private static readonly NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();
    }
}
