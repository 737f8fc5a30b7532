/*
 * Defines WCF message contracts for file downloads: a response that carries the name and length as
 * required headers with the content as a streamed body, and a request that names a file and a URL.
 */
using System;
using System.ServiceModel;
using System.IO;

namespace NormeLin
{
    [MessageContract]
    public class RemoteFileInfo : IDisposable
    {
        [MessageHeader(MustUnderstand = true)]
        public string FileName;

        [MessageHeader(MustUnderstand = true)]
        public long Length;

        [MessageBodyMember(Order = 1)]
        public System.IO.Stream FileByteStream;

        /// <summary>
        /// Closes the stream once and clears the field, so a second Dispose does nothing.
        /// </summary>
        public void Dispose()
        {
            if (FileByteStream != null)
            {
                FileByteStream.Close();
                FileByteStream = null;
            }
        }
    }

    [MessageContract]
    public class DownloadRequest
    {
        [MessageBodyMember]
        public string FileName;

        [MessageBodyMember]
        public string URL;
    }

}
