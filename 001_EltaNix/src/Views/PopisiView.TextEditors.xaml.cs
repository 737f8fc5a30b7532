/*
 * Code-behind handlers that tie the view's inline text editors to the focused rows of grdTreeView,
 * grdNivoDet1 and grdNivoDet2. Editors are told apart by Name: in the load, change and key
 * handlers, names containing "Tree" answer to the nGridOdkleni switch and the rest to
 * nGridNivoOdkleni. PreberiTxtLastnosti maps a name to the grid's current cell text, a per-row
 * edit flag and the value held in the view model selection. On load an editor takes its value and
 * colour while LoadingPodatkov is raised, so the change handler ignores that value; key handlers
 * block typing when the flag is off or the switch is on; the change handler then either reverts a
 * value or writes it into the focused grid cell. Focus, selection and column changes re-run
 * BeginInit/EndInit on the NivoTip and NivoDetTip elements, raising ToggleSwitchAkcija or
 * MenjavaKolon for some of them, while separate handlers bound the percentage fields and resize a
 * rich edit control to its content.
 */
using DevExpress.RichEdit.Export;
using DevExpress.Utils;
using DevExpress.Utils.CommonDialogs;
using DevExpress.Utils.CommonDialogs.Internal;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using DevExpress.Xpf.PropertyGrid;
using NLog;
using System.Windows.Controls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using DevExpress.XtraReports.UI;
using static EltaNix.DataAccess;
using EltaNix.Properties;
using System.Windows.Threading;


namespace EltaNix.Views
{
    /// <summary>
    /// Interaction logic for PopisiView.xaml
    /// </summary>
    public partial class PopisiView : UserControl
    {
        /// <summary>
        /// Brings view model state in line with the row now focused in grdNivoDet2: whether the
        /// wizard commands are enabled, the linked-item fields, and whether lpPovPostavke is shown.
        /// With no focused row the commands are simply enabled; in every case it ends by
        /// re-initializing NivoDetTip2.
        /// </summary>
        private void RefreshKomandPoSpremembiGrdNivoDet2()
        {
            Prt_Nivo fRow = grdNivoDet2.GetFocusedRow() as Prt_Nivo;
            if (fRow != null)
            {
                // A row carrying a SifraWebApi code keeps the wizard commands enabled only while
                // nGridNivoOdkleni is checked; a row without one enables them regardless. For
                // example, SifraWebApi set and the switch unchecked gives isWizardEnabled = false.
                if (!string.IsNullOrEmpty(fRow.SifraWebApi))
                {
                    if (nGridNivoOdkleni.IsChecked.Value == false) // Poglej, če je drag&drop odprt,
                    {
                        (DataContext as PopisiViewModel).isWizardEnabled = false; // Prepovej dostop do komand, ker je podatek direktno pripojen na spletu. 
                    }
                    else
                    {
                        (DataContext as PopisiViewModel).isWizardEnabled = true; // Omogoči dostop do komand ker ni povezana s spletom. 
                    }
                }
                else
                {
                    (DataContext as PopisiViewModel).isWizardEnabled = true; // Omogoči dostop do komand ker ni povezana s spletom.
                }


                // Only rows with a post type set take part in linking. When linking is on
                // (isPovChecked), the row's code, description, unit, level id and quantity are
                // copied into the Pov* properties, the link type is fixed at 3, and the
                // linked-items grid is reloaded for the row's parent document and level.
                if (fRow.IDS_NivoPostTip != null)
                {
                    if ((DataContext as PopisiViewModel).isPovChecked)
                    {
                        (DataContext as PopisiViewModel).PovWBS = fRow.Sif;
                        (DataContext as PopisiViewModel).PovOpis = fRow.Opis;
                        (DataContext as PopisiViewModel).PovEM = fRow.IDS_MerEnot_SourceID;
                        (DataContext as PopisiViewModel).PovIDNivo = (int)fRow.IDNivo;
                        (DataContext as PopisiViewModel).PovIDS_NivoPovTip = 3;
                        (DataContext as PopisiViewModel).PovKol = fRow.Kol;

                        (DataContext as PopisiViewModel).PovezanePostavkeOsveziGrid((int)fRow._id_IDDok_parent, (int)fRow.IDNivo);
                    }
                    // The panel is shown whenever the row has a post type, even with linking off;
                    // it is collapsed only when linking is on and the row has no post type, so
                    // with linking off an open panel stays as it is.
                    if (lpPovPostavke.Visibility == Visibility.Hidden || lpPovPostavke.Visibility == Visibility.Collapsed)
                    {
                        lpPovPostavke.Visibility = Visibility.Visible; // pokaži LayoutPanel Povezane postavke, kjer podatki izberemo od kje povezujemo postavko.
                    }
                }
                else if ((DataContext as PopisiViewModel).isPovChecked && lpPovPostavke.Visibility == Visibility.Visible)
                {
                    lpPovPostavke.Visibility = Visibility.Collapsed; // skrij LayoutPanel Povezane postavke.
                }
            }
            else
            {
                (DataContext as PopisiViewModel).isWizardEnabled = true; // Omogoči dostop do komand ker ni povezana s spletom. 
            }

            // ToggleSwitchAkcija is raised only across the re-initialization, so code reached from
            // it can tell this programmatic refresh apart from user input; it is lowered right
            // after EndInit.
            ToggleSwitchAkcija = true;
            NivoDetTip2.BeginInit();
            NivoDetTip2.EndInit();
            ToggleSwitchAkcija = false;
        }

