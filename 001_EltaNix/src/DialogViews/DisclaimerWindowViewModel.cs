/*
 * POCO view model for the disclaimer window. It holds the disclaimer text, localized labels for
 * five language choices and the confirmation prompt, and flags for the checkbox and the OK button.
 * Loading goes through DataAccess for disclaimer type "1" and takes the first returned entry.
 * Labels come from Prevodi translations, with resource strings as fallback. Confirmation sends
 * that same entry's Tip back to DataAccess. Failures are logged and shown through
 * MessageBoxService.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.ModuleInjection;
using DevExpress.Mvvm.POCO;
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

namespace EltaNix.DialogViews
{
    [POCOViewModel]
    public class DisclaimerWindowViewModel
    {
        private static readonly Logger nlog = LogManager.GetCurrentClassLogger();

        private bool _isCheckBoxConfirmed;
        private bool _isAlreadyConfirmed;
        private bool _isOKButtonEnabled;
        private bool _isCheckBoxEnabled;
        private string _strDisclaimer;
        private string _txtSlo;
        private string _txtHr;
        private string _txtSrb;
        private string _txtEng;
        private string _txtMak;
        private string _txtConfirmation;

        /// <summary>
        /// Setting true also turns on the OK flag through its field, without a notification for
        /// isOKButtonEnabled. Setting false leaves the OK flag as it was.
        /// </summary>
        public virtual bool isCheckBoxConfirmed
        {
            get { return _isCheckBoxConfirmed; }
            set
            {
                _isCheckBoxConfirmed = value;
                if (value == true)
                {
                    _isOKButtonEnabled = true;
                }
                this.RaisePropertyChanged(x => x.isCheckBoxConfirmed);                
            }
        }

        /// <summary>
        /// True clears the OK, checkbox-confirmed and checkbox-enabled fields directly, without
        /// change notifications for them. False changes nothing else.
        /// </summary>
        public virtual bool isAlreadyConfirmed
        {
            get { return _isAlreadyConfirmed; }
            set
            {
                _isAlreadyConfirmed = value;

                if (value == true)
                {
                    _isOKButtonEnabled = false;
                    _isCheckBoxConfirmed = false;
                    _isCheckBoxEnabled = false;
                }

                this.RaisePropertyChanged(x => x.isAlreadyConfirmed);
            }
        }

        public virtual bool isOKButtonEnabled
        {
            get { return _isOKButtonEnabled; }
            set
            {
                _isOKButtonEnabled = value;
                this.RaisePropertyChanged(x => x.isOKButtonEnabled);
            }
        }

        public virtual bool isCheckBoxEnabled
        {
            get { return _isCheckBoxEnabled; }
            set
            {
                _isCheckBoxEnabled = value;
                this.RaisePropertyChanged(x => x.isCheckBoxEnabled);
            }
        }

        public virtual string strDisclaimer
        {
            get { return _strDisclaimer; }
            set
            {
                _strDisclaimer = value;
                this.RaisePropertyChanged(x => x.strDisclaimer);
            }
        }
        public virtual string txtSlo
        {
            get { return _txtSlo; }
            set
            {
                _txtSlo = value;
                this.RaisePropertyChanged(x => x.txtSlo);
            }
        }
        public virtual string txtHr
        {
            get { return _txtHr; }
            set
            {
                _txtHr = value;
                this.RaisePropertyChanged(x => x.txtHr);
            }
        }
        public virtual string txtSrb
        {
            get { return _txtSrb; }
            set
            {
                _txtSrb = value;
                this.RaisePropertyChanged(x => x.txtSrb);
            }
        }
        public virtual string txtEng
        {
            get { return _txtEng; }
            set
            {
                _txtEng = value;
                this.RaisePropertyChanged(x => x.txtEng);
            }
        }
        public virtual string txtMak
        {
            get { return _txtMak; }
            set
            {
                _txtMak = value;
                this.RaisePropertyChanged(x => x.txtMak);
            }
        }
        public virtual string txtConfirmation
        {
            get { return _txtConfirmation; }
            set
            {
                _txtConfirmation = value;
                this.RaisePropertyChanged(x => x.txtConfirmation);
            }
        }

        /// <summary>
        /// Holds the last loaded result; both the displayed text and the Tip used for confirmation
        /// are read from its first entry.
        /// </summary>
        public virtual ObservableCollection<PRTWPF_Disclaimer> lDisclaimer { get; set; }

        /// <summary>
        /// This follows the DevExpress POCO service pattern, where the generated subclass overrides
        /// the getter to supply the service. On a plain instance it returns null.
        /// </summary>
        public virtual IMessageBoxService MessageBoxService { get { return null; } }

        public DisclaimerWindowViewModel()
        {
            // The language code is the application's current culture converted to a string. The
            // flag fields are then set to false after the load.
            PreberiDisclaimer((Application.Current as App).pCulture.ToString());
            _isAlreadyConfirmed = false;
            _isCheckBoxConfirmed = false;
            _isOKButtonEnabled = false;

            try
            {
                // The checkbox is enabled only when disclaimer "1" is not yet confirmed. If the
                // check throws, it stays at its default of false.
                isCheckBoxEnabled = DataAccess.DisclaimerPotrjen("1") ? false : true;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "DisclaimerWindowViewModel_Konstruktor_Error");
            }
        }

        [Command]
        public virtual void PreberiDisclaimer(string sJezik)
        {
            try
            {
                // Disclaimer type "1". An empty result makes the index on the next line throw,
                // which ends in the catch below.
                lDisclaimer = DataAccess.PreberiDisclaimer(sJezik, "1");
                strDisclaimer = lDisclaimer[0].Tekst;

                List<Prevodi.Translations> translationsList = Prevodi.Translations.PopulateTranslations(sJezik);

                // Each label takes the translation for its key when the list has one, else the
                // resource default. For example, with no "DiscHr" entry, txtHr becomes
                // Properties.Resources.DisclaimerHrJezik.
                txtSlo = (translationsList.Find(o => o.Key == "DiscSlo") != null) ? translationsList.Find(o => o.Key == "DiscSlo").Translation : Properties.Resources.DisclaimerSloJezik;
                txtHr = (translationsList.Find(o => o.Key == "DiscHr") != null) ? translationsList.Find(o => o.Key == "DiscHr").Translation : Properties.Resources.DisclaimerHrJezik;
                txtEng = (translationsList.Find(o => o.Key == "DiscEng") != null) ? translationsList.Find(o => o.Key == "DiscEng").Translation : Properties.Resources.DisclaimerEngJezik;
                txtSrb = (translationsList.Find(o => o.Key == "DiscSrb") != null) ? translationsList.Find(o => o.Key == "DiscSrb").Translation : Properties.Resources.DisclaimerSrbJezik;
                txtMak = (translationsList.Find(o => o.Key == "DiscMak") != null) ? translationsList.Find(o => o.Key == "DiscMak").Translation : Properties.Resources.DisclaimerMakJezik;
                txtConfirmation = (translationsList.Find(o => o.Key == "DiscVprasanje") != null) ? translationsList.Find(o => o.Key == "DiscVprasanje").Translation : Properties.Resources.DisclaimerPotrditev;
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "DisclaimerWindowViewModel_PreberiDisclaimer_Error");
                MessageBoxService.ShowMessage(ex.Message);
            }
        }

        [Command]
        public virtual void PotrdiDisclaimer()
        {
            try
            {
                // Uses the entry from the most recent PreberiDisclaimer. If that load failed and
                // left lDisclaimer null or empty, the exception here goes to the catch.
                DataAccess.PotrdiDisclaimer(lDisclaimer[0].Tip);
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "DisclaimerWindowViewModel_PotrdiDisclaimer_Error");
                MessageBoxService.ShowMessage(ex.Message);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name only when a handler is attached.
        /// </summary>
        private void OnPropertyRaised(string propertyname)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }

        public virtual void RaisePropertyChanged(string propertyName)
        {
        }
    }
}
