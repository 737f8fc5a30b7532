/*
 * View model for the web API list and its read-only flag, with each change passing through
 * DataAccess. The constructor loads the list and starts read-only. DodajWebAPI and
 * PreveriNovWebApi reload the list through OsveziWeb after their DataAccess call. BrisiWebApi and
 * gcPRTWPF_Web_Edit only write, so the caller keeps the collection in step. Failures are logged
 * and shown through MessageBoxService instead of being thrown.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Core;
using NLog;
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using EltaNix.Properties;

namespace EltaNix.DialogViews
{
  [POCOViewModel]
  public class PRTWPF_WebViewModel: BaseViewModel
  {
    private ObservableCollection<PRTWPF_Web> _ocPRTWPF_Web;
    private static readonly Logger nlog = LogManager.GetCurrentClassLogger();


    /// <summary>
    /// Resolved through GetService on every access rather than cached.
    /// </summary>
    protected ISplashScreenService SplashScreenService { get { return this.GetService<ISplashScreenService>(); } }
    /// <summary>
    /// When the view model is created through ViewModelSource, the generated subclass overrides
    /// this virtual getter to supply the registered service. Otherwise it yields null.
    /// </summary>
    public virtual IMessageBoxService MessageBoxService { get { return null; } }

    private bool _isReadonly;
    public virtual bool isReadonly
    {
      get { return _isReadonly; }
      set
      {
        _isReadonly = value;
        this.RaisePropertyChanged(x => x.isReadonly);
      }
    }

    public virtual ObservableCollection<PRTWPF_Web> ocPRTWPF_Web
    {
      get { return _ocPRTWPF_Web; }
      set
      {
        _ocPRTWPF_Web = value;
        RaisePropertyChanged("ocPRTWPF_Web");
      }
    }

    public PRTWPF_WebViewModel()
    {
      this._isReadonly = true;
      // Loads the list into the backing field, so no notification is raised before any view is
      // bound.
      this.OsveziWeb();
    }


    /// <summary>
    /// Assigns the field and not the property, so no PropertyChanged is raised. Views bound to
    /// ocPRTWPF_Web must rebind to see the new collection.
    /// </summary>
    public void OsveziWeb()
    {
      this._ocPRTWPF_Web = null;
      this._ocPRTWPF_Web = DataAccess.PreberiWeb(false,false);
    }

    public virtual void DodajWebAPI()
    {
      try
      {
        DataAccess.WebApi_DodajNovWebApi();
        OsveziWeb();
      }
      catch (Exception ex)
      {
        nlog.Error(ex, ex.Message);
        this.MessageBoxService.ShowMessage(ex.Message);
      }
    }

  
    public virtual void BrisiWebApi(int _id)
    {
      try
      {
        DataAccess.WebApi_BrisiWebApi(_id);
      }
      catch (Exception ex)
      {
        nlog.Error(ex, ex.Message);
        this.MessageBoxService.ShowMessage(ex.Message);
      }
    }

    public virtual void gcPRTWPF_Web_Edit(object row)
    {
      try
      {
        PRTWPF_Web rec = (PRTWPF_Web)row;
        bool r = DataAccess.WebApi_UrediWebApi(rec);
      }
      catch (Exception ex)
      {
        nlog.Error(ex, ex.Message);
        this.MessageBoxService.ShowMessage(ex.Message);
      }
    }

    public virtual void PreveriNovWebApi()
    {
      try
      {
        // The splash screen stays up, showing the status text, for the whole download and reload.
        this.SplashScreenService.ShowSplashScreen();
        this.SplashScreenService.SetSplashScreenState(Properties.Resources.WebApiMessagePreverjamNovWebApi.ToString());
        DataAccess.WebApi_PrenesiNoveWebApi();
        OsveziWeb();
        this.SplashScreenService.HideSplashScreen();
      }
      catch (Exception ex)
      {
        // The failure may happen before the splash screen appears, so it is hidden only if it is
        // active.
        if (this.SplashScreenService.IsSplashScreenActive)
        {
          this.SplashScreenService.HideSplashScreen();
        }
        nlog.Error(ex, ex.Message);
        this.MessageBoxService.ShowMessage(ex.Message);

      }
    }

 
  }
}
