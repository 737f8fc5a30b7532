/*
 * A DevExpress table view that raises a cancellable FocusedRowChanging event before the focused
 * row changes. Handlers can cancel the change, and the focused row then stays where it is.
 */
using System.Windows;
using System.Windows.Media.Animation;
using DevExpress.Xpf.Grid;

namespace EltaNix
{
    public class MyTableView : DevExpress.Xpf.Grid.TableView
    {
        static MyTableView()
        {
            // Every new handle passes through the coerce callback; the default value becomes
            // int.MinValue.
            FocusedRowHandleProperty.OverrideMetadata(typeof(MyTableView),
                new FrameworkPropertyMetadata(int.MinValue, null, (d, e) => ((MyTableView)d).CoerceFocusedRowHandle((int)e)));
        }
        public event CanceledEventHandler FocusedRowChanging;

        object CoerceFocusedRowHandle(int value) {
            // When the handle is unchanged, no event is raised. When a handler cancels, the
            // current handle is returned, so the property keeps its old value.
            if(FocusedRowHandle == value) return value;
            if(FocusedRowChanging != null) {
                CanceledEventArgs args = new CanceledEventArgs(FocusedRowHandle, value);
                FocusedRowChanging(this, args);
                if(args.Cancel) return FocusedRowHandle;
            }
            return value;
        }
    }
}
