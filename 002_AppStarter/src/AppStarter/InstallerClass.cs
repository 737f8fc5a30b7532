/*
 * Hooks into the .NET setup installer pipeline: RunInstaller(true) lets an installer host discover
 * this class. Install shows a message box and then runs the standard install step. Commit and
 * Rollback only pass through to the base Installer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Windows.Forms;
using System.Security.Principal;



namespace AppStarter
{
    [RunInstaller(true)]
    public partial class  InstallerClass : Installer
    {
        public InstallerClass()
        {
            string sDestDir = "";
        }

        private void MyInstaller_Committing(object sender, InstallEventArgs e)
        {
            MessageBox.Show("dela nekaj");
        }

        private void MyInstaller_Committed(object sender, InstallEventArgs e)
        {
            try
            {
                MessageBox.Show("Konec dwfwefwefwe");
            }
            catch
            {
            }
        }

        public override void Commit(System.Collections.IDictionary savedState)
        {
            base.Commit(savedState);
        }

        public override void Rollback(System.Collections.IDictionary savedState)
        {
            base.Rollback(savedState);
        }

        /// <summary>
        /// The message box is shown before base.Install, so installation waits until it is
        /// dismissed.
        /// </summary>
        public override void Install(System.Collections.IDictionary stateSaver)
        {
            PrintMessage("The application is being installed.");
            base.Install(stateSaver);

        }

        /// <summary>
        /// Shows an information box with an OK button; the text displayed is the fixed local
        /// string.
        /// </summary>
        private void PrintMessage(string message)
        {
            string sMessage = "-ćZačel se je install!!!!";
            System.Windows.Forms.MessageBox.Show(sMessage, "Installer Custom Action Fired!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
        }

    }
}
