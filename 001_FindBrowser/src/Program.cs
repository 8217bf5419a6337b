/*
 * Opens a URL from the command line in a browser executable found through the Windows registry.
 * Main reads the arguments, then fills the shared field strBrowserEXE, first from the http
 * protocol handler and then from fixed StartMenuInternet keys. Open_Website launches that
 * executable with the URL. The program exits quietly whenever no number, no URL or no existing
 * browser file is found.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace Find_Browser
{
    class Program
    {
        /// <summary>
        /// Set only by Default_Browser or Find_Browser, and only to a path that exists; an empty
        /// value means no browser has been found yet.
        /// </summary>
        static string strBrowserEXE = "";
        
        static void Main(string[] args)
        {
            string strUrl = "";
            // Returns the first argument as a number, or -1 when there are no arguments, and
            // writes the URL into strUrl only when one was found.
            int ReadCmd = ReadCmdString(ref strUrl);

            if (ReadCmd == -1) 
            {
                Environment.Exit(0);
            }

            if (strUrl == "" || strUrl == null)
            {
                Environment.Exit(0);
            }

            Default_Browser();

            // The fallback search runs only when the default handler gave no existing file; the
            // second identical check then exits if both searches failed.
            if (strBrowserEXE == "" || !System.IO.File.Exists(strBrowserEXE))
            {
                Find_Browser();
            }

            if (strBrowserEXE == "" || !System.IO.File.Exists(strBrowserEXE))
            {
                Environment.Exit(0);
            }

            Open_Website(strUrl);

        }

        static void SetDefaultBrowser()
        {
        }

        static int ReadCmdString(ref string strUrl)
        {
            string strFirst = null;
            string strSecond = null;
            int value = -1;

            try
            {
                strFirst = Environment.GetCommandLineArgs().GetValue(1).ToString();
            }
            catch (IndexOutOfRangeException)
            {
                strFirst = null;
            }

            try
            {
                strSecond = Environment.GetCommandLineArgs().GetValue(2).ToString();
            }
            catch (IndexOutOfRangeException)
            {
                strSecond = null;
            }

            // In mode "3", arguments two and three are joined with a space; if the third is
            // missing, the URL is cleared, so Main exits.
            if (strFirst != null && strFirst == "3") {
                try
                {
                    strSecond = strSecond + " " + Environment.GetCommandLineArgs().GetValue(3).ToString();
                }
                catch (IndexOutOfRangeException)
                {
                    strSecond = null;
                }
            }


            if (strFirst != null)
            {
                value = Convert.ToInt32(strFirst);
            }

            if (strSecond != null)
            {
                strUrl = strSecond;
            }

            return value;
        }

        /// <summary>
        /// Checks two fixed keys in order and keeps the first command value that names an existing
        /// file; if the second key is absent, the field stays unchanged.
        /// </summary>
        static void Find_Browser()
        {
            string strExe = "";

            // IE
            RegistryKey browser_reg = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Clients\\StartMenuInternet\\IEXPLORE.EXE\\shell\\open\\command");
            if (browser_reg != null)
            {
                strExe = browser_reg.GetValue("").ToString();
                if (System.IO.File.Exists(strExe))
                {
                    strBrowserEXE = strExe;
                    return;
                }
            }

            // Fire Fox
            browser_reg = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Clients\\StartMenuInternet\\FIREFOX.EXE\\shell\\open\\command");
            if (browser_reg == null)
            {
                return;
            }
            strExe = browser_reg.GetValue("").ToString();
            if (System.IO.File.Exists(strExe))
            {
                strBrowserEXE = strExe;
            }
        }

        static void Default_Browser()
        {
            RegistryKey ProgramsKey = Registry.ClassesRoot.OpenSubKey(@"http\shell\open\command", false);
            string strBrowser = "";
            // test if the registry value exists
            if (ProgramsKey != null)
            {
                // Example: "\"C:\\B\\b.exe\" -- \"%1\"" becomes "c:\\b\\b.exe -- %1" after
                // lowercasing and quote removal, and Substring then cuts it to "c:\\b\\b.exe".
                strBrowser = ProgramsKey.GetValue("").ToString().ToLower().Replace("\"", "");
                strBrowser = strBrowser.Substring(0, strBrowser.IndexOf(".exe") + 4);
                if (System.IO.File.Exists(strBrowser))
                {
                    strBrowserEXE = strBrowser;
                }
            }
        }

        static void Open_Website(string strUrl)
        {
            if (strBrowserEXE == "") 
            {
                return;
            }
      
            try
            {
                Process browserProc = new Process();
                // With the shell off, FileName must be the executable itself, not a URL or a
                // document.
                browserProc.StartInfo.UseShellExecute = false;
                browserProc.StartInfo.CreateNoWindow = true;
                browserProc.StartInfo.RedirectStandardInput = true;
                browserProc.StartInfo.RedirectStandardOutput = true;
                browserProc.StartInfo.RedirectStandardError = true;

                browserProc.StartInfo.FileName = "\"" + strBrowserEXE + "\"";
                // Quotes inside the URL become %22 so they cannot end the quoted argument early.
                browserProc.StartInfo.Arguments = " \"" + strUrl.Replace("\"", "%22") + "\"";
                browserProc.Start();
            }
            catch (Exception e)
            {
                // A launch failure is appended to a log file in the current directory instead of
                // stopping the program.
                System.IO.File.AppendAllText(Environment.CurrentDirectory + "\\Find_Browser_Exception.txt", e.Message + "\n");
            }
        }
    }
}
