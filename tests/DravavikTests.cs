using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DRAVAVIK;
using Xunit;

namespace PelravelSuite.Tests
{
    // Downloader and GZip of "PELRAVEL Suite", used as UpdateToOnlineVersion and OutlookSync call them.
    public class DravavikTests
    {
        [Fact]
        public void Downloader_FetchesFileAndRestartsAfterStop()
        {
            byte[] data = new byte[200000];
            new Random(1).NextBytes(data);
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext ctx = listener.GetContext();
                        ctx.Response.ContentLength64 = data.Length;
                        try { ctx.Response.OutputStream.Write(data, 0, data.Length); ctx.Response.Close(); }
                        catch (Exception) { }
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            string dir = MonoProcess.NewTempDir();
            try
            {
                string file = Path.Combine(dir, "LU5_LMU.xml");
                Downloader d = new Downloader("http://127.0.0.1:" + port + "/LU5_LMU.xml", file);
                d.Start();
                // The retry path of UpdateToOnlineVersion: Stop, Start, then close Downloader.fs.
                d.Stop();
                d.Start();
                Downloader.fs.Close();
                for (int i = 0; i < 200 && !d.IsDone; i++)
                    Thread.Sleep(50);
                Assert.True(d.IsDone);
                Assert.Equal(100, d.iDownloadProgress);
                Assert.Equal(data, File.ReadAllBytes(file));
            }
            finally
            {
                listener.Close();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void GZip_RoundTripsOutlookXmlAndFavoritesFolder_AndSkipsMissingFiles()
        {
            string dir = MonoProcess.NewTempDir();
            try
            {
                // SyncContacts/SyncCalendar: Outlook.xml <-> Outlook.xip in the same folder.
                string xml = Path.Combine(dir, "Outlook.xml"), xip = Path.Combine(dir, "Outlook.xip");
                File.WriteAllText(xml, "<Root><Contact>Ann</Contact></Root>");
                GZip.Compress(xml, xip, true);
                File.Delete(xml);
                Assert.Equal(new byte[] { 0x1f, 0x8b }, File.ReadAllBytes(xip).Take(2).ToArray());
                GZip.Decompress(dir + Path.DirectorySeparatorChar, xip);
                Assert.Equal("<Root><Contact>Ann</Contact></Root>", File.ReadAllText(xml));

                // An import with no archive yet and no Outlook.xml written: no broken archive is left.
                File.Delete(xml);
                File.Delete(xip);
                Assert.Throws<FileNotFoundException>(() => GZip.Compress(xml, xip, true));
                Assert.False(File.Exists(xip));

                // SyncMyFavorite: a folder tree <-> MyFavorite.xip, unpacked into another folder.
                string fav = Path.Combine(dir, "Fav") + Path.DirectorySeparatorChar, back = Path.Combine(dir, "Back") + Path.DirectorySeparatorChar;
                Directory.CreateDirectory(Path.Combine(fav, "Links"));
                File.WriteAllText(Path.Combine(fav, "a.url"), "A");
                File.WriteAllText(Path.Combine(fav, "Links", "b.url"), "B");
                // The first Favorites sync finds no MyFavorite.xip: nothing is unpacked.
                GZip.Decompress(back, Path.Combine(dir, "MyFavorite.xip"));
                Assert.False(Directory.Exists(back));
                GZip.Compress(fav, Path.Combine(dir, "MyFavorite.xip"));
                GZip.Decompress(back, Path.Combine(dir, "MyFavorite.xip"));
                Assert.Equal("A", File.ReadAllText(Path.Combine(back, "a.url")));
                Assert.Equal("B", File.ReadAllText(Path.Combine(back, "Links", "b.url")));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
