/*
 * State for the import dialog: the tree items, the situation import rows, the import error list
 * and option flags that PRT_DokImportView reads and sets. The flags are virtual auto-properties,
 * so when the class is created through ViewModelSource the generated subclass raises their change
 * notifications. The constructor sets defaults: not confirmed, list visible, and every situation
 * option off and hidden.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Core;
using NLog;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using EltaNix.DialogViews;
using EltaNix.Properties;

namespace EltaNix.DialogViews
{
  [POCOViewModel]
  public class PRT_DokImportViewModel : BaseViewModel
  {
    public virtual string WBS { get; set; }
    public virtual bool PritisnilOK { get; set; }
    public virtual bool InfoEnabled { get; set; }
    public virtual bool isVisiblePopis { get; set; }

    public virtual bool SituacijaKolonaFaza620 { get; set; }
    public virtual bool SituacijaKolonaFaza630 { get; set; }
    public virtual bool SituacijaUvozCen { get; set; }
    public virtual bool SituacijaCheckUvozCenVisible { get; set; }
    public virtual bool SituacijaVnosMesecnihKolicin { get; set; }
    public virtual bool isVisibleSituacijaVnosMesecnihKolicin { get; set; }

    /// <summary>
    /// Raises the notification by name. The backing field starts as an empty collection, so the
    /// getter returns null only after null is assigned.
    /// </summary>
    public virtual ObservableCollection<PRT_Dok_Situacije_Uvoz> PRT_Dok_Situacije_Uvoz1
    {
      get
      {
        return _PRT_Dok_Situacije_Uvoz;
      }
      set
      {
        _PRT_Dok_Situacije_Uvoz = value;
        this.RaisePropertiesChanged(new string[]
        {
                "PRT_Dok_Situacije_Uvoz1"
        });
      }
    }

    /// <summary>
    /// Both collections start empty rather than null.
    /// </summary>
    private ObservableCollection<Prt_Nivo> _PrtNivo = new ObservableCollection<Prt_Nivo>();
    private ObservableCollection<PRT_Dok_Situacije_Uvoz> _PRT_Dok_Situacije_Uvoz = new ObservableCollection<PRT_Dok_Situacije_Uvoz>();
    public virtual ObservableCollection<Prt_Nivo> PrtNivo
    {
      get { return _PrtNivo; }
      set
      {
        _PrtNivo = value;
        RaisePropertiesChanged("PrtNivo");
      }
    }

    /// <summary>
    /// Has no initializer, so it starts null. The view treats null and an empty list alike.
    /// </summary>
    private ObservableCollection<ImportXLS.UvozNapakeXLS> _UvozNapake;
    public virtual ObservableCollection<ImportXLS.UvozNapakeXLS> UvozNapake
    {
      get { return _UvozNapake; }
      set
      {
        _UvozNapake = value;
        RaisePropertyChanged("UvozNapake");
      }
    }


    public PRT_DokImportViewModel()
    {
      this.PritisnilOK = false;


      // No list can be assigned yet, so _UvozNapake is null here and InfoEnabled is set false. The
      // view recomputes it when the window loads.
      if (_UvozNapake == null)
      {
        this.InfoEnabled = false;
      }
      else
      {
        this.InfoEnabled = _UvozNapake.Count > 0 ? true : false;
      }

      this.isVisiblePopis = true;
      this.SituacijaKolonaFaza620 = false;
      this.SituacijaKolonaFaza630 = false;
      this.SituacijaUvozCen = false;
      this.SituacijaCheckUvozCenVisible = false;
      this.SituacijaVnosMesecnihKolicin = false;
      this.isVisibleSituacijaVnosMesecnihKolicin = false;
    }

  }
}
