using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace PelravelSuite.Tests
{
    /// <summary>001 Find_Browse, 005 BelmeLia and 006 StartDravaVik against a Mono registry folder of their own.</summary>
    public class StartupProgramsTests : IDisposable
    {
        const string Run = @"""HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\Run""";
        const string Suite = @"""HKLM\SOFTWARE\PELRAVEL\PELRAVEL Suite""";
        readonly string dir = MonoProcess.NewTempDir();
        readonly Dictionary<string, string> env = new Dictionary<string, string>();

        public StartupProgramsTests() { env["MONO_REGISTRY_PATH"] = Path.Combine(dir, "reg"); }

        public void Dispose() { Directory.Delete(dir, true); }

        string Start(string exe, string args)
        {
            string output;
            MonoProcess.Run(exe, args, out output, dir, env);
            return output;
        }

        static string WaitForFile(string path, int timeoutMs)
        {
            for (int i = 0; i < timeoutMs / 100 && !(File.Exists(path) && new FileInfo(path).Length > 0); i++)
                Thread.Sleep(100);
            return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
        }

        // The browser stand-in sits in the run folder under its plain name and under the quoted name Open_Webside starts.
        string Browse(string args, int waitMs)
        {
            foreach (string name in new[] { "browser.exe", "\"browser.exe\"" })
                File.Copy(Path.Combine(MonoProcess.Bin, "Browser.exe"), Path.Combine(dir, name));
            Process.Start("chmod", "-R +x " + dir).WaitForExit();
            Start("Find_Browse.exe", args);
            return WaitForFile(Path.Combine(dir, "browser-args.txt"), waitMs);
        }

        [Fact]
        public void FindBrowser_OpensUrlWithDefaultBrowser()
        {
            Start("reg.exe", @"add ""HKCR\http\shell\open\command"" /ve /d ""browser.exe -- %1"" /f");
            Assert.Equal("http://127.0.0.1/a?b=1", Browse("1 \"http://127.0.0.1/a?b=1\"", 10000));
        }

        [Fact]
        public void FindBrowser_DefaultMissing_FallsBackToFirefoxAndJoinsSplitUrl()
        {
            Start("reg.exe", @"add ""HKCR\http\shell\open\command"" /ve /d missing.exe /f");
            Start("reg.exe", @"add ""HKLM\SOFTWARE\Clients\StartMenuInternet\IEXPLORE.EXE\shell\open\command"" /ve /d missing.exe /f");
            Start("reg.exe", @"add ""HKLM\SOFTWARE\Clients\StartMenuInternet\FIREFOX.EXE\shell\open\command"" /ve /d browser.exe /f");
            Assert.Equal("http://127.0.0.1/a b", Browse("3 \"http://127.0.0.1/a\" b", 10000));
        }

        [Fact]
        public void FindBrowser_NoUrl_OpensNothing()
        {
            Start("reg.exe", @"add ""HKCR\http\shell\open\command"" /ve /d browser.exe /f");
            Assert.Null(Browse("1", 3000));
        }

        [Fact]
        public void BelmeLia_AddsKeepsAndRemovesRunEntry()
        {
            Start("reg.exe", "add " + Suite + @" /v WorkDir /d ""C:\PELRAVEL\PELRAVEL Suite"" /f");
            Start("reg.exe", "add " + Run + " /f");
            Start("BelmeLia.exe", "/RW=1");
            Start("reg.exe", "add " + Suite + @" /v WorkDir /d D:\Other /f");
            Start("BelmeLia.exe", "/RW=1");
            Assert.Contains(@"C:\PELRAVEL\PELRAVEL Suite\StartDravaVik.exe", Start("reg.exe", "query " + Run + " /v \"PELRAVEL Suite\""));
            Start("BelmeLia.exe", "/RW=0");
            Assert.Contains("ERROR", Start("reg.exe", "query " + Run + " /v \"PELRAVEL Suite\""));
        }

        [Fact]
        public void BelmeLia_LowercaseSwitch_ChangesNothing()
        {
            Start("reg.exe", "add " + Suite + @" /v WorkDir /d C:\PELRAVEL /f");
            Start("reg.exe", "add " + Run + " /f");
            Start("BelmeLia.exe", "/rw=1");
            Assert.Contains("ERROR", Start("reg.exe", "query " + Run + " /v \"PELRAVEL Suite\""));
        }

        [Fact]
        public void StartDravaVik_StartsSuiteInWorkDir()
        {
            string suite = Directory.CreateDirectory(Path.Combine(dir, "suite")).FullName;
            File.Copy(Path.Combine(MonoProcess.Bin, "stubs", "PELRAVEL Suite.exe"), Path.Combine(suite, "PELRAVEL Suite.exe"));
            Start("reg.exe", "add " + Suite + " /v WorkDir /d \"" + suite + "\" /f");
            Start("StartDravaVik.exe", "");
            Assert.Equal(suite, WaitForFile(Path.Combine(suite, "suite-started.txt"), 10000));
        }

        [Fact]
        public void StartDravaVik_SuiteMissing_WritesErrorFile()
        {
            string suite = Directory.CreateDirectory(Path.Combine(dir, "suite")).FullName;
            Start("reg.exe", "add " + Suite + " /v WorkDir /d \"" + suite + "\" /f");
            Start("StartDravaVik.exe", "");
            Assert.True(File.Exists(Path.Combine(suite, "Error", "Error_StartDravaVik")));
        }
    }
}
