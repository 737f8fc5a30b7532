/*
 * Pairs an empty user control with a view model that holds the fields of a situation entry: phase
 * and type ids, period, short and long descriptions, dates and flags, plus lists of phases and
 * types. The view model implements IDataErrorInfo so bound editors can ask for per-property
 * errors. Only KrOpis and Opis are checked, and both must be non-empty.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using DevExpress.Mvvm.DataAnnotations;
using EltaNix.Properties;

namespace EltaNix.DialogViews
{
    /// <summary>
    /// Interaction logic for SituacijaVnosEditView.xaml
    /// </summary>
    public partial class SituacijaVnosEditView : UserControl
    {
        public SituacijaVnosEditView()
        {
            InitializeComponent();
        }
    }

    [POCOViewModel]
    public class SituacijaVnosEditViewModel : IDataErrorInfo
    {
        #region ViewModelBase Services

        public virtual int? IDS_Faza { get; set; }

        public virtual int? IDS_Tip { get; set; }

        public virtual int? Obdobje { get; set; }

        public virtual string KrOpis { get; set; }
        
        public virtual string Opis { get;set; }  

        public virtual DateTime? DatStoritev { get; set; }

        public virtual DateTime? DatZacObdobja { get; set; }

        public virtual DateTime? DatOdd { get; set; }

        public virtual DateTime? DatKonecObdobja { get; set; }

        public virtual string Ozn { get; set; }

        public virtual string DatKoKrOpisRacnecObdobja { get; set; }

        public virtual bool Vnos { get; set; }
        public virtual bool isReadonly { get; set; }

        public virtual bool btnPrestaviStatusEnabled { get; set; }
        public string OpmbRac { get; set; }
        #endregion

        #region Global Variables
        public virtual ObservableCollection<PRT_S_Faza> lFaze { get; set; }
        public virtual ObservableCollection<PRT_S_Tip> lTip { get; set; }

        /// <summary>
        /// Never assigned in this class, so the object-level error stays null.
        /// </summary>
        public string Error { get; private set; }

        /// <summary>
        /// Returns the required-input message when KrOpis or Opis is null or empty, and an empty
        /// string otherwise; an empty string means no error to WPF validation. For example, Opis =
        /// "" gives errVnosPodatka, while Opis = "x" passes break and reaches the final
        /// string.Empty.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "KrOpis":
                        if (string.IsNullOrEmpty(KrOpis))
                        {
                            return Resources.errVnosPodatka.ToString();
                        }
                        break;
                    case "Opis":
                        if (string.IsNullOrEmpty(Opis))
                        {
                            return Resources.errVnosPodatka.ToString();
                        }
                        break;
                    // Properties without a rule, such as Ozn or the dates, report no error.
                    default:
                        return string.Empty;
                }
                return string.Empty;
            }
        }
        #endregion
        public SituacijaVnosEditViewModel()
        {

        }
    }
}
