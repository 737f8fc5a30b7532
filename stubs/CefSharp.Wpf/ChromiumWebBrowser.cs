// Plain stand-in for CefSharp.Wpf.ChromiumWebBrowser: no Chromium engine is rebuilt here. It keeps
// the address that HelpView sets and renders nothing.
using System;
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : Control, IDisposable
    {
        /// <summary>The page to show; kept, not loaded.</summary>
        public string Address { get; set; }

        public void Dispose() { }
    }
}
