/*
 * Drives an order dialog whose state lives in the PRTWPF_NarociloViewModel held in DataContext. On
 * load it copies the order header into the editors and binds the package grid to the view model's
 * lPaketi list. A picker window edits the package catalog lPaketiSifrant, and on OK the order
 * lines are rebuilt from the marked catalog entries, with amounts computed by
 * PreracunZneskovZaVrsticoObjekt. Checking a coupon through the web API stores a single returned
 * coupon in lKuponi and recomputes every line, because the amount calculation takes its discount
 * only from that stored coupon. Save, submit and delete write header fields, grid totals and flags
 * back to the view model and close the window.
 */
using DevExpress.Data;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core.ServerMode;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using static EltaNix.Common.WebApiConnect;
using EltaNix.Properties;

namespace EltaNix.DialogViews
{
    /// <summary>
    /// Interaction logic for PRTWPF_NarociloView.xaml
    /// </summary>
    public partial class PRTWPF_NarociloView
    {
        // vsebovali bomo decimalne vrednosti, ki so predstavljalo znesek, znesek popuata in znesek ddv ter skupaj (z ddv) - rezultat posameznega paketa
        private class Zneski
        {
            public Decimal? Znesek
            {
                get; set;
            }
            public Decimal? ZnesekPopusta
            {
                get; set;
            }
            public Decimal? ZnesekDDV
            {
                get; set;
            }
            public Decimal? Skupaj
            {
                get; set;
            }
            
            /// <summary>
            /// The percent actually applied. PreracunZneskovZaVrsticoObjekt sets it to 0 first and
            /// replaces it only with the coupon package's percent, so callers copy it over whatever
            /// percent the line had before.
            /// </summary>
            public Decimal? ProcentPopusta
            {
                get; set;
            }
        }

        /// <summary>
        /// This logger is static, so all instances share it; it is used only in the catch blocks,
        /// which log and then show the exception message instead of rethrowing.
        /// </summary>
        private static readonly NLog.Logger nlog = LogManager.GetCurrentClassLogger();

        public PRTWPF_NarociloView()
        {
            InitializeComponent();            
        }


        /// <summary>
        /// Runs once the window is loaded, so DataContext must already hold a
        /// PRTWPF_NarociloViewModel; every handler here casts it directly and throws if it does
        /// not.
        /// </summary>
        private void ThemedWindow_Loaded(object sender, RoutedEventArgs e)
        {
            txtNAziv.EditValue = ((PRTWPF_NarociloViewModel)DataContext).Narocilo.Naziv;
            txtKraj.EditValue = ((PRTWPF_NarociloViewModel)DataContext).Narocilo.Kraj;
            txtIDDDV.EditValue = ((PRTWPF_NarociloViewModel)DataContext).Narocilo.IDDDV;
            checkDDVZav.IsChecked = ((PRTWPF_NarociloViewModel)DataContext).Narocilo.ZavezanecZaDDV;
            txtKomentar.EditValue = ((PRTWPF_NarociloViewModel)DataContext).Narocilo.Komentar;
            
            // The grid gets the view model's own list instance, so Add and Remove on lPaketi
            // elsewhere appear after RefreshData.
            gcPRTWPF_Paketi.ItemsSource = ((PRTWPF_NarociloViewModel)DataContext).lPaketi;
            gcPRTWPF_Paketi.RefreshData();

            // A new order has nothing to delete, and PerformClick raises btnPostavke's ItemClick,
            // which opens the package picker as soon as the window appears.
            if (((PRTWPF_NarociloViewModel)DataContext).NovoNarocilo)
            {
                btnPobrisiNarocilo.IsVisible = false;

                btnPostavke.PerformClick();
            }
            // This check runs after the new-order branch, so when both flags are set the picker
            // has already been triggered before btnPostavke is disabled.
            if (((PRTWPF_NarociloViewModel)DataContext).isReadonly)
            {
                btnKuponRefresh.IsEnabled = false;
                btnOddajNArocilo.IsEnabled = false;
                btnPobrisiNarocilo.IsEnabled = false;
                btnShrani.IsEnabled = false;
                btnPostavke.IsEnabled = false;
            }
            
        }

