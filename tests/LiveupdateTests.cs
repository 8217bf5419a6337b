using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace PelravelSuite.Tests
{
    // LiveupdateLib through LiveupdateExample.exe, against the stand-in service on the pipe "Sunshine".
    // Both tests use that one pipe name, so they stay in this class (run one after the other).
    public class LiveupdateTests
    {
        // Reads lines until a line starts with stop, the output ends (stop null) or 60 s pass;
        // exited tells whether the process then ended by itself, else it is killed.
        static string ReadUntil(Process p, string stop, out bool exited)
        {
            var output = new StringBuilder();
            var sw = Stopwatch.StartNew();
            try
            {
                while (true)
                {
                    Task<string> line = p.StandardOutput.ReadLineAsync();
                    if (!line.Wait(TimeSpan.FromMilliseconds(Math.Max(0, 60000 - sw.ElapsedMilliseconds))) || line.Result == null)
                        break;
                    output.AppendLine(line.Result);
                    if (stop != null && line.Result.StartsWith(stop))
                        break;
                }
            }
            finally
            {
                exited = p.WaitForExit(5000);
                if (!exited)
                    p.Kill();
                p.WaitForExit();
                p.Dispose();
            }
            return output.ToString();
        }

        static bool Started(Process service)
        {
            return service.StandardOutput.ReadLineAsync().Wait(30000);
        }

        [Fact]
        public void ExampleCountsScansAndInstallsFromServiceData()
        {
            string dir = MonoProcess.NewTempDir();
            string data = Path.Combine(dir, "items.txt");
            File.WriteAllLines(data, new[] {
                "BIOS|1.0|1.2|http://127.0.0.1/bios.zip",
                "Audio|2.0|2.0|http://127.0.0.1/audio.zip",
                "LAN Driver|5.1|5.3|http://127.0.0.1/lan.zip" });
            Process service = MonoProcess.Start("LiveUpdateService.exe", "\"" + data + "\"");
            try
            {
                Assert.True(Started(service));
                bool exited;
                string output = ReadUntil(MonoProcess.Start("LiveupdateExample.exe", ""), null, out exited);
                Assert.Equal(
                    "Update required: 2\n" +
                    "BIOS | 1.0 | 1.2 | http://127.0.0.1/bios.zip\n" +
                    "LAN Driver | 5.1 | 5.3 | http://127.0.0.1/lan.zip\n" +
                    "Installed BIOS, update required: 1\n" +
                    "Total Installer, update required: 0\n" +
                    "Dispose\n", output.Replace("\r", ""));
                // Dispose returns although no status listener is waiting on "Rainbow".
                Assert.True(exited);
            }
            finally
            {
                service.Kill();
                service.WaitForExit();
                File.Delete(Path.Combine(Path.GetTempPath(), "CoreFxPipe_Sunshine"));
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void UpdateRequiredIsZeroWithNoService()
        {
            bool exited;
            string output = ReadUntil(MonoProcess.Start("LiveupdateExample.exe", ""), "Update required", out exited);
            Assert.Equal("Update required: 0\n", output.Replace("\r", ""));
        }
    }
}
