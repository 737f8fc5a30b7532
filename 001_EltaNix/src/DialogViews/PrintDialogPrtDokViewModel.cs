using System.Collections.ObjectModel;
using System.Windows;
using EltaNix.DialogViews;
using DevExpress.Xpf.PropertyGrid;
using DevExpress.XtraReports.UserDesigner;
using DevExpress.XtraReports.UI;
using DevExpress.Xpf.Printing;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using Microsoft.Win32;
using static EltaNix.PonudbeReportClass;
using DevExpress.Data.Extensions;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using System.Windows.Controls;

namespace EltaNix.DialogViews
{
    /// <summary>
    /// POCO view model: DevExpress generates a subclass at runtime, so only the virtual properties
    /// raise change notifications; the plain auto-properties update bindings only when the dialog
    /// reads them.
    /// </summary>
    [POCOViewModel]
    public class PrintDialogPrtDokViewModel
    {
        //Zahteva property za WBS
        public virtual string WBS { get; set; }
        //Property za jezik
        public virtual string sJezik { get; set; }
        /// <summary>
        /// The only option that starts as true; every other bool starts false and every string
        /// starts null until the caller sets it.
        /// </summary>
        public bool IzpisiVrednostDokumentaEnabled { get; set; } = true;
        //Property za cene z popustom
        public virtual bool IzpisiCeneSPopustom { get; set; }
        //Property za prikaz stevila vrstic za nivoji, izvajalec itd.
        public virtual int? PrikaziStVrstic { get; set; }
        //Property za prikaz dodatnega opisa
        public virtual bool PrikaziDodatniOpis { get; set; }
        //Property za prikaz interne opombe
        public virtual bool PrikaziInternoOpombo { get; set; }
        //Property za globino
        public virtual int? Globina { get; set; }
        //Opis pri tiskanju WBS
        //Nivoji opis
        public string NivojiTekst { get; set; }
        //Izvajalec opis
        public string IzvajalecTekst { get; set; }
        //Sestavil opis
        public string SestavilTekst { get; set; }
        //Nadzor opis
        public string NadzorTekst { get; set; }
        //Objekt opis
        public string ObjektTekst { get; set;}
        //Stroskovno mesto opis
        public string StroskovnoMestoTekst { get; set; }
        //Opcija za izpis dokumnta brez cene
        public bool IzpisiBrezCene { get; set; }
        //Opcija za izpis dokumenta v RTF
        public bool ShowRTF { get; set; }
        //KLIC IZ (NARUČNIK)
        public string KlicIz { get; set; }
        //Tiskaj po filtru pdf
        public bool ExportPDF {  get; set; }
        //Mapa za shranjevanje pdf
        public string MapaPDFShrani { get; set; }
        //Izpisi vse pri tiskanju ponudbe
        public bool IzpisiVse { get; set; }
        //Izpisi vrednost dokumenta na toolbard-u
        public bool PrikaziVrednostDokumenta { get; set; }
        //Izpisi kumulativno vrednost
        public bool IzpisiKumVred {  get; set; }
        //Izpisi mesecno vrednost
        public bool IzpisiMesVred { get; set; }
        //Izpisi kolicina obracunana vecja od 0
        public bool IzpisiKolObrVecjeOd0 { get; set; }
        //Izpusti nicne nivoje pri tiskanju
        public bool IzpustiNicneNivoje { get; set; } 
        //Izpisi ceno s popustom
        public bool IzpisiCenoSPopustom { get; set; }
        //Izpisi vrednost predhodnih situacij
        public bool IzpisiVredPredhSituacij { get; set; }
        //Izpisi/Prikaži opombo v ponudbi
        public bool IzpisiPrikaziOpombo { get; set; }
        //Prikazi vrednost predizmer
        public bool PrikaziVrednostPredizmer { get; set; }
        //Predizmere tekst v kolonah
        public string PredizmereLabela { get; set; }
        //Izpisi obdobje v loceni list
        public bool IzpisiObdobjeVLocenList { get; set; }
        


        /// <summary>
        /// Source lists for the language, row-count and depth pickers. They stay null unless the
        /// caller fills them before showing the dialog.
        /// </summary>
        public virtual ObservableCollection<PRT_S_Jez_TXT> lJeziki { get; set; }
        /// <summary>
        /// Row count and depth share the SteviloVrstic item type, so one list can be reused for
        /// both pickers.
        /// </summary>
        public virtual ObservableCollection<SteviloVrstic>lStVrstic { get; set; }
        public virtual ObservableCollection<SteviloVrstic>lGlobina { get; set; }
        
    }
}
