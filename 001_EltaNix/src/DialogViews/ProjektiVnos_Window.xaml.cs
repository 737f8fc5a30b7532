/*
 * Code-behind for the project entry form. Whenever one of its two image editors changes, the image
 * bytes are decoded with System.Drawing and stored on the ProjektiVnos_WindowViewModel as two
 * strings from DataAccess.PretvoriBitMapImageVString: one at 320 by 320 and one at 80 by 80. The
 * logotype editor feeds Logo and LogoMin, and the other editor feeds Sli and SliMin. Clearing an
 * editor sets both matching view model strings to null.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using EltaNix.Properties;


namespace EltaNix.DialogViews
{
    /// <summary>
    /// Interaction logic for ProjektiVnos_Window.xaml
    /// </summary>
    public partial class ProjektiVnos_Window : UserControl
    {
        #region Constructor
        public ProjektiVnos_Window()
        {
            InitializeComponent();
        }
        #endregion

        #region Metode
        private void imgLogotype_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // HasImage guards the decode. The code expects EditValue to hold the image as a byte
            // array.
            if (imgLogotype.HasImage)
            {
                var bitmap = (imgLogotype.EditValue as byte[]);
                MemoryStream ms = new MemoryStream();
                ms.Write(bitmap, 0, bitmap.Length);
                // Image.FromStream reads from the stream's current position, which is the end
                // after Write, so the stream is rewound before decoding.
                ms.Position = 0;
                // Both sizes come from the same decoded image, so the full and small strings
                // always match one picture.
                System.Drawing.Image img = System.Drawing.Image.FromStream(ms);
                ((ProjektiVnos_WindowViewModel)DataContext).Logo = DataAccess.PretvoriBitMapImageVString(img, 320, 320);
                ((ProjektiVnos_WindowViewModel)DataContext).LogoMin = DataAccess.PretvoriBitMapImageVString(img, 80, 80);
                
            }
            else
            {
                ((ProjektiVnos_WindowViewModel)DataContext).Logo = null;
                ((ProjektiVnos_WindowViewModel)DataContext).LogoMin = null;
            }
        }
        #endregion
        #region Metode
        /// <summary>
        /// Mirrors the logotype handler step for step, but writes to Sli and SliMin instead of Logo
        /// and LogoMin.
        /// </summary>
        private void imgSli_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (imgSli.HasImage)
            {
                var bitmap = (imgSli.EditValue as byte[]);
                MemoryStream ms = new MemoryStream();
                ms.Write(bitmap, 0, bitmap.Length);
                // The rewind is needed here for the same reason as in the logotype handler.
                ms.Position = 0;
                System.Drawing.Image img = System.Drawing.Image.FromStream(ms);
                ((ProjektiVnos_WindowViewModel)DataContext).Sli= DataAccess.PretvoriBitMapImageVString(img, 320, 320);
                ((ProjektiVnos_WindowViewModel)DataContext).SliMin = DataAccess.PretvoriBitMapImageVString(img, 80, 80);

            }
            else
            {
                ((ProjektiVnos_WindowViewModel)DataContext).Sli = null;
                ((ProjektiVnos_WindowViewModel)DataContext).SliMin = null;
            }
        }
        #endregion
    }
}
