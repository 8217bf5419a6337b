using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using Xunit;

namespace PelravelSuite.Tests
{
    // LanvoNex.exe under mono-service scans /PELRAVEL (the root of its working folder) every 5 s.
    public class LanvoNexTests
    {
        const string Root = "/PELRAVEL";
        static readonly string Share = Path.Combine(Root, "Share Folder");
        static readonly string Backup = Path.Combine(Root, "Share Folder Backup");

        // Lays out /PELRAVEL with seed, runs the service while check waits on it, then stops it and removes /PELRAVEL.
        static void RunService(Action seed, Action check)
        {
            if (Directory.Exists(Root)) Directory.Delete(Root, true);
            Directory.CreateDirectory(Share);
            seed();
            string dir = MonoProcess.NewTempDir();
            var psi = new ProcessStartInfo("mono-service", "--no-daemon -l:" + Path.Combine(dir, "lock") + " " + Path.Combine(MonoProcess.Bin, "LanvoNex.exe"))
            {
                UseShellExecute = false,
                WorkingDirectory = dir,
            };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process p = Process.Start(psi);
            try
            {
                check();
            }
            finally
            {
                p.Kill();
                p.WaitForExit();
                Directory.Delete(dir, true);
                Directory.Delete(Root, true);
            }
        }

        static bool WaitFor(Func<bool> cond)
        {
            var sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < 30000)
            {
                try { if (cond()) return true; } catch (IOException) { }
                Thread.Sleep(200);
            }
            return false;
        }

        static string Report()
        {
            string f = Path.Combine(Root, "FileListReport.log");
            return File.Exists(f) ? File.ReadAllText(f) : "";
        }

        [Fact]
        public void NewFileIsBackedUpAndRemovedFileReported()
        {
            string file = Path.Combine(Share, "sub", "a.txt");
            byte[] data = Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToArray();
            RunService(() =>
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllBytes(file, data);
            }, () =>
            {
                Assert.True(WaitFor(() => Report().Contains("* " + file)), Report());
                string[] backups = Directory.GetFiles(Path.Combine(Backup, "sub"), "a.txt_*.xip");
                Assert.Single(backups);
                using (var gz = new GZipStream(File.OpenRead(backups[0]), CompressionMode.Decompress))
                using (var ms = new MemoryStream())
                {
                    gz.CopyTo(ms);
                    Assert.Equal(data, ms.ToArray());
                }
                Assert.Contains("MaxStorageDays=7", File.ReadAllText(Path.Combine(Root, "SharingSettings.ini")));

                File.Delete(file);
                Assert.True(WaitFor(() => Report().Contains("- " + file) && !File.ReadAllText(Path.Combine(Root, "FileList.log")).Contains(file)), Report());
            });
        }

        [Fact]
        public void BackupOlderThanMaxStorageDaysIsDeleted()
        {
            string old = Path.Combine(Backup, "old.txt_" + DateTime.Now.AddDays(-3).ToString("yyyyMMddHHmmss") + ".xip");
            string recent = Path.Combine(Backup, "new.txt_" + DateTime.Now.AddDays(-1).ToString("yyyyMMddHHmmss") + ".xip");
            RunService(() =>
            {
                File.WriteAllText(Path.Combine(Root, "SharingSettings.ini"), "[Setting]\r\nMaxStorageDays=2");
                Directory.CreateDirectory(Backup);
                File.WriteAllText(old, "");
                File.WriteAllText(recent, "");
            }, () =>
            {
                Assert.True(WaitFor(() => !File.Exists(old)));
                Assert.True(File.Exists(recent));
            });
        }
    }
}
