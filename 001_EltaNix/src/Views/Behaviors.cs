/*
 * Two WPF behaviors, one for each DevExpress PDF viewer sub-control, wait for the control's first
 * Loaded event, then remove the first item of the control's DevExpress context menu. Both the
 * Loaded handler and OnDetaching unsubscribe, so a behavior detached before loading never touches
 * the menu.
 */
using DevExpress.Mvvm.UI.Interactivity;
using System.Windows;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.PdfViewer;

namespace EltaNix.Views
{
    public class ThumbnailsViewerPresenterControlBehavior : Behavior<ThumbnailsViewerPresenterControl>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.Loaded += Control_Loaded;
        }

        protected override void OnDetaching()
        {
            this.AssociatedObject.Loaded -= Control_Loaded;
            base.OnDetaching();
        }

        void Control_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing before the removal makes it happen once, so a later reload of the
            // control does not strip a second item.
            this.AssociatedObject.Loaded -= Control_Loaded;
            IPopupControl menu = BarManager.GetDXContextMenu(this.AssociatedObject);
            ((PopupMenu)menu).Items.RemoveAt(0);
        }
    }

    public class PdfOutlinesViewerControlBehavior : Behavior<PdfOutlinesViewerControl>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.Loaded += Control_Loaded;
        }

        protected override void OnDetaching()
        {
            this.AssociatedObject.Loaded -= Control_Loaded;
            base.OnDetaching();
        }

        void Control_Loaded(object sender, RoutedEventArgs e)
        {
            // Same one-time removal as the thumbnails behavior above.
            this.AssociatedObject.Loaded -= Control_Loaded;
            IPopupControl menu = BarManager.GetDXContextMenu(this.AssociatedObject);
            ((PopupMenu)menu).Items.RemoveAt(0);
        }
    }
}
