/*
 * Shows the view model's package list in a grid, with the gross-price column displayed as a
 * culture-formatted amount followed by the row's currency source id, and opens a clicked cell link
 * by passing its address to Process.Start. The Save and Exit buttons set PritisnilOK to true or
 * false and then close the window, so PritisnilOK records which button closed it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Mvvm.POCO;
using DevExpress.Mvvm.DataAnnotations;
using static EltaNix.Common.WebApiConnect;
using DevExpress.Xpf.Editors;
using System.Windows.Navigation;
using System.Diagnostics;

namespace EltaNix.DialogViews
{
    public partial class PRTWPF_NarociloEditView : DevExpress.Xpf.Core.ThemedWindow
    {
        private static readonly NLog.Logger nlog = NLog.LogManager.GetCurrentClassLogger();
        public PRTWPF_NarociloEditView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Set in a field initializer, before the constructor body runs, so Application.Current
        /// must be an App with wpf.Culture available when the window is created; the price column
        /// is formatted with this culture.
        /// </summary>
        System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo((System.Windows.Application.Current as App).wpf.Culture.ToString());
        private void ThemedWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The grid is bound only here, so DataContext must already hold a
            // PRTWPF_NarociloEditViewModel when the window loads; lPaketi is a plain List, so
            // items added later stay hidden until the grid is rebound or refreshed.
            gcPostavke.ItemsSource = (this.DataContext as PRTWPF_NarociloEditViewModel).lPaketi;
            gcPostavke.RefreshData();
            
        }

        /// <summary>
        /// The flag is set before Close so that it is already in place once the window has closed.
        /// </summary>
        private void btnShrani_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            (this.DataContext as PRTWPF_NarociloEditViewModel).PritisnilOK = true;
            this.Close();
        }

        private void btnIzhod_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            (this.DataContext as PRTWPF_NarociloEditViewModel).PritisnilOK = false;
            this.Close();
        }

        private void ImageEditSettings_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                ImageEdit image = sender as ImageEdit;
                string test = e.Source.ToString();
            }
            catch (Exception ex)
            {
            }
        }

        private void PART_Editor_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        private void cPaket_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // The clicked link's own address (its cell's web_stran), not the focused row's.
            string web_stran = e.Uri != null ? e.Uri.OriginalString : null;
            if (!string.IsNullOrEmpty(web_stran))
            {
                // A missing or empty address does nothing; otherwise the address is trimmed before
                // it is started.
                Process.Start(web_stran.Trim());
            }
        }

        private void gcPostavke_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Only the CenaBru column is reformatted; every other column keeps the grid's default
            // text.
            if (e.Column.FieldName == "CenaBru")
            {
                // A list source index of int.MinValue is skipped, so e.Row is cast to PRTWPF_Paket
                // only for other indices.
                if (e.ListSourceIndex != int.MinValue)
                {
                    PRTWPF_Paket data = (PRTWPF_Paket)e.Row;
                    // "{0:n}" adds group separators and two decimals, so 1234.5 becomes "1,234.50"
                    // under an en-US culture, followed by a space and IDS_Val_SourceID.
                    e.DisplayText = string.Format("{0} {1}", string.Format(ci, "{0:n}", data.CenaBru),data.IDS_Val_SourceID);
                }
            }
        }
    }

    [POCOViewModel]
    public class PRTWPF_NarociloEditViewModel : BaseViewModel
    {
        public bool PritisnilOK { get; set; }
        public List<PRTWPF_Paket> lPaketi = new List<PRTWPF_Paket>();
    }
}
