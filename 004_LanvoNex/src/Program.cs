/*
 * Runs as a Windows service, or, when started from a console, installs or uninstalls itself as
 * one. In interactive mode the concatenated arguments pick an action, and ManagedInstallerClass
 * runs the installers in this assembly. Install and uninstall failures of the caught types are
 * appended to a text log beside the executable, and the exit code is set to 1. Otherwise the
 * service host runs Service1.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Permissions;
using System.ServiceProcess;
using System.Configuration.Install;

namespace LanvoNex
{
    static class Program
    {
        /// <summary>
        /// Only the interactive branch sets this, and it does so before any WriteLog call. The log
        /// path is plain concatenation, so this prefix must end with its own separator.
        /// </summary>
        private static string CurrentWorkPath = "";

        /// <summary>
        /// The main entry point for the application.
        /// </summary>

        private static void Main(string[] args)
        {
            if (Environment.UserInteractive)
            {
                CurrentWorkPath = AppDomain.CurrentDomain.BaseDirectory;
                // Arguments are joined with no separator, so "--install" alone matches, but
                // "--install x" becomes "--installx" and matches nothing. No arguments give an
                // empty string, and the program exits without doing anything.
                string parameter = string.Concat(args);
                switch (parameter)
                {
                    case "--install":
                        {
                            try
                            {
                                // Only UnauthorizedAccessException is caught here. Any other
                                // installer exception leaves Main uncaught.
                                ManagedInstallerClass.InstallHelper(new[] { "/LogFile=", Assembly.GetExecutingAssembly().Location });
                            }
                            catch (UnauthorizedAccessException ex)
                            {
                                WriteLog("Install (UnauthorizedAccessException) :" + ex.Message);
                                Environment.ExitCode = 1;
                            }
                            break;
                        }

                    case "--uninstall":
                        {
                            ServiceController[] scServices;
                            scServices = ServiceController.GetServices();

                            foreach (ServiceController scTemp in scServices)
                            {
                                // The uninstall only runs when a service named "LanvoNex" is
                                // already registered, and the break stops after the first match.
                                if (scTemp.ServiceName.Equals("LanvoNex"))
                                {
                                    try
                                    {
                                        ManagedInstallerClass.InstallHelper(new[] { "/u", "/LogFile=", Assembly.GetExecutingAssembly().Location });
                                    }
                                    catch (InvalidOperationException ex)
                                    {
                                        WriteLog("Uninstall (InvalidOperationException) :" + ex.Message);
                                        Environment.ExitCode = 1;
                                    }
                                    break;
                                }
                            }
                            break;
                        }
                }
            }
            else
            {
                ServiceBase[] servicesToRun;
                servicesToRun = new ServiceBase[] { new Service1() };
                // Run blocks until the service control manager stops every service passed in.
                ServiceBase.Run(servicesToRun);
            }
        }

        ///
        /// WriteLog:
        /// Logging service events to log file.
        ///
        private static void WriteLog(string Context)
        {
            if (File.Exists(CurrentWorkPath + "Service_Log.txt"))
            {
                FileInfo LogFileInfo = new FileInfo(CurrentWorkPath + "Service_Log.txt");
                // The threshold is 2 * 1024 * 1024 = 2,097,152 bytes. Past it the file is deleted,
                // and the append below starts a new one. If the delete fails, writing continues
                // into the old file.
                if (LogFileInfo.Length > 1024 * 1024 * 2)
                {
                    try
                    {
                        File.Delete(CurrentWorkPath + "Service_Log.txt");
                    }
                    catch (IOException)
                    {

                    }
                    catch (UnauthorizedAccessException)
                    {

                    }
                }
            }

            //generating log information
            try
            {
                using (StreamWriter writer = new StreamWriter(CurrentWorkPath + "Service_Log.txt", true))
                {

                    // Entries use a 12-hour "hh" clock.
                    writer.WriteLine(DateTime.Now.ToLocalTime().ToString("yyyy/MM/dd hh:mm:ss") + "        " + Context);
                    writer.Close();
                }
            }
            catch (IOException)
            {

            }
        }
    }
}
