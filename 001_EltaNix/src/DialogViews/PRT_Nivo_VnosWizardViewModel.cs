/*
 * Holds the state of a wizard dialog: the collections, result and entry values the view binds to,
 * plus the captions of the wizard's Next, Back, Finish and Cancel buttons. The constructor fills
 * those captions from the application resources and sets the grid's default row span. Every other
 * value has to be set by the code that opens the dialog.
 */
using DevExpress.Mvvm.POCO;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Grid;
using GemBox.Spreadsheet;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using EltaNix.Common;
using NLog.Targets;
using EltaNix.Properties;
using System.ComponentModel.DataAnnotations;

using System.Windows;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using static EltaNix.Common.WebApiConnect;

namespace EltaNix.DialogViews
{
    /// <summary>
    /// DevExpress builds a derived type from this class in which only the virtual properties raise
    /// change notifications, so changing a plain property such as Shrani or a caption after binding
    /// does not refresh the view.
    /// </summary>
    [POCOViewModel]
    public class PRT_Nivo_VnosWizardViewModel
    {
        public virtual ObservableCollection<PRT_S_VrsDel> lVrstaDel { get; set; }
        public virtual ObservableCollection<PRT_WSPGru> lWspGru { get; set; }
        public virtual WspResult Result { get; set; }

        public Boolean Shrani { get; set; }

        public int? _idNivo { get; set; }

        public List<PRT_NivoWSPVred> lPRT_NivoWspVred { get; set; }

        public int? _WebApiId { get; set; }
        public string _WebApiHttpAddres { get; set; }


        public string IDS_Val_SourceID { get; set; }

        #region IVnosFormShared
        public string Opom { get; set; }
        public decimal? Kol { get; set; }
        public decimal? CenaPpd { get; set; }

        #endregion

        /// <summary>
        /// Looked up again on every read instead of being stored.
        /// </summary>
        public ISplashScreenService SplashScreenService { get { return this.GetService<ISplashScreenService>(); } }


        #region Strings
        public string gumbNext { get; set; }
        public string gumbBack { get; set; }
        public string gumbFinish { get; set; }
        public string gumbCancel { get; set; }
        #endregion

        public virtual int GridRowspan { get; set; }


        public PRT_Nivo_VnosWizardViewModel()
        {
            gumbNext = Resources.PopisiWizzardGumbNext;
            gumbBack = Resources.PopisiWizzardGumbBack;
            gumbFinish = Resources.PopisiWizzardGumbFinish;
            gumbCancel = Resources.PopisiWizzardGumbCancel;

            // Default row span for the grid; because the property is virtual, a later change
            // reaches the bound view.
            GridRowspan = 2;
        }
    }
}
