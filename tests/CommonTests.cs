using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace PelravelSuite.Tests
{
    // Common of "PELRAVEL Suite" (internal, so reached by reflection): board facts and OS bitness.
    public class CommonTests
    {
        static object NewCommon()
        {
            return Activator.CreateInstance(typeof(DRAVAVIK.Downloader).Assembly.GetType("DRAVAVIK.Common", true), true);
        }

        [Fact]
        public void ReadDevice_KeepsMarketNameForTheCatalogueFilter()
        {
            string dir = MonoProcess.NewTempDir();
            string cwd = Directory.GetCurrentDirectory();
            string devcon = Path.Combine(Path.GetTempPath(), "devcon.exe");
            bool ownDevcon = !File.Exists(devcon);
            try
            {
                // ReadDevice reads PELRAVELDevices.xml and copies devcon.exe from the current directory.
                File.WriteAllText(Path.Combine(dir, "PELRAVELDevices.xml"),
                    "<Root><Setting Type=\"MBID\">7A38</Setting><Setting Type=\"MarketName\">X58 Pro</Setting></Root>");
                File.WriteAllText(Path.Combine(dir, "devcon.exe"), "");
                Directory.SetCurrentDirectory(dir);
                object c = NewCommon();
                c.GetType().GetMethod("ReadDevice").Invoke(c, null);
                Assert.Equal("X58 Pro", (string)c.GetType().GetField("MarketName").GetValue(c));
                Assert.Equal("7A38_X58 Pro", (string)c.GetType().GetField("MBID").GetValue(c));
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
                if (ownDevcon)
                    File.Delete(devcon);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void GetOSArchitecture_Reports64BitOSFromA32BitProcess()
        {
            // What WOW64 sets for a 32-bit process on 64-bit Windows.
            string pa = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            string pa6432 = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432");
            try
            {
                Environment.SetEnvironmentVariable("PROCESSOR_ARCHITECTURE", "x86");
                Environment.SetEnvironmentVariable("PROCESSOR_ARCHITEW6432", "AMD64");
                object c = NewCommon();
                Assert.Equal(64, (int)c.GetType().GetMethod("getOSArchitecture").Invoke(c, null));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PROCESSOR_ARCHITECTURE", pa);
                Environment.SetEnvironmentVariable("PROCESSOR_ARCHITEW6432", pa6432);
            }
        }
    }
}
