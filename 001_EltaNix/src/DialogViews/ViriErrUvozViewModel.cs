/*
 * Holds the grid's rows and the save-file dialog service that the view's export handler uses.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using System.Collections.ObjectModel;
using static EltaNix.Common.WebApiConnectViri;

namespace EltaNix.DialogViews
{
    [POCOViewModel]
    public class ViriErrUvozViewModel
    {
        public virtual ObservableCollection<PRTWPF_PoslPar_Cenik> lPoslParErr { get; set; }
        /// <summary>
        /// The getter here returns null; DevExpress POCO generation overrides virtual service
        /// properties to supply the real service.
        /// </summary>
        public virtual ISaveFileDialogService SaveFileDialogService { get { return null; } }

    }
}
