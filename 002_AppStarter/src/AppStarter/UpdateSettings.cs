/*
 * Declares plain holders for FTP and HTTP connection settings and an enumeration of update
 * transport kinds.
 */
using System.Windows.Forms;
using AppStarter.Log;
using System.Timers;
using System.Security.Principal;
using System.Configuration.Install;
using System.ServiceModel;
using AppStarter.ServiceUpdate;

namespace AppStarter
{
    public struct FTPSettings
    {
        public string FTP_User;
        public string FTP_Password;
        public string FTP_IP;
        public string FTP_Dir;
    }

    public struct HttpSettings
    {
        public string Http_User;
        public string Http_Password;
        public string Http_URL;
        public string WEBProxy;
    }

    /// <summary>
    /// Explicit values start at 1, so a default zero value matches no transport.
    /// </summary>
    public enum enumTypeOver
    {
        FTP=1, 
        NetworkDrive=2,
        Http=3,
        WCF=4
    }






}
