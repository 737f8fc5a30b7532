/*
 * Extends the PDF viewer so a bindable flag shows or hides a splash screen through its splash
 * screen service, holding any value set before the control is loaded until the Loaded event fires.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.PdfViewer;
using System.Windows;

namespace EltaNix.Views
{
    public class CustomPdfViewerControl : PdfViewerControl
    {
        private bool pendingSplashScreenShown;

        public bool IsSplashScreenShown
        {
            get => SplashScreenService.IsSplashScreenActive;
            set
            {
                if (!IsLoaded)
                {
                    pendingSplashScreenShown = value;
                    // Removing the handler before adding it keeps one subscription when the flag
                    // is set several times before loading.
                    Loaded -= OnLoaded;
                    Loaded += OnLoaded;
                    return;
                }
                ShowHideSplashScreen(value);
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Loaded -= OnLoaded;
            // The last value set before loading is applied once loaded.
            ShowHideSplashScreen(pendingSplashScreenShown);
        }

        private void ShowHideSplashScreen(bool isShow = true)
        {
            if (isShow)
                SplashScreenService.Do(x => x.ShowSplashScreen());
            else
                SplashScreenService.Do(x => x.HideSplashScreen());
        }
    }
}
