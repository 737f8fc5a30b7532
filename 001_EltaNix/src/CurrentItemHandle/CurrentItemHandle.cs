/*
 * Holds XAML helpers for DevExpress grids and image bindings. One converter turns a grid's
 * CurrentItemChanged arguments into the new Prt_Pro row's _id. StreamToImageConverter converts
 * between byte arrays and frozen bitmaps. GridControlService lets a view model move the attached
 * grid to its last row.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Markup;
using System.Windows.Media.Imaging;

namespace CurrentItemHandle
{
    /// <summary>
    /// Konvertor za prenos compomenet v XAML kodi
    /// </summary>
    public class EventArgsConverterPRT_ProViewModel : DevExpress.Mvvm.UI.EventArgsConverterBase<DevExpress.Xpf.Grid.CurrentItemChangedEventArgs>
    {
        /// <summary>
        /// A null NewItem gives null; a non-null item that is not a Prt_Pro throws
        /// InvalidCastException.
        /// </summary>
        protected override object Convert(object sender, DevExpress.Xpf.Grid.CurrentItemChangedEventArgs args)
        {
            return (
                ((EltaNix.Prt_Pro)args.NewItem != null)
                ? (int?)((EltaNix.Prt_Pro)args.NewItem)._id
                : null);
        }
    }

    public class StreamToImageConverter : MarkupExtension, System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            // With CacheOption OnLoad the whole stream is decoded during EndInit, so disposing the
            // stream afterwards leaves the image intact. Freeze makes the image usable from other
            // threads.
            using (var memoryStream = new MemoryStream((byte[])value))
            {
                var image = new BitmapImage();
                image.BeginInit();
                image.StreamSource = memoryStream;
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.EndInit();
                image.Freeze();
                return image;
            }
        }

        /// <summary>
        /// The value is encoded as one PNG frame; a null value stays null, and a value that is not
        /// a BitmapSource throws on the cast.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            byte[] data = null;
            if (value != null)
            {
                using (var memoryStream = new MemoryStream())
                {
                    var encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create((BitmapSource)value));
                    encoder.Save(memoryStream);
                    data = memoryStream.ToArray();
                }
            }
            return data;
        }

        /// <summary>
        /// Returning itself lets the converter be written inline as a markup extension, without a
        /// resource entry.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
    public class GridControlService : DevExpress.Mvvm.UI.ServiceBase, IGridControlService
    {
        public DevExpress.Xpf.Grid.GridControl Grid
        {
            // Gives null until the service is attached to a GridControl.
            get { return AssociatedObject as DevExpress.Xpf.Grid.GridControl; }
        }
        public void MoveLast()
        {
            if (Grid != null) ((Grid.View as DevExpress.Xpf.Grid.TableView)).MoveLastRow();
        }
    }
}
