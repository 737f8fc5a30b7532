/*
 * Static helpers seed, read and update PRTWPF_Def_Values rows in a SQLite database. Each helper
 * opens its own connection through mFunctions.SQLConnection and closes it in finally.
 * VpisiDefaultVrednostiVBazo inserts rows for value types 1 to 8 (group 1) and 16 (group 2) when
 * they are missing. PreberiSeznamDefVrednosti loads every row and adds resource names and WPF
 * visibility flags for display. DefVrednostUpdate writes one edited ValueStr back by _id.
 * Exceptions are logged with NLog and shown in a message box instead of being thrown.
 */
using NLog;
using SQLite;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace EltaNix
{
    public class VpisDefaultVrednosti
    {
        private static readonly NLog.Logger nlog = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Metoda vnese manjkajoče privzete vrednosti, ki so obvezne pri vnosu dokumenta.
        /// kasneje jih uporabnik vnese že preko nastavitev, ki so na voljo v PRTWPF_Document_Info
        /// </summary>
        public static void VpisiDefaultVrednostiVBazo(){

            // Opening sits outside the try, so an exception from opening the connection leaves
            // this method without being logged, and there is no connection for finally to close.
            SQLiteConnection db = mFunctions.SQLConnection();

            try
            {
                // All rows are read once. The existence checks below run against this in-memory
                // list, not against the table.
                List<PRTWPF_Def_Values> defValues = db.Table<PRTWPF_Def_Values>().ToList();

                // nrLoop grows by 10 on every pass, even when nothing is inserted, so ValueOrder
                // is 10 times the type. Type 3 gets 30 even if types 1 and 2 already existed.
                int nrLoop = 0;
                int Max = 8;

                //for group names and combo box
                for (int i = 1; i <= Max; i++)
                {
                    nrLoop = nrLoop + 10;
                    
                    // A type counts as present if any row has it, whatever its group. Only missing
                    // types are inserted, so calling this again adds nothing.
                    if (defValues.Where(s => s.ValueType == i).FirstOrDefault() == null)
                    {
                        PRTWPF_Def_Values data = new PRTWPF_Def_Values()
                        {
                            GroupOrder = 1,
                            GroupId = 1,
                            ValueOrder = nrLoop,
                            ValueType = i,
                            ValueStr = string.Empty
                        };

                        // Each inserted row starts with an empty ValueStr, which the user fills in
                        // later.
                        db.Insert(data);
                    }
                }

                // The counter is reset. Max equals the start value, so this loop runs once, for
                // type 16, which gets ValueOrder 10 in group 2.
                nrLoop = 0;
                Max = 16;

                for (int i = 16; i <= Max; i++)
                {
                    nrLoop = nrLoop + 10;
                    
                    if (defValues.Where(s => s.ValueType == i).FirstOrDefault() == null)
                    {
                        PRTWPF_Def_Values data = new PRTWPF_Def_Values()
                        {
                            GroupOrder = 2,
                            GroupId = 2,
                            ValueOrder = nrLoop,
                            ValueType = i,
                            ValueStr = string.Empty
                        };

                        db.Insert(data);
                    }
                }


            }
            catch (Exception ex)
            {
                // No transaction is opened here, so rows inserted before a failure stay in the
                // table.
                nlog.Error(ex, "VpisiDefaultVrednostiVBazo");
                System.Windows.MessageBox.Show(ex.Message.ToString());
            }
            finally {
                // Runs on both success and failure, so the connection from
                // mFunctions.SQLConnection is closed either way.
                db.Close();
            }

        }

        /// <summary>
        /// Metoda prebere seznam privzetih vrednosti iz baze
        /// </summary>
        public static ObservableCollection<PRTWPF_Def_Values> PreberiSeznamDefVrednosti() {

            // The collection is created before the try, so the caller still gets a collection if
            // reading fails. It is empty when the table read throws, or it holds the items added
            // so far.
            ObservableCollection<PRTWPF_Def_Values> historyItems = new ObservableCollection<PRTWPF_Def_Values>();

            SQLiteConnection db = mFunctions.SQLConnection();

            try
            {
                List<PRTWPF_Def_Values> defValues = db.Table<PRTWPF_Def_Values>().ToList();

                foreach (PRTWPF_Def_Values item in defValues) {


                    string group = string.Empty;
                    string vtype = string.Empty;

                    // A GroupId other than 1 or 2 leaves the group name empty.
                    switch(item.GroupId){
                        case 1:
                            group = Properties.Resources.PrtDokPropertyGridGroupIzvajalec.ToString();
                            break;
                        case 2:
                            group = Properties.Resources.PrtDokPropertyGridGroupOstalo.ToString();
                            break;
                    }


                    // A type with no case here, such as 9 to 15, gets an empty ValueTypeName but
                    // is still listed.
                    switch (item.ValueType){
                        case 1:
                            vtype = Properties.Resources.PoslPar_Pon_Naziv.ToString();
                            break;
                        case 2:
                            vtype = Properties.Resources.PoslPar_Pon_Kraj.ToString();
                            break;
                        case 3:
                            vtype = Properties.Resources.PoslPar_Pon_IDDDV.ToString();
                            break;
                        case 4:
                            vtype = Properties.Resources.PoslPar_Pon_TRR.ToString();
                            break;
                        case 5:
                            vtype = Properties.Resources.Izdelal.ToString();
                            break;
                        case 6:
                            vtype = Properties.Resources.Kraj.ToString();
                            break;
                        case 7:
                            vtype = Properties.Resources.PodpIzv.ToString();
                            break;
                        case 8:
                            vtype = Properties.Resources.ZavezanecZaDDV.ToString();
                            break;
                        case 16:
                            vtype = Properties.Resources.VrsCena.ToString();
                            break;

                    }

                    // Type 8 is the only value shown with a checkbox. It is checked when ValueStr
                    // is non-empty and contains no '0' anywhere. For example, "1" is checked,
                    // while "10" and an empty value are not.
                    if (!string.IsNullOrEmpty(item.ValueStr) && item.ValueType == 8)
                    {
                        item.CheckEditIsChecked = (item.ValueStr.Contains("0")) ? false : true;
                    }
                    else {
                        item.CheckEditIsChecked = false;
                    }
                    

                    // Exactly one editor is visible and enabled for each item: the check editor
                    // for type 8 and the text editor for every other type.
                    item.CheckEditVisible = (item.ValueType == 8) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                    item.TextEditVisible = (item.ValueType != 8) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

                    item.TextEditEnabled = (item.ValueType != 8) ? true : false;
                    item.CheckEditEnabled = (item.ValueType == 8) ? true : false;

                    item.GroupName = group;
                    item.ValueTypeName = vtype;


                    historyItems.Add(item);
                }

            }
            catch (Exception ex)
            {
                nlog.Error(ex, "PreberiSeznamDefVrednosti");
                System.Windows.MessageBox.Show(ex.Message.ToString());
            }
            finally {
                db.Close();
            }

            return historyItems;
        }

        /// <summary>
        /// Metoda uporabnikove settinge posodobi v bazi
        /// </summary>
        public static bool DefVrednostUpdate(PRTWPF_Def_Values w) {

            bool success = true;

            SQLiteConnection db = mFunctions.SQLConnection();

            try
            {
                // The stored row is reloaded by _id and only ValueStr is copied from w, so no
                // other field of w is written.
                PRTWPF_Def_Values newItem = db.Table<PRTWPF_Def_Values>().Where(s => s._id == w._id).FirstOrDefault();
                // When no row has that _id, nothing is written.
                if (newItem != null)
                {                 
                    newItem.ValueStr = w.ValueStr;                    
                    db.Update(newItem);                   
                }


            }
            catch (Exception ex)
            {
                nlog.Error(ex, "DefVrednostUpdate");
                System.Windows.MessageBox.Show(ex.Message);
            }
            finally {
                db.Close();
            }

            return success;
        }


    }
}