        /// <summary>
        /// Saving copies the editor text back into Narocilo, storing "" rather than null for empty
        /// fields; a null IsChecked counts as false.
        /// </summary>
        private void btnShrani_ItemClick(object sender, ItemClickEventArgs e)
        {
            ((PRTWPF_NarociloViewModel)DataContext).Narocilo.Komentar = String.IsNullOrEmpty(txtKomentar.Text) ? "" : txtKomentar.Text;
            ((PRTWPF_NarociloViewModel)DataContext).Narocilo.Naziv = String.IsNullOrEmpty(txtNAziv.Text) ? "" : txtNAziv.Text;
            ((PRTWPF_NarociloViewModel)DataContext).Narocilo.Kraj = String.IsNullOrEmpty(txtKraj.Text) ? "" : txtKraj.Text;
            ((PRTWPF_NarociloViewModel)DataContext).Narocilo.IDDDV = String.IsNullOrEmpty(txtIDDDV.Text) ? "" : txtIDDDV.Text;
            ((PRTWPF_NarociloViewModel)DataContext).Narocilo.ZavezanecZaDDV = checkDDVZav.IsChecked == true ? true : false;

            // The totals are read by index 0 to 3 of the grid's TotalSummary collection, so the
            // order of the summary items on gcPRTWPF_Paketi decides which Narocilo field each
            // value lands in. A null total becomes 0, and Skupaj and ZnesekZDDV both take the
            // fourth total.
            var summaryZnesekBrezDDV = gcPRTWPF_Paketi.GetTotalSummaryValue(gcPRTWPF_Paketi.TotalSummary[0]);
            var summaryPopust = gcPRTWPF_Paketi.GetTotalSummaryValue(gcPRTWPF_Paketi.TotalSummary[1]);
            var summaryDDV = gcPRTWPF_Paketi.GetTotalSummaryValue(gcPRTWPF_Paketi.TotalSummary[2]);
            var summaryZnesekZDDV = gcPRTWPF_Paketi.GetTotalSummaryValue(gcPRTWPF_Paketi.TotalSummary[3]);

            ((PRTWPF_NarociloViewModel)DataContext).Narocilo.ZnesekBrezDDV = summaryZnesekBrezDDV == null ? 0 : Convert.ToDecimal(summaryZnesekBrezDDV);
            ((PRTWPF_NarociloViewModel)DataContext).Narocilo.ZnesekPopusta = summaryPopust == null ? 0 : Convert.ToDecimal(summaryPopust);
            ((PRTWPF_NarociloViewModel)DataContext).Narocilo.ZnesekDDV = summaryDDV == null ? 0 : Convert.ToDecimal(summaryDDV);
            ((PRTWPF_NarociloViewModel)DataContext).Narocilo.Skupaj = summaryZnesekZDDV == null ? 0 : Convert.ToDecimal(summaryZnesekZDDV);
            ((PRTWPF_NarociloViewModel)DataContext).Narocilo.ZnesekZDDV = summaryZnesekZDDV == null ? 0 : Convert.ToDecimal(summaryZnesekZDDV);

            ((PRTWPF_NarociloViewModel)DataContext).Shrani = true;
            // Shrani is set before Close, so the outcome is already recorded on the view model
            // when the window goes away; submitting also ends here.
            Close();
        }

        /// <summary>
        /// Deleting only raises BrisiNarocilo and clears Shrani; nothing typed in the editors and
        /// none of the grid totals is copied into Narocilo.
        /// </summary>
        private void btnPobrisiNarocilo_ItemClick(object sender, ItemClickEventArgs e)
        {
            ((PRTWPF_NarociloViewModel)DataContext).Shrani = false;
            ((PRTWPF_NarociloViewModel)DataContext).BrisiNarocilo = true;

            Close();
        }

