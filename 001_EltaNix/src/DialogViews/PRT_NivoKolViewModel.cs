/*
 * Backs an editable grid of PRT_NivoKol rows for one id_IDNivo, IDS_NivoKolVrs and parent
 * document, and writes each change straight to SQLite. Setting id_IDNivo reloads the rows through
 * PreberiPodatke. That method hooks the collection's CollectionChanged and each row's
 * PropertyChanged, so adding a row inserts it, removing a row deletes it and editing a property
 * updates it. DodajVrstico and PobrisiVrstico only change the collection and leave the database
 * work to those handlers, while ShraniPodatke hands the whole collection to a merge call.
 * IzvediFormulo evaluates an arithmetic formula written in the rows' Sif codes, using their
 * Calc_Result values.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Grid;
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using EltaNix.Properties;
using System.Collections.ObjectModel;
using SQLite;
using System.Windows.Threading;

namespace EltaNix
{
    [POCOViewModel]
    public class PRT_NivoKolViewModel : BaseViewModel
    {
        [ServiceProperty]
        public virtual ISaveFileDialogService SaveFileDialogService { get { return null; } }
        [ServiceProperty]
        public virtual IMessageBoxService MessageBoxService { get { return null; } }
        private static readonly Logger nlog = LogManager.GetCurrentClassLogger();
        private ObservableCollection<PRT_NivoKol> _ocPRT_NivoKol;
        private bool _isReadonlyForma;
        private bool _PrikaziBarvoKoloneDet;
        private bool _isReadonlyButtons;
        private int _id_IDNivo;
        private int _id_iddok_parent;
        private int? _Obdo;
        private int? _StDecKol_parent;
        private int? _IDS_NivoKolVrs;

        /// <summary>
        /// Setting true also sets isReadonlyButtons and PrikaziBarvoKoloneDet to false, and setting
        /// false sets both to true, so after any set both hold the opposite of this flag. Their
        /// notifications fire before this property's own.
        /// </summary>
        public virtual bool isReadonlyForma
        {
            get
            {
                return _isReadonlyForma;
            }
            set
            {
                _isReadonlyForma = value;
                if (value)
                {
                    isReadonlyButtons = false;
                    PrikaziBarvoKoloneDet = false;

                }
                else
                {
                    isReadonlyButtons = true;
                    PrikaziBarvoKoloneDet = true;
                }
                this.RaisePropertyChanged(x => x.isReadonlyForma);
            }
        }
        public virtual bool PrikaziBarvoKoloneDet
        {
            get
            {
                return _PrikaziBarvoKoloneDet;
            }
            set
            {
                _PrikaziBarvoKoloneDet = value;
                this.RaisePropertyChanged(x => x.PrikaziBarvoKoloneDet);

            }
        }
        public virtual bool isReadonlyButtons
        {
            get
            {
                return _isReadonlyButtons;

            }
            set
            {
                _isReadonlyButtons = value;
                this.RaisePropertyChanged(x => x.isReadonlyButtons);
            }
        }

        /// <summary>
        /// The setter reloads the rows at once, so IDS_NivoKolVrs and id_iddok_parent must be set
        /// before this property. If IDS_NivoKolVrs is still null, the reload fails and only shows
        /// an error message.
        /// </summary>
        public virtual int id_IDNivo
        {
            get
            {
                return _id_IDNivo;
            }
            set
            {
                _id_IDNivo = value;
                this.RaisePropertyChanged(x => x.id_IDNivo);
                this.PreberiPodatke();

            }
        }
        public virtual int id_iddok_parent
        {
            get
            {
                return _id_iddok_parent;
            }
            set
            {
                _id_iddok_parent = value;
                this.RaisePropertyChanged(x => x.id_iddok_parent);
            }
        }
        /// <summary>
        /// Copied as text into BLB_Obdo of each row that DodajVrstico adds; a null value becomes an
        /// empty string.
        /// </summary>
        public virtual int? Obdo
        {
            get
            {
                return _Obdo;
            }
            set
            {
                _Obdo = value;
                this.RaisePropertyChanged(x => x.Obdo);
            }
        }
        /// <summary>
        /// Copied into StDecKol of each row that DodajVrstico adds.
        /// </summary>
        public int? StDecKol_parent
        {
            get
            {
                return _StDecKol_parent;
            }
            set
            {
                _StDecKol_parent = value;
                this.RaisePropertyChanged(x => x.StDecKol_parent);
            }
        }
        public virtual int? IDS_NivoKolVrs
        {
            get
            {
                return _IDS_NivoKolVrs;
            }
            set
            {
                _IDS_NivoKolVrs = value;
                this.RaisePropertyChanged(x => x.IDS_NivoKolVrs);
            }
        }
        public virtual ObservableCollection<PRT_NivoKol> ocPRT_NivoKol
        {
            get
            {
                return _ocPRT_NivoKol;
            }
            set
            {
                _ocPRT_NivoKol = value;
                RaisePropertyChanged("ocPRT_NivoKol");
            }
        }
        public virtual ObservableCollection<lStDecKol> lStDecKol { get; set; }

        public virtual ObservableCollection<lStringKol> lObdo { get; set; }

        /// <summary>
        /// Each property change on a hooked row writes the whole row back with an SQLite Update, on
        /// a connection from mFunctions.SQLConnection. A sender that is not a PRT_NivoKol is
        /// ignored.
        /// </summary>
        private void PRT_NivoKol_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SQLiteConnection database = mFunctions.SQLConnection();
            PRT_NivoKol Prt_nivoKol = sender as PRT_NivoKol;
            if (Prt_nivoKol != null)
            {
                database.Update(Prt_nivoKol);
            }
        }
        /// <summary>
        /// Only Add and Remove reach the database: added rows are hooked for edits and then
        /// inserted, and removed rows are deleted. Replace, Move and Reset actions change nothing
        /// in SQLite.
        /// </summary>
        private void OcPRT_NivoKol_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SQLiteConnection database = mFunctions.SQLConnection();

            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (PRT_NivoKol dModel in e.NewItems)
                {
                    dModel.PropertyChanged += PRT_NivoKol_PropertyChanged;
                    database.Insert(dModel);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (PRT_NivoKol dModel in e.OldItems)
                {
                    database.Delete(dModel);
                }
            }
        }
        public PRT_NivoKolViewModel()
        {
            lStDecKol = DataAccess.Preberi_lStDecKol();
        }


        /// <summary>
        /// Assigns null before the fresh collection, so bindings see two changes. Any exception is
        /// logged and shown in a message box rather than thrown, including the one from reading
        /// IDS_NivoKolVrs.Value while it is null.
        /// </summary>
        public virtual void PreberiPodatke()
        {
            try
            {
                this.ocPRT_NivoKol = null;
                this.ocPRT_NivoKol = mFunctions.ReadPRT_NivoKol(id_IDNivo, _IDS_NivoKolVrs.Value, _id_iddok_parent);
                // The handlers are attached only after loading, so rows read from the database
                // raise no Add event and are not inserted again.
                this.ocPRT_NivoKol.CollectionChanged += OcPRT_NivoKol_CollectionChanged;
                foreach (var napaka in this.ocPRT_NivoKol)
                {
                    napaka.PropertyChanged += PRT_NivoKol_PropertyChanged;
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PRT_NivoKolViewModel_PreberiPodatke");
                MessageBoxService.ShowMessage(ex.Message);
            }
        }
        /// <summary>
        /// The next Zap is one more than the Zap of the last row in collection order, not the
        /// largest Zap. If the last row has Zap 4, the new row gets Zap 5 and Sif "S5"; an empty
        /// grid starts at Zap 1 and "S1". Adding the row fires the Add handler, which inserts it
        /// into SQLite.
        /// </summary>
        public virtual void DodajVrstico()
        {
            try
            {
                int Kol = 0;
                if (this.ocPRT_NivoKol.Count == 0)
                {
                    Kol = 0;
                }
                else
                {
                    Kol = ocPRT_NivoKol[this.ocPRT_NivoKol.Count - 1].Zap;
                }
                this.ocPRT_NivoKol.Add(new PRT_NivoKol()
                {
                    Zap = Kol + 1,
                    Sif = string.Format("S{0}", Kol + 1),
                    IDNivo = this.id_IDNivo,
                    IDS_NivoKolVrs = _IDS_NivoKolVrs,
                    StDecKol = _StDecKol_parent,
                    BLB_Obdo = string.IsNullOrEmpty(_Obdo.ToString()) ? string.Empty : _Obdo.ToString(),
                    _id_dok_Parent = _id_iddok_parent

                });
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PRT_NivoKolViewModel_DodajVrstico");
                MessageBoxService.ShowMessage(ex.Message);
            }
        }
        /// <summary>
        /// Removal fires the Remove handler, which deletes the row from SQLite. A row that is not
        /// in the collection raises no event.
        /// </summary>
        public virtual void PobrisiVrstico(PRT_NivoKol nk)
        {
            this.ocPRT_NivoKol.Remove(nk);
        }
        /// <summary>
        /// A false result from MergePRT_NivoKol is turned into an exception with a resource
        /// message, so it is logged and shown like any other failure.
        /// </summary>
        public virtual void ShraniPodatke()
        {
            try
            {
                if (!mFunctions.MergePRT_NivoKol(this.ocPRT_NivoKol))
                {
                    throw new Exception(Resources.PRT_NivoKol_VpisPodatkovNiUspel.ToString());
                }
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PRT_NivoKolViewModel_ShraniPodatke");
                MessageBoxService.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Replaces each Sif code in the formula with that row's Calc_Result, evaluates the text
        /// with DataTable.Compute and rounds to StDec places, or two when StDec is null. For
        /// example, with S1 = 3 and S2 = 1.5, "S1+S2*2" becomes "3+1.5*2", evaluates to 6 and
        /// returns 6. A null or empty formula returns zero, and every error is logged and rethrown.
        /// </summary>
        public virtual decimal? IzvediFormulo(string formula, int? StDec)
        {
            decimal? rezultat = decimal.Zero;
            try
            {
                if (string.IsNullOrEmpty(formula))
                {
                    return rezultat;
                }
                // Codes are matched to results by first match, so when Sif values repeat only the
                // first row counts. A code with no row yields a default pair whose Value is null,
                // which is handled like a missing result.
                var sifreRezultati = this.ocPRT_NivoKol.Select(p => new KeyValuePair<string, decimal?>(p.Sif, p.Calc_Result)).ToList();

                // vzorec za sifro Sx, kjer je x = poljuben znak od 0-9a-zA-Z_
                string vzorecSt = @"S\w*";
                List<string> SifreKolon = new List<string>();
                MatchCollection matches = Regex.Matches(formula, vzorecSt);
                foreach (Match match in matches)
                {
                    SifreKolon.Add(match.Value.ToString());
                }
                foreach (var sifraKol in SifreKolon)
                {
                    var valDecimal = sifreRezultati.FirstOrDefault(p => p.Key == sifraKol).Value;
                    // A referenced code whose Calc_Result is null stops the evaluation with a
                    // message that names that code.
                    if (!valDecimal.HasValue)
                    {
                        throw new Exception(string.Format(Resources.PRT_NivoKol_DelFormuleNiVpisan.ToString(), sifraKol));
                    }
                    // The lookarounds keep a code from matching inside a longer one, so replacing
                    // S1 leaves S10 intact. The decimal is written in the current culture, which
                    // is why commas are turned into dots next.
                    formula = Regex.Replace(formula, @"(?<!\w)" + Regex.Escape(sifraKol) + @"(?!\w)", (valDecimal == null ? decimal.Zero : valDecimal).ToString());
                }
                //replace vejice z piko da bo sistem vedel izvesti rezultat vn programu
                formula = formula.Replace(",", ".");
                //Pregled ali so v formuli še besede, ki povzrocajo da datatable.compute ne bo deloval
                string regexBesede = @"\b[A-Za-z]+\b";
                // Any standalone run of letters left after substitution aborts the evaluation with
                // the list of those words, for example a name that the code pattern did not match.
                MatchCollection matchesBesede = Regex.Matches(formula, regexBesede);
                List<string> besede = new List<string>();
                foreach (Match match in matchesBesede)
                {
                    besede.Add(match.Value.ToString());
                }
                if (besede.Count > 0)
                {
                    throw new Exception(string.Format(Resources.PRT_NivoKol_NedovoljeneBesedeVF.ToString(), string.Join(", ", besede)));
                }

                DataTable dt = new DataTable();
                var vrednostFormule = dt.Compute(string.IsNullOrEmpty(formula) ? "0" : formula, string.Empty);
                decimal vRezultat;
                // The conversion depends on Compute's result type: int, decimal, float and double
                // are converted, and any other type, such as long or bool, gives zero.
                if (vrednostFormule != null)
                {
                    if (vrednostFormule.GetType() == typeof(int))
                    {
                        vRezultat = (int)vrednostFormule * 1m;
                    }
                    else if (vrednostFormule.GetType() == typeof(decimal))
                    {
                        vRezultat = (decimal)vrednostFormule;
                    }
                    else if (vrednostFormule.GetType() == typeof(float) || vrednostFormule.GetType() == typeof(double))
                    {
                        vRezultat = Convert.ToDecimal(vrednostFormule);
                    }
                    else
                    {
                        vRezultat = Decimal.Zero;
                    }
                    StDec = !StDec.HasValue ? 2 : StDec.Value;
                    // Math.Round on a decimal rounds midpoints to even, so 2.345 with two places
                    // gives 2.34.
                    rezultat = Math.Round(vRezultat, StDec.Value);
                }
                else
                {
                    rezultat = decimal.Zero;
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged and passed on, so callers get an exception with the
                // same text but without the inner exception.
                nlog.Error(ex.Message);
                throw new Exception(ex.Message);
            }
            return rezultat;
        }
    }
}