        /// <summary>
        /// Focus moving in grdNivoDet1 enables the wizard commands without the web-code check used
        /// for grdNivoDet2, then re-initializes NivoDetTip1.
        /// </summary>
        private void grdNivoDet1_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            (DataContext as PopisiViewModel).isWizardEnabled = true;
            NivoDetTip1.BeginInit();
            NivoDetTip1.EndInit();
        }

        // Nivo 2
        private void TextEdit_Loaded_Nivo2(object sender, RoutedEventArgs e)
        {
            // LoadingPodatkov stays raised while the editor is filled, so
            // TextEdit_EditValueChanged_Nivo2 returns early for the value set here instead of
            // treating it as a user edit or reverting it.
            LoadingPodatkov = true;
            var tEdit = sender as TextEdit;
            bool EditVrednost = false;

            tEdit.ShowBorder = false;
            tEdit.AllowNullInput = true;

            // The editor's value comes from the view model selection via PreberiTxtLastnosti, and
            // editKolona decides below whether the editor is tinted as editable. A name with no
            // case there yields the new, unfilled txtEditLastnosti.
            txtEditLastnosti txtEdit = PreberiTxtLastnosti(tEdit.Name);

            EditVrednost = txtEdit.editKolona;
            tEdit.EditValue = txtEdit.EditValue;

            // txtEditCenaPonBrezPopLas is the one editor here that refuses an empty value.
            if (tEdit.Name == "txtEditCenaPonBrezPopLas")
            {
                tEdit.AllowNullInput = false;
            }

            // Tree editors for Opom and Pon_Opmb_Pon follow PrikaziBarvoKoloneTree, and every
            // other editor follows PrikaziBarvoKoloneDet; either way only an editable column is
            // tinted.
            if (tEdit.Name.Contains("txtEditOpomTree") || tEdit.Name.Contains("txtEditPon_Opmb_PonTree"))
            {
                if (EditVrednost == true && (DataContext as PopisiViewModel).PrikaziBarvoKoloneTree)
                {
                    //Multiple Color
                    System.Drawing.Color systemBarva = System.Drawing.Color.FromName((DataContext as PopisiViewModel).pEditBarva);
                    // pEditBarva is a colour name turned into a WPF brush channel by channel:
                    // "Red" gives A=255, R=255, G=0, B=0. System.Drawing.Color.FromName returns
                    // all-zero ARGB for an unknown name, which makes a fully transparent
                    // background.
                    tEdit.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(systemBarva.A, systemBarva.R, systemBarva.G, systemBarva.B));
                }
            }
            else if ( EditVrednost == true && (DataContext as PopisiViewModel).PrikaziBarvoKoloneDet)
            {
                //Multiple Color
                System.Drawing.Color systemBarva = System.Drawing.Color.FromName((DataContext as PopisiViewModel).pEditBarva);
                tEdit.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(systemBarva.A, systemBarva.R, systemBarva.G, systemBarva.B));
            }

            LoadingPodatkov = false;
        }

        /// <summary>
        /// Decides what happens to a value the user typed: either the grid's old value is put back,
        /// or the new value is copied into the focused grid cell. Values set while LoadingPodatkov
        /// is raised are ignored.
        /// </summary>
        private void TextEdit_EditValueChanged_Nivo2(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                if (LoadingPodatkov) { return; }

                bool? xOdkleni = false;
                bool fOdkleni = false;

                var tEdit = sender as TextEdit;
                // Editors whose names contain "Tree" belong to grdTreeView and answer to
                // nGridOdkleni; the rest belong to the detail grids and answer to
                // nGridNivoOdkleni.
                if (tEdit.Name.Contains("Tree"))
                {
                    xOdkleni = nGridOdkleni.IsChecked;
                }
                else
                {
                    xOdkleni = nGridNivoOdkleni.IsChecked;
                }

                string tEditOldVal = null;

                txtEditLastnosti txtEdit = PreberiTxtLastnosti(tEdit.Name);

                tEditOldVal = txtEdit.OldValue;
                fOdkleni = txtEdit.editKolona;

                // The edit is undone, by writing back the cell text from PreberiTxtLastnosti, when
                // the relevant switch is checked or the row's edit flag is false. A switch whose
                // IsChecked is null does not count as checked here.
                if (xOdkleni == true)
                {
                    //nova vrednost, ki jo v text editor vnese EditValueChanged se vrne v staro vrednost
                    e.Handled = true;
                    tEdit.EditValue = tEditOldVal;
                }
                else if (fOdkleni == false)
                {
                    e.Handled = true;
                    tEdit.EditValue = tEditOldVal;
                }
                else
                {
                    // Before writing, the grid's focused row must still be the first item of the
                    // view model selection (SelectedPrtNivoDet for N1 and N2 editors,
                    // SelectedPrtNivo for Tree editors), compared by _id text. On a mismatch the
                    // event is marked handled and no cell is written, but the editor keeps the
                    // typed text.
                    if (tEdit.Name.Contains("N2"))
                    {
                        if (grdNivoDet2.GetFocusedRowCellValue("_id").ToString() != (DataContext as PopisiViewModel).SelectedPrtNivoDet[0]._id.ToString())
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                    if (tEdit.Name.Contains("N1"))
                    {
                        if (grdNivoDet1.GetFocusedRowCellValue("_id").ToString() != (DataContext as PopisiViewModel).SelectedPrtNivoDet[0]._id.ToString())
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                    if (tEdit.Name.Contains("Tree"))
                    {
                        if (grdTreeView.GetFocusedRowCellValue("_id").ToString() != (DataContext as PopisiViewModel).SelectedPrtNivo[0]._id.ToString())
                        {
                            e.Handled = true;
                            return;
                        }
                    }

                    //samo kontrola, če smo na tistem, na katerem smo
                    if (tEdit.Name == "txtOpomN2")
                        grdNivoDet2.SetFocusedRowCellValue(grdNivoDet2.Columns["Opom"], e.NewValue == null ? "" : e.NewValue.ToString());

                    // grdNivoDet2 editors store an empty string for a cleared value, so clearing
                    // txtKrOpisN2 sets KrOpis to "" rather than null.
                    if (tEdit.Name == "txtKrOpisN2")
                        grdNivoDet2.SetFocusedRowCellValue(grdNivoDet2.Columns["KrOpis"], e.NewValue == null ? "" : e.NewValue.ToString());

                    if (tEdit.Name == "txtOrgOpomN2")
                        grdNivoDet2.SetFocusedRowCellValue(grdNivoDet2.Columns["OrgOpom"], e.NewValue == null ? "" : e.NewValue.ToString());

                    if (tEdit.Name == "txtDopoOpisN2")
                        grdNivoDet2.SetFocusedRowCellValue(grdNivoDet2.Columns["DopoOpis"], e.NewValue == null ? "" : e.NewValue.ToString());

                    // Kol and CenaPpd are passed to the grid as the string form of the new value,
                    // the same as the text columns.
                    if (tEdit.Name == "txtKolN2")
                        grdNivoDet2.SetFocusedRowCellValue(grdNivoDet2.Columns["Kol"], e.NewValue == null ? "" : e.NewValue.ToString());

                    if (tEdit.Name == "txtCenaPpdN2")
                        grdNivoDet2.SetFocusedRowCellValue(grdNivoDet2.Columns["CenaPpd"], e.NewValue == null ? "" : e.NewValue.ToString());



                    // grdNivoDet1 and grdTreeView editors store null for a cleared value, unlike
                    // the grdNivoDet2 editors above.
                    if (tEdit.Name == "txtKrOpisN1")
                        grdNivoDet1.SetFocusedRowCellValue(grdNivoDet1.Columns["KrOpis"], e.NewValue == null ? null : e.NewValue.ToString());

                    if (tEdit.Name == "txtOrgOpomN1")
                        grdNivoDet1.SetFocusedRowCellValue(grdNivoDet1.Columns["OrgOpom"], e.NewValue == null ? null : e.NewValue.ToString());

                    if (tEdit.Name == "txtEditOpomN1")
                        grdNivoDet1.SetFocusedRowCellValue(grdNivoDet1.Columns["Opom"], e.NewValue == null ? null : e.NewValue.ToString());

                    if (tEdit.Name == "txtDopoOpisN1")
                        grdNivoDet1.SetFocusedRowCellValue(grdNivoDet1.Columns["DopoOpis"], e.NewValue == null ? null : e.NewValue.ToString());



                    if (tEdit.Name == "txtEditDdvProcLasTree")
                        grdTreeView.SetFocusedRowCellValue(grdTreeView.Columns["DdvProcLas"], e.NewValue == null ? null : e.NewValue.ToString());

                    if (tEdit.Name == "txtEditPopProcLasTree")
                        grdTreeView.SetFocusedRowCellValue(grdTreeView.Columns["PopProcLas"], e.NewValue == null ? null : e.NewValue.ToString());

                    if (tEdit.Name == "txtEditOpomTree")
                        grdTreeView.SetFocusedRowCellValue(grdTreeView.Columns["Opom"], e.NewValue == null ? null : e.NewValue.ToString());

                    if (tEdit.Name == "txtEditPon_Opmb_PonTree")
                        grdTreeView.SetFocusedRowCellValue(grdTreeView.Columns["Pon_Opmb_Pon"], e.NewValue == null ? null : e.NewValue.ToString());
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing focused row or an empty selection, is logged and
                // the edit is left as it stands.
                nlog.Error(ex, "PopisiView_TextEdit_EditValueChanged_Nivo2_Error");
            }
        }

        /// <summary>
        /// Blocks ordinary key input by marking the event handled; keys pass only when the row's
        /// edit flag for this editor is true and the matching switch is explicitly unchecked.
        /// Example: flag true with IsChecked false lets keys through, while flag true with
        /// IsChecked null or true blocks them.
        /// </summary>
        private void TextEdit_KeyDown_Nivo2(object sender, KeyEventArgs e)
        {
            try
            {
                bool AkcTexEdit = true;
                bool fEditKol = false;

                bool? xOdkleni = false;
                var tEdit = sender as TextEdit;
                if (tEdit.Name.Contains("Tree"))
                {
                    xOdkleni = nGridOdkleni.IsChecked;
                }
                else
                {
                    xOdkleni = nGridNivoOdkleni.IsChecked;
                }

                txtEditLastnosti txtEdit = PreberiTxtLastnosti(tEdit.Name);


                fEditKol = txtEdit.editKolona;

                if (fEditKol == false)
                {
                    AkcTexEdit = true; // Ne dopusti vnosa v txtEdit ker ni editable column...
                }
                else
                {
                    if (xOdkleni == false) // Če je omogočen vnos v aplikaciji!
                    {
                        AkcTexEdit = false; // dopusti vnos v txtEdit
                    }
                    else
                    {
                        AkcTexEdit = true; // Ne dopusti vnosa v txtEdit ker je odkleni omogočen...
                    }
                }

                e.Handled = AkcTexEdit;
            }
            catch (Exception ex)
            {
                // A failure leaves the key unhandled, so it still reaches the editor.
                nlog.Error(ex, "PopisiView_TextEdit_KeyDown_Nivo2_Error");
            }
        }

        /// <summary>
        /// Maps an editor name to three values: OldValue, the focused grid row's current cell as
        /// text (null when the cell is null); editKolona, a per-row edit flag; and EditValue, the
        /// same field read from the first item of the view model selection. An unknown name returns
        /// the object as newly constructed.
        /// </summary>
        private txtEditLastnosti PreberiTxtLastnosti(string tName)
        {
            txtEditLastnosti sPrenos = new txtEditLastnosti();

            try
            {
                switch (tName)
                {
                    case "txtEditOpomN2":
                        sPrenos.OldValue = grdNivoDet2.GetFocusedRowCellValue("Opom") == null ? null : grdNivoDet2.GetFocusedRowCellValue("Opom").ToString();
                        // Edit flags are read as cell values and parsed with Convert.ToBoolean on
                        // their text, so a cell holding true becomes "True" and then true. The
                        // text columns of grdNivoDet2 share the OpomEdit flag.
                        sPrenos.editKolona = Convert.ToBoolean((grdNivoDet2.GetFocusedRowCellValue("OpomEdit")).ToString());
                        sPrenos.EditValue = (DataContext as PopisiViewModel).SelectedPrtNivoDet[0].Opom;
                        break;
                    case "txtKrOpisN2":
                        sPrenos.OldValue = grdNivoDet2.GetFocusedRowCellValue("KrOpis") == null ? null : grdNivoDet2.GetFocusedRowCellValue("KrOpis").ToString();
                        sPrenos.editKolona = Convert.ToBoolean((grdNivoDet2.GetFocusedRowCellValue("OpomEdit")).ToString());
                        sPrenos.EditValue = (DataContext as PopisiViewModel).SelectedPrtNivoDet[0].KrOpis;
                        break;
                    case "txtOrgOpomN2":
                        sPrenos.OldValue = grdNivoDet2.GetFocusedRowCellValue("OrgOpom") == null ? null : grdNivoDet2.GetFocusedRowCellValue("OrgOpom").ToString();
                        sPrenos.editKolona = Convert.ToBoolean((grdNivoDet2.GetFocusedRowCellValue("OpomEdit")).ToString());
                        sPrenos.EditValue = (DataContext as PopisiViewModel).SelectedPrtNivoDet[0].OrgOpom;
                        break;
                    case "txtDopoOpisN2":
                        sPrenos.OldValue = grdNivoDet2.GetFocusedRowCellValue("DopoOpis") == null ? null : grdNivoDet2.GetFocusedRowCellValue("DopoOpis").ToString();
                        sPrenos.editKolona = Convert.ToBoolean((grdNivoDet2.GetFocusedRowCellValue("OpomEdit")).ToString());
                        sPrenos.EditValue = (DataContext as PopisiViewModel).SelectedPrtNivoDet[0].DopoOpis;
                        break;
                    case "txtKolN2":
                        sPrenos.OldValue = grdNivoDet2.GetFocusedRowCellValue("Kol") == null ? null : grdNivoDet2.GetFocusedRowCellValue("Kol").ToString();
                        // Kol, CenaPpd and the two combo editors take their flag from
                        // NivoTreeAdmPodEdit instead of OpomEdit.
                        sPrenos.editKolona = Convert.ToBoolean((grdNivoDet2.GetFocusedRowCellValue("NivoTreeAdmPodEdit")).ToString());
                        sPrenos.EditValue = (DataContext as PopisiViewModel).SelectedPrtNivoDet[0].Kol;
                        break;
                    case "txtCenaPpdN2":
                        sPrenos.OldValue = grdNivoDet2.GetFocusedRowCellValue("CenaPpd") == null ? null : grdNivoDet2.GetFocusedRowCellValue("CenaPpd").ToString();
                        sPrenos.editKolona = Convert.ToBoolean((grdNivoDet2.GetFocusedRowCellValue("NivoTreeAdmPodEdit")).ToString());
                        sPrenos.EditValue = (DataContext as PopisiViewModel).SelectedPrtNivoDet[0].CenaPpd;
                        break;
                    case "comboMerEnot":
                        // The combo cases read the selected row as a Prt_Nivo object rather than
                        // through cell values, so the flag is taken from the typed property
                        // without parsing.
                        sPrenos.OldValue = ((Prt_Nivo)grdNivoDet2.SelectedItem).IDS_MerEnot_SourceID == null ? null : ((Prt_Nivo)grdNivoDet2.SelectedItem).IDS_MerEnot_SourceID;
                        sPrenos.editKolona = ((Prt_Nivo)grdNivoDet2.SelectedItem).NivoTreeAdmPodEdit;
                        sPrenos.EditValue = (DataContext as PopisiViewModel).SelectedPrtNivoDet[0].IDS_MerEnot_SourceID;
                        break;
                    case "comboNivoPostTip":
                        sPrenos.OldValue = ((Prt_Nivo)grdNivoDet2.SelectedItem).IDS_NivoPostTip == null ? null : ((Prt_Nivo)grdNivoDet2.SelectedItem).IDS_NivoPostTip.ToString();
                        sPrenos.editKolona = ((Prt_Nivo)grdNivoDet2.SelectedItem).NivoTreeAdmPodEdit;
                        sPrenos.EditValue = (DataContext as PopisiViewModel).SelectedPrtNivoDet[0].IDS_NivoPostTip;
                        break;

                    // txtOpomN2 reads the same columns and selection field as txtEditOpomN2.
                    case "txtOpomN2":
                        sPrenos.OldValue = grdNivoDet2.GetFocusedRowCellValue("Opom") == null ? null : grdNivoDet2.GetFocusedRowCellValue("Opom").ToString();
                        sPrenos.editKolona = Convert.ToBoolean((grdNivoDet2.GetFocusedRowCellValue("OpomEdit")).ToString());
                        sPrenos.EditValue = (DataContext as PopisiViewModel).SelectedPrtNivoDet[0].Opom;
                        break;

                    case "txtEditOpomN1":
                        // grdNivoDet1 editors also take EditValue from SelectedPrtNivoDet, like
                        // the grdNivoDet2 ones, and share the OpomEdit flag.
                        sPrenos.OldValue = grdNivoDet1.GetFocusedRowCellValue("Opom") == null ? null : grdNivoDet1.GetFocusedRowCellValue("Opom").ToString();
                        sPrenos.editKolona = Convert.ToBoolean((grdNivoDet1.GetFocusedRowCellValue("OpomEdit")).ToString());
                        sPrenos.EditValue = (DataContext as PopisiViewModel).SelectedPrtNivoDet[0].Opom;
                        break;
                    case "txtKrOpisN1":
                        sPrenos.OldValue = grdNivoDet1.GetFocusedRowCellValue("KrOpis") == null ? null : grdNivoDet1.GetFocusedRowCellValue("KrOpis").ToString();
                        sPrenos.editKolona = Convert.ToBoolean((grdNivoDet1.GetFocusedRowCellValue("OpomEdit")).ToString());
                        sPrenos.EditValue = (DataContext as PopisiViewModel).SelectedPrtNivoDet[0].KrOpis;
                        break;
                    case "txtOrgOpomN1":
                        sPrenos.OldValue = grdNivoDet1.GetFocusedRowCellValue("OrgOpom") == null ? null : grdNivoDet1.GetFocusedRowCellValue("OrgOpom").ToString();
                        sPrenos.editKolona = Convert.ToBoolean((grdNivoDet1.GetFocusedRowCellValue("OpomEdit")).ToString());
                        sPrenos.EditValue = (DataContext as PopisiViewModel).SelectedPrtNivoDet[0].OrgOpom;
                        break;
                    case "txtDopoOpisN1":
                        sPrenos.OldValue = grdNivoDet1.GetFocusedRowCellValue("DopoOpis") == null ? null : grdNivoDet1.GetFocusedRowCellValue("DopoOpis").ToString();
                        sPrenos.editKolona = Convert.ToBoolean((grdNivoDet1.GetFocusedRowCellValue("OpomEdit")).ToString());
                        sPrenos.EditValue = (DataContext as PopisiViewModel).SelectedPrtNivoDet[0].DopoOpis;
                        break;

                    // Tree listview nastavitev
                    case "txtEditDdvProcLasTree":
                        // Tree cases read grdTreeView and SelectedPrtNivo; the two percentage
                        // fields have their own flag columns, DDVProcLasEdit and PopProcLasEdit.
                        sPrenos.OldValue = grdTreeView.GetFocusedRowCellValue("DDVProcLas") == null ? null : grdTreeView.GetFocusedRowCellValue("DDVProcLas").ToString();
                        sPrenos.editKolona = Convert.ToBoolean((grdTreeView.GetFocusedRowCellValue("DDVProcLasEdit")).ToString());
                        sPrenos.EditValue = (DataContext as PopisiViewModel).SelectedPrtNivo[0].DdvProcLas;
                        break;
                    case "txtEditPopProcLasTree":
                        sPrenos.OldValue = grdTreeView.GetFocusedRowCellValue("PopProcLas") == null ? null : grdTreeView.GetFocusedRowCellValue("PopProcLas").ToString();
                        sPrenos.editKolona = Convert.ToBoolean((grdTreeView.GetFocusedRowCellValue("PopProcLasEdit")).ToString());
                        sPrenos.EditValue = (DataContext as PopisiViewModel).SelectedPrtNivo[0].PopProcLas;
                        break;
                    case "txtEditOpomTree":
                        sPrenos.OldValue = grdTreeView.GetFocusedRowCellValue("Opom") == null ? null : grdTreeView.GetFocusedRowCellValue("Opom").ToString();
                        sPrenos.editKolona = Convert.ToBoolean((grdTreeView.GetFocusedRowCellValue("OpomEdit")).ToString());
                        sPrenos.EditValue = (DataContext as PopisiViewModel).SelectedPrtNivo[0].Opom;
                        break;
                    case "txtEditPon_Opmb_PonTree":
                        // The old value comes from Pon_Opmb_Pon; the edit flag is OpomEdit, as
                        // Prt_Nivo has no edit flag of its own for Pon_Opmb_Pon.
                        sPrenos.OldValue = grdTreeView.GetFocusedRowCellValue("Pon_Opmb_Pon") == null ? null : grdTreeView.GetFocusedRowCellValue("Pon_Opmb_Pon").ToString();
                        sPrenos.editKolona = Convert.ToBoolean((grdTreeView.GetFocusedRowCellValue("OpomEdit")).ToString());
                        sPrenos.EditValue = (DataContext as PopisiViewModel).SelectedPrtNivo[0].Pon_Opmb_Pon;
                        break;
                }
            }
            catch (Exception ex)
            {
                // On an exception, fields filled before it stay set and the rest keep their
                // initial values; the object is still returned.
                nlog.Error(ex, "PopisiView_PreberiTxtLastnosti_Error");
            }
            return sPrenos;

        }

        /// <summary>
        /// Bounds the percentage editors (names containing POPPROCLAS or DDVPROCLAS, in any case)
        /// to 0 through 100 inclusive; null or text that decimal.TryParse rejects passes without
        /// error. Example: 120 or -1 gives a warning with errPopProcLasVrednost for a PopProcLas
        /// editor and errDDVProcLas otherwise, while 0, 55.5 and 100 pass.
        /// </summary>
        private void txtEdit_Validate(object sender, ValidationEventArgs e)
        {
            int maxProcent = 100;
            TextEdit txtEdit = sender as TextEdit;
            if (txtEdit.Name.ToUpper().Contains("POPPROCLAS") || txtEdit.Name.ToUpper().Contains("DDVPROCLAS"))
            {
                decimal ds;
                // decimal.TryParse uses the current culture, so the decimal separator it accepts
                // follows that culture.
                bool success = e.Value != null && decimal.TryParse(e.Value.ToString(), out ds);

                if (e.Value != null)
                {
                    if (success == true)
                    {
                        decimal? tNum = Convert.ToDecimal(e.Value.ToString());
                        if (tNum > maxProcent || tNum < 0)
                        {
                            // The failure is reported as a warning type, yet IsValid is still set
                            // to false.
                            e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning;
                            if (txtEdit.Name.ToUpper().Contains("POPPROCLAS"))
                            {
                                e.ErrorContent = Properties.Resources.errPopProcLasVrednost.ToString();
                            }
                            else
                            {
                                e.ErrorContent = Properties.Resources.errDDVProcLas.ToString();
                            }
                            e.IsValid = false;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// While the matching switch is checked (IsChecked true), Delete, Enter and Backspace are
        /// stopped at the tunnelling preview stage. A text box can act on these keys before a
        /// bubbling KeyDown reaches TextEdit_KeyDown_Nivo2, so blocking them only there would not
        /// be enough.
        /// </summary>
        private void TextEdit_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var tEdit = sender as TextEdit;
            bool? xOdkleni = false;
            if (tEdit.Name.Contains("Tree"))
            {
                xOdkleni = nGridOdkleni.IsChecked;
            }
            else
            {
                xOdkleni = nGridNivoOdkleni.IsChecked;
            }

            if (xOdkleni == true)
            {
                if (e.Key == Key.Delete || e.Key == Key.Return || e.Key == Key.Back)
                {
                    e.Handled = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Any change of selection in grdTreeView re-initializes both NivoTip1 and NivoTip2, with
        /// no flag raised and no switch check.
        /// </summary>
        private void grdTreeView_SelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            NivoTip1.BeginInit();
            NivoTip1.EndInit();

            NivoTip2.BeginInit();
            NivoTip2.EndInit();
        }


        /// <summary>
        /// Runs only while nGridOdkleni is explicitly unchecked. Leaving a column whose field name
        /// contains PopProcLas, DdvProcLas or Pon_Opmb_Pon re-initializes NivoTip1, and leaving one
        /// containing PopProcLas, DdvProcLas or Opom re-initializes NivoTip2. The tests use the
        /// column just left (OldColumn) and substring matching, so leaving OrgOpom also counts as
        /// Opom.
        /// </summary>
        private void grdTreeView_CurrentColumnChanged(object sender, CurrentColumnChangedEventArgs e)
        {
            bool okTree = false;
            okTree = nGridOdkleni.IsChecked == false;

            if (okTree == true)
            {
                if (NivoDetTip1 != null)
                {
                    // TREE dropdown
                    bool okTreeTip = e.OldColumn.FieldName.Contains("PopProcLas") || e.OldColumn.FieldName.Contains("DdvProcLas") || e.OldColumn.FieldName.Contains("Pon_Opmb_Pon");
                    if (okTreeTip == true)
                    {
                        // MenjavaKolon is raised only for the length of the re-initialization, so
                        // code reached from it can tell that a column switch is in progress.
                        MenjavaKolon = true;
                        NivoTip1.BeginInit();
                        NivoTip1.EndInit();
                        MenjavaKolon = false;
                    }
                }


                if (NivoDetTip2 != null)
                {
                    // TREE dropdown2
                    bool okTreeTip2 = e.OldColumn.FieldName.Contains("PopProcLas") || e.OldColumn.FieldName.Contains("DdvProcLas") || e.OldColumn.FieldName.Contains("Opom");
                    if (okTreeTip2 == true)
                    {
                        MenjavaKolon = true;
                        NivoTip2.BeginInit();
                        NivoTip2.EndInit();
                        MenjavaKolon = false;
                    }
                }
            }
        }

        /// <summary>
        /// The same pattern for grdNivoDet1 under nGridNivoOdkleni: leaving a PopProcLas,
        /// DdvProcLas or Opom column (substring match, so OrgOpom and OpomEdit count too)
        /// re-initializes NivoDetTip1.
        /// </summary>
        private void grdNivoDet1_CurrentColumnChanged(object sender, CurrentColumnChangedEventArgs e)
        {
            bool okNivoDet1 = false;
            okNivoDet1 = nGridNivoOdkleni.IsChecked == false;

            if (okNivoDet1 == true)
            {
                if (NivoDetTip1 != null)
                {
                    bool okNivoDetTip1 = e.OldColumn.FieldName.Contains("PopProcLas") || e.OldColumn.FieldName.Contains("DdvProcLas") || e.OldColumn.FieldName.Contains("Opom");
                    if (okNivoDetTip1 == true)
                    {
                        MenjavaKolon = true;
                        NivoDetTip1.BeginInit();
                        NivoDetTip1.EndInit();
                        MenjavaKolon = false;
                    }
                }
            }
        }

        /// <summary>
        /// For grdNivoDet2 the watched columns are CenaPpd, IDS_MerEnot_SourceID, Kol and Opom,
        /// again matched as substrings of the column just left; a match re-initializes NivoDetTip2
        /// under MenjavaKolon.
        /// </summary>
        private void grdNivoDet2_CurrentColumnChanged(object sender, CurrentColumnChangedEventArgs e)
        {
            bool okNivoDet2 = false;
            okNivoDet2 = nGridNivoOdkleni.IsChecked == false;
            if (okNivoDet2 == true)
            {
                if (NivoDetTip2 != null)
                {
                    bool okNivoDetTip2 = e.OldColumn.FieldName.Contains("CenaPpd") || e.OldColumn.FieldName.Contains("IDS_MerEnot_SourceID") || e.OldColumn.FieldName.Contains("Kol")  || e.OldColumn.FieldName.Contains("Opom");
                    if (okNivoDetTip2 == true)
                    {
                        MenjavaKolon = true;
                        NivoDetTip2.BeginInit();
                        NivoDetTip2.EndInit();
                        MenjavaKolon = false;
                    }
                }
            }
        }

        /// <summary>
        /// Resizes the rich edit control to its content after each content change. The call is
        /// queued at Render priority with BeginInvoke, so RTFHeight runs after the current change
        /// has been processed rather than inside the event. The try covers only the cast and the
        /// queuing; RTFHeight itself runs later, outside it.
        /// </summary>
        private void reOrgOpis_ContentChanged(object sender, EventArgs e)
        {
            try
            {
                DevExpress.Xpf.RichEdit.RichEditControl rcEdbit = (DevExpress.Xpf.RichEdit.RichEditControl)sender;
                this.Dispatcher.BeginInvoke(new Action(() => { RichTextEditResizeClass.RTFHeight(rcEdbit); }), DispatcherPriority.Render);
            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PopisiView_reOrgOpis_ContentChanged_Error");
            }
        }

    }

}