        private void btnOddajNArocilo_ItemClick(object sender, ItemClickEventArgs e)
        {
            ((PRTWPF_NarociloViewModel)DataContext).Narocilo.OddajNarocilo = true;
            // Submitting reuses the save path. The flag is set first so it travels in Narocilo
            // together with the header fields and totals written by btnShrani_ItemClick, which
            // then closes the window.
            btnShrani.PerformClick();
        }

        private void btnNov_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                var paket = new PRTWPF_NarociloPaket();

                // The new line starts blank except for the language, which is taken from the app's
                // current culture; its amounts are not computed here.
                paket.IDS_Jez_SourceID = (System.Windows.Application.Current as App).pCulture.ToString();

                ((PRTWPF_NarociloViewModel)this.DataContext).lPaketi.Add(paket);

                gcPRTWPF_Paketi.RefreshData();
                // MoveLastRow focuses the row just appended; it relies on RefreshData having run
                // first, so that the grid already contains that row.
                tvPRTWPF_Paketi.MoveLastRow();
            }
            catch (Exception ex)
            {
                nlog.Error(ex.Message.ToString());
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Computes a line's amounts from Kol, Cena, ProcDDV and the stored coupon's discount for
        /// PaketID. Example: Kol 3, Cena 12.50, coupon 10 and ProcDDV 22 give Znesek 37.50 and
        /// ZnesekPopusta 3.75. ZnesekDDV is 33.75 × 0.22 = 7.425, which rounds to 7.42 because
        /// Decimal.Round rounds half to even by default. Skupaj is 37.50 − 3.75 + 7.42 = 41.17.
        /// </summary>
        private Zneski PreracunZneskovZaVrsticoObjekt(Decimal? Kol, Decimal? Cena, Decimal? ProcDDV, int? PaketID)
        {
            Zneski z = new Zneski();

            // novo dodana vrstic ima vrednost ProcPop NULL - ni še nastavljena privzeta, ker se vzame ob vstavitvi vrstice
            z.ProcentPopusta = 0;

            // A null or zero Kol short-circuits to all zeros, which also keeps the later
            // (Decimal)Kol cast from ever seeing null. A negative Kol passes this check and gives
            // negative amounts.
            if ((Kol == null ? 0 : Kol) == 0)
            {
                // če u je 0, pol notr se ništ ne uradi in se je rezultat vedno 0
                z.Znesek = 0;
                z.ZnesekPopusta = 0;
                z.ZnesekDDV = 0;
                z.Skupaj = 0;
            }
            else
            {
                Decimal? popust = null;
                // The coupon discount applies only when exactly one coupon is stored. With none or
                // several, and for packages the coupon does not list, the line gets 0 percent.
                if (((PRTWPF_NarociloViewModel)DataContext).lKuponi.Count == 1)
                {
                    // če imamo kupon s paketi, dobimo vse poavke za ta valídni kupon
                    // vsak kupon ma svoj popust za določen pket, zato je treba najti tisti kupon paket za ta izbran paket
                    var KuponPaket = ((PRTWPF_NarociloViewModel)DataContext).lKuponi[0].lPaketi.Where(i => i.Paket_id == PaketID).FirstOrDefault();
                    if (KuponPaket != null)
                    {
                        // le če najde tak paket
                        popust = KuponPaket.ProcentPopusta;
                        z.ProcentPopusta = KuponPaket.ProcentPopusta;
                    }
                }

                Decimal kol = (Decimal)Kol;
                Decimal cena = (Decimal)(Cena == null ? 0 : Cena);
                Decimal procpop = (Decimal)(popust == null ? 0 : popust);
                Decimal procddv = (Decimal)(ProcDDV == null ? 0 : ProcDDV);

                z.Znesek = Decimal.Round(kol * cena, 2);
                // A zero or negative percentage yields a zero amount. VAT is charged on the amount
                // after the discount, and each step is rounded to 2 places before the next step
                // uses it.
                z.ZnesekPopusta = procpop <= 0 ? 0 : Decimal.Round((Decimal)z.Znesek * (procpop / 100), 2);
                z.ZnesekDDV = procddv <= 0 ? 0 : Decimal.Round(((Decimal)z.Znesek - (Decimal)z.ZnesekPopusta) * (procddv / 100), 2);
                z.Skupaj = Decimal.Round((Decimal)z.Znesek - (Decimal)z.ZnesekPopusta + (Decimal)z.ZnesekDDV, 2);
            }
            return z;
        }

        /// <summary>
        /// Opens the package picker over the catalog lPaketiSifrant, pre-marked from the current
        /// order lines; on OK, every order line is replaced by the marked catalog entries.
        /// </summary>
        private void btnPostavke_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                ((PRTWPF_NarociloViewModel)DataContext).SplashScreenService.ShowSplashScreen(Properties.Resources.WebApiNarociloVnosNarocilaPripravaPodatkovZaPakete.ToString());

                // pripravimo pogled
                var v = new PRTWPF_NarociloEditView();
                v.Owner = this;

                var dataContext = ViewModelSource.Create(() => new PRTWPF_NarociloEditViewModel());

                // Catalog entries are matched to order lines by PaketID. The edit view receives
                // these same objects, so the marks and quantities changed in the picker are read
                // back from them after ShowDialog.
                foreach (var item in ((PRTWPF_NarociloViewModel)DataContext).lPaketiSifrant)
                {
                    int IdPaket = item.id;

                    var NarociloPaket = ((PRTWPF_NarociloViewModel)DataContext).lPaketi.Where(s => s.PaketID == IdPaket).FirstOrDefault();

                    // če je ID != null, potem dodan že v narocilo in ga je treba prikazati, da je označen, dobili bomo kolicino in id narocilopaket
                    if (NarociloPaket != null)
                    {
                        item.Oznacen = true;
                        item.Kol = NarociloPaket.Kol;
                        item.NarociloPaketId = NarociloPaket.Id;
                        item.ProcPop = NarociloPaket.ProcPopusta;
                    }
                    else
                    {
                        // Kol and ProcPop are not reset for an unmarked entry, so values left from
                        // an earlier opening of the picker remain on it.
                        item.Oznacen = false;
                        item.NarociloPaketId = null;
                    }
                    // pretvorimo byte arraya v sliko
                    if (!String.IsNullOrEmpty(item.SlikaByte))
                    {
                        // Entries with a null or empty SlikaByte keep whatever SlikaByte1 they
                        // already had.
                        item.SlikaByte1 = DataAccess.PretvoriStringVBitMapImage(item.SlikaByte);
                    }
                }
                dataContext.lPaketi = ((PRTWPF_NarociloViewModel)DataContext).lPaketiSifrant;
                
                // The splash is hidden before the modal ShowDialog, which blocks until the picker
                // closes.
                if (((PRTWPF_NarociloViewModel)DataContext).SplashScreenService.IsSplashScreenActive)
                {
                    ((PRTWPF_NarociloViewModel)DataContext).SplashScreenService.HideSplashScreen();
                }

                v.DataContext = dataContext;
                v.Height = 800;
                v.Width = 1000;
                v.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                v.WindowState = WindowState.Normal;
                v.ShowDialog();

                // če je pritisnilo OK, zapisu v zbirko
                if (dataContext.PritisnilOK)
                {
                    // postavimo splash screen visible
                    ((PRTWPF_NarociloViewModel)DataContext).SplashScreenService.ShowSplashScreen(Properties.Resources.WebApiNarociloVnosNarocilaVpisPodatkov.ToString());

                    // ker se tu znajdejo tisti pkateki s cenami, ki se bojo dodali v narocilo
                    // poprej moramo izbrisati obstoječe
                    // surova kopija
                    var dobobstojecipaketi = ((PRTWPF_NarociloViewModel)DataContext).lPaketi.ToList();

                    // Removal walks the ToList snapshot, because removing from lPaketi while
                    // enumerating lPaketi itself would throw InvalidOperationException.
                    foreach (var item in dobobstojecipaketi)
                    {
                        ((PRTWPF_NarociloViewModel)DataContext).lPaketi.Remove(item);
                    }

                    // Only marked entries become lines, so unmarking an entry in the picker is how
                    // a package leaves the order.
                    var dodani = dataContext.lPaketi.Where(l => l.Oznacen).ToList();

                    // šifrant paketov vsebuje polja, ki pripadajo istoležnim poljem paketa v PRTWPF_NarociloPaket (id je idpaket, narocilopaketId je id)
                    // nov NarociloPaket, v katerega dam podatke
                    foreach (var item in dodani)
                    {
                        var np = new EltaNix.Common.WebApiConnect.PRTWPF_NarociloPaket();

                        // NarociloPaketId maps to the line Id and id maps to PaketID. A line
                        // picked anew has no NarociloPaketId.
                        np.Id = item.NarociloPaketId;
                        np.PaketID = item.id;
                        np.Kol = item.Kol;
                        np.Cena = item.Cena;
                        np.IDS_Jez_SourceID = (System.Windows.Application.Current as App).pCulture.ToString();
                        np.IDS_MerEnot_SourceID = item.IDS_MerEnot_SourceID;
                        np.PaketNaziv = item.PaketNaziv;
                        np.ProcDDV = item.ProcDDV;
                        np.ProcPopusta = item.ProcPop;
                        np.IDS_Val_SourceID = item.IDS_Val_SourceID;

                        // Amounts are recomputed from the catalog Cena and the currently stored
                        // coupon rather than taken from the picker.
                        var z = PreracunZneskovZaVrsticoObjekt(item.Kol, item.Cena, item.ProcDDV, item.id);

                        // This overwrites the ProcPop copied above, so the stored percent is
                        // always the coupon's percent for this package or 0.
                        np.ProcPopusta = z.ProcentPopusta;
                        np.Znesek = z.Znesek;
                        np.ZnesekPopusta = z.ZnesekPopusta;
                        np.ZnesekDDV = z.ZnesekDDV;
                        np.Skupaj = z.Skupaj;

                       ( (PRTWPF_NarociloViewModel)DataContext).lPaketi.Add(np);
                    }
                    // Clearing ItemsSource before assigning the same list again makes the grid
                    // bind afresh instead of receiving an unchanged reference.
                    gcPRTWPF_Paketi.ItemsSource = null;

                    gcPRTWPF_Paketi.ItemsSource = ((PRTWPF_NarociloViewModel)DataContext).lPaketi;
                    gcPRTWPF_Paketi.RefreshData();

                    if (((PRTWPF_NarociloViewModel)DataContext).SplashScreenService.IsSplashScreenActive)
                    {
                        ((PRTWPF_NarociloViewModel)DataContext).SplashScreenService.HideSplashScreen();
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure after the removal loop leaves lPaketi as far as it got; lines already
                // removed are not restored.
                if (((PRTWPF_NarociloViewModel)DataContext).SplashScreenService.IsSplashScreenActive)
                {
                    ((PRTWPF_NarociloViewModel)DataContext).SplashScreenService.HideSplashScreen();
                }

                nlog.Error(ex, "btnNovoNarocilo_ItemClick");
                MessageBox.Show(ex.Message.ToString());                
            }
        }

        /// <summary>
        /// Checks the code in txtKupon through WebApiNakupVrniKupon. Each failure is thrown as an
        /// exception carrying the message to show, so the catch block is the one place that hides
        /// the splash, logs the error and displays it.
        /// </summary>
        private void btnKuponRefresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (String.IsNullOrEmpty(txtKupon.Text))
                {
                    throw new Exception(Properties.Resources.WebApiNarociloVnosKuponaPrazenString.ToString());
                }

                var Kupon = txtKupon.Text;

                ((PRTWPF_NarociloViewModel)DataContext).SplashScreenService.ShowSplashScreen(Properties.Resources.WebApiNarociloVnosKuponaPreverjanje.ToString());
                // The result's Preneseno flag is checked first and then the count of lKupon: false
                // shows ErrorMsg, and zero entries shows the not-found message.
                var rezultat = WebApiNakupVrniKupon(Kupon);
                if (!rezultat.Preneseno)
                {
                    throw new Exception(rezultat.ErrorMsg.ToString());
                }
                else if (rezultat.lKupon.Count() == 0)
                {
                    throw new Exception(Properties.Resources.WebApiNarociloVnosKuponaKuponNeObstaja.ToString());
                }
                else
                {
                    // Only a single returned coupon is stored and applied. With several, lKuponi
                    // and the line amounts keep their previous state, though the validity text
                    // below still shows the first coupon.
                    if (rezultat.lKupon.Count() == 1)
                    {
                        ((PRTWPF_NarociloViewModel)DataContext).lKuponi = rezultat.lKupon;

                        //na podlagi popustov iz paketov v kuponu posodobim popuste in izračune popustov za pakete v narocilu

                        // setiram prvoten popust, ki pripada paketu
                        foreach (var item in ((PRTWPF_NarociloViewModel)DataContext).lPaketi)
                        {
                            // vse znesek se na novo preracunajo tako kolicina, popust...
                            var z = PreracunZneskovZaVrsticoObjekt(item.Kol, item.Cena, item.ProcDDV, item.PaketID);

                            // Every line is recomputed, including blank ones added by
                            // btnNov_ItemClick, so any earlier discount percent is replaced.
                            item.ProcPopusta = z.ProcentPopusta;
                            item.Znesek = z.Znesek;
                            item.ZnesekPopusta = z.ZnesekPopusta;
                            item.ZnesekDDV = z.ZnesekDDV;
                            item.Skupaj = z.Skupaj;
                        }

                        gcPRTWPF_Paketi.ItemsSource = null;

                        gcPRTWPF_Paketi.ItemsSource = ((PRTWPF_NarociloViewModel)DataContext).lPaketi;
                        gcPRTWPF_Paketi.RefreshData();
                    }

                    // veljavnost kupona v tekstu
                    var kuponod = rezultat.lKupon[0].DatVelOd;
                    var kuponDo = rezultat.lKupon[0].DatVelDo;

                    // Day, month and year are joined with dots without zero padding. A null
                    // DatVelOd or DatVelDo makes .Value throw, which lands in the catch and is
                    // reported like any other error.
                    txtKuponVeljavnost.Text = String.Format("{0}.{1}.{2} - {3}.{4}.{5}", kuponod.Value.Day, kuponod.Value.Month, kuponod.Value.Year, kuponDo.Value.Day, kuponDo.Value.Month, kuponDo.Value.Year);

                    if (((PRTWPF_NarociloViewModel)DataContext).SplashScreenService.IsSplashScreenActive)
                    {
                        ((PRTWPF_NarociloViewModel)DataContext).SplashScreenService.HideSplashScreen();
                    }
                }

            }
            catch (Exception ex)
            {
                // The splash is hidden only if a step above showed it; the empty-text check fails
                // before the splash is shown.
                if (((PRTWPF_NarociloViewModel)DataContext).SplashScreenService.IsSplashScreenActive)
                {
                    ((PRTWPF_NarociloViewModel)DataContext).SplashScreenService.HideSplashScreen();
                }

                nlog.Error(ex, "txtKupon_Validate");
                MessageBox.Show(ex.Message.ToString());
            }
        }
    }
}
