using System;
using System.IO;
using System.Net;
using System.Threading;

namespace DRAVAVIK
{
    /// <summary>
    /// Downloads sUrl to sLocalPath on a background thread. Stop() ends the download and hands its
    /// file in fs, which the caller closes before or after starting again.
    /// </summary>
    public class Downloader
    {
        public static FileStream fs;
        public volatile int iDownloadProgress;
        public volatile bool IsDone;
        private string sUrl;
        private string sLocalPath;
        private volatile bool bStop;
        private FileStream file;
        private HttpWebRequest request;
        private Thread thread;

        public Downloader(string url, string localPath)
        {
            sUrl = url;
            sLocalPath = localPath;
        }

        public void Start()
        {
            iDownloadProgress = 0;
            IsDone = false;
            bStop = false;
            file = new FileStream(sLocalPath, FileMode.Create, FileAccess.Write);
            request = (HttpWebRequest)WebRequest.Create(sUrl);
            thread = new Thread(Download);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            bStop = true;
            request.Abort();
            thread.Join();
            fs = file;
        }

        private void Download()
        {
            try
            {
                using (WebResponse response = request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                {
                    long lTotal = response.ContentLength, lRead = 0;
                    byte[] buffer = new byte[4096];
                    int iCount;
                    while (!bStop && (iCount = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        file.Write(buffer, 0, iCount);
                        lRead += iCount;
                        if (lTotal > 0)
                            iDownloadProgress = (int)(lRead * 100 / lTotal);
                    }
                }
                file.Close();
                if (!bStop)
                {
                    iDownloadProgress = 100;
                    IsDone = true;
                }
            }
            catch (Exception)
            {
                // Aborted or failed: progress stops moving and the caller's retry starts again.
                file.Close();
            }
        }
    }
}
