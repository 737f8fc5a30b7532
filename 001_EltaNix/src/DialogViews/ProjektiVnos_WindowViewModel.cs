/*
 * Backs the project entry form with bindable project fields, language and currency choices, and
 * image strings, and validates input through IDataErrorInfo. The indexer returns the
 * errVnosPodatka resource text when Ozn, KrOpis, Opis, sJezik or sValuta is null or empty.
 * Otherwise it returns an empty string, which WPF treats as valid. Opomba, Url and the four image
 * strings are not validated, so they may stay empty.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.SQLite;
using System.Windows;
using EltaNix.Properties;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;


namespace EltaNix.DialogViews
{
    [POCOViewModel]
    public class ProjektiVnos_WindowViewModel : IDataErrorInfo
    {
        #region IDaatError Info member
        public string Error { get; private set; }
        #endregion

        #region BindingProperties
        public virtual string Ozn { get; set; }
        public virtual string KrOpis { get; set; }
        public virtual string Opis { get; set; }
        public virtual string Opomba { get; set; }
        public virtual string Url { get; set; }
        public virtual string sJezik { get; set; }
        public virtual string sValuta { get; set; }
        /// <summary>
        /// Sli and Logo receive the 320-pixel strings and the Min variants the 80-pixel ones; the
        /// form's image handlers set all four, or null them together.
        /// </summary>
        public virtual string Sli { get; set; }
        public virtual string SliMin { get; set; }
        public virtual string Logo { get; set; }
        public virtual string LogoMin { get; set; }
        public virtual ObservableCollection<PRT_S_Jez_TXT> lJeziki { get; set; }
        public virtual ObservableCollection<PRT_S_Val_TXT> lValute { get; set; }
        #endregion

        #region Indexers
        /// <summary>
        /// WPF queries this with the bound property's name, so each case label must match its
        /// property name exactly. For example, "KrOpis" with KrOpis equal to "" returns the error
        /// text, while "Url" matches no case and falls through to string.Empty.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "Ozn":
                        if (string.IsNullOrEmpty(Ozn))
                            return Resources.errVnosPodatka.ToString();
                        break;
                    case "KrOpis":
                        if (string.IsNullOrEmpty(KrOpis))
                            return Resources.errVnosPodatka.ToString();
                        break;

                    case "Opis":
                        if (string.IsNullOrEmpty(Opis))
                            return Resources.errVnosPodatka.ToString();
                        break;

                    case "sJezik":
                        if (string.IsNullOrEmpty(sJezik))
                            return Resources.errVnosPodatka.ToString();
                        break;

                    case "sValuta":
                        if (string.IsNullOrEmpty(sValuta))
                            return Resources.errVnosPodatka.ToString();
                        break;
                }

                return string.Empty;
            }
        }
        #endregion
    }
}
