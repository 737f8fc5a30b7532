// Plain stand-in for the outside Pantheon.Software.Networking library: AppStarter's updaters only
// declare an unassigned FileDownloader field and handlers that nothing subscribes.
using System;

namespace Pantheon.Software.Networking
{
    public class FileDownloader { }

    public class FileDownloadStatusChangedEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class FileDownloadProgressChangedEventArgs : EventArgs
    {
        public int ProgressPercentage { get; set; }
    }

    public class FileDownloadCompletedEventArgs : EventArgs { }
}
