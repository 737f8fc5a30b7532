/*
 * Code-behind for a document-entry user control. Whenever the logo image editor changes, it
 * converts the image into two strings through DataAccess.PretvoriBitMapImageVString, at 320x320
 * and 80x80. It stores these as Logo and LogoMin on the DokumentVnos_WindowViewModel. It clears
 * both when the editor has no image.
 */
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Editors;
using NLog;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace EltaNix.DialogViews
{
    /// <summary>
    /// Interaction logic for DokumentVnos_Window.xaml
    /// </summary>
    public partial class DokumentVnos_Window : UserControl
    {
        public DokumentVnos_Window()
        {
            InitializeComponent();
        }

        private void imgLogotype_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (imgLogotype.HasImage)
            {
                // The editor's value is read as raw image bytes only after HasImage confirmed
                // there is one.
                byte[] tmpBytes = imgLogotype.EditValue as byte[];
                MemoryStream tmpMS = new MemoryStream();
                tmpMS.Write(tmpBytes, 0, tmpBytes.Length);
                // The stream is rewound after writing, so Image.FromStream reads from the first
                // byte.
                tmpMS.Position = 0;
                System.Drawing.Image tmpImg = System.Drawing.Image.FromStream(tmpMS);

                ((DokumentVnos_WindowViewModel)DataContext).Logo = DataAccess.PretvoriBitMapImageVString(tmpImg, 320, 320);
                ((DokumentVnos_WindowViewModel)DataContext).LogoMin = DataAccess.PretvoriBitMapImageVString(tmpImg, 80, 80);
            }
            else
            {
                ((DokumentVnos_WindowViewModel)DataContext).Logo = null;
                ((DokumentVnos_WindowViewModel)DataContext).LogoMin = null;
            }
        }
    }
}
