/*
 * POCO view model for a document-entry form. It holds the code, short and long descriptions, note,
 * language and currency choices, logo strings, two nullable percentages and the lookup lists for
 * languages and currencies. It implements IDataErrorInfo, so bound editors get a per-field error
 * message. Five fields are required, and the rest are never validated.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.ModuleInjection;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;

namespace EltaNix.DialogViews
{
    [POCOViewModel]
    public class DokumentVnos_WindowViewModel : IDataErrorInfo
    {
        public virtual string Ozn { get; set; }
        public virtual string KrOpis { get; set; }
        public virtual string Opis { get; set; }
        public virtual string Opomba { get; set; }
        public virtual string sJezik { get; set; }
        public virtual string sValuta { get; set; }
        public virtual string Logo { get; set; }
        public virtual string LogoMin { get; set; }
        public virtual decimal? DdvProcLas { get; set; }
        public virtual decimal? PopProcLas { get; set; }
        public virtual ObservableCollection<PRT_S_Jez_TXT> lJeziki { get; set; }
        public virtual ObservableCollection<PRT_S_Val_TXT> lValute { get; set; }

        /// <summary>
        /// Nothing in the class assigns this, so it stays null and only the per-column indexer
        /// reports errors.
        /// </summary>
        public string Error { get; private set; }

        /// <summary>
        /// Returns Properties.Resources.errVnosPodatka for Ozn, KrOpis, Opis, sJezik or sValuta
        /// when the value is null or empty, and an empty string for valid or unknown columns. For
        /// example, Opis = "" gives the error, but Opis = " " passes, because IsNullOrEmpty does
        /// not treat whitespace as empty.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "Ozn":
                        if (string.IsNullOrEmpty(Ozn)) return Properties.Resources.errVnosPodatka.ToString();
                        break;
                    case "KrOpis":
                        if (string.IsNullOrEmpty(KrOpis)) return Properties.Resources.errVnosPodatka.ToString();
                        break;
                    case "Opis":
                        if (string.IsNullOrEmpty(Opis)) return Properties.Resources.errVnosPodatka.ToString();
                        break;
                    case "sJezik":
                        if (string.IsNullOrEmpty(sJezik)) return Properties.Resources.errVnosPodatka.ToString();
                        break;
                    case "sValuta":
                        if (string.IsNullOrEmpty(sValuta)) return Properties.Resources.errVnosPodatka.ToString();
                        break;
                    default: break;
                }
                return string.Empty;
            }
        }

        public DokumentVnos_WindowViewModel()
        {

        }
    }
}
