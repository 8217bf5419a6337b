/*
 * Starts "PELRAVEL Suite.exe" from a working directory read from the WorkDir value under HKLM,
 * trying the native key and then Wow6432Node, and uses a fixed path if neither gives a value. The
 * directory is made current before the launch, so the bare file name depends on it. A launch
 * failure is written to an Error folder under that directory.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using Microsoft.Win32;

namespace StartDravaVik
{
    class Program
    {
        static void Main(string[] args)
        {
            StartDravaVik();
        }

        #region StartDravaVik
        /// <summary>
        /// StartDravaVik method
        /// </summary>
        private static void StartDravaVik()
        {
            // Null means neither key exists, WorkDir is missing or the lookup threw.
            string sDirectory = ReadPelravelRegistryKey();
            string sFileName = "PELRAVEL Suite.exe";

            if (sDirectory == null)
            {
                sDirectory = "C:\\PELRAVEL\\PELRAVEL Suite";
            }

            // PELRAVEL Process
            Directory.SetCurrentDirectory(sDirectory);
            // Waits 1.5 seconds before launching.
            Thread.Sleep(1500); // delay sec.

            try
            {
                Process suiteProcess = Process.Start(sFileName); // PELRAVEL Suite 실행.

                suiteProcess.EnableRaisingEvents = true;

            }
            catch (Exception e)
            {
                Directory.CreateDirectory(Environment.CurrentDirectory + "\\" + "Error");
                // The file has no extension, and WriteAllText replaces earlier content, so only
                // the latest failure is kept.
                File.WriteAllText(Environment.CurrentDirectory + "\\" + "Error" + "\\" + "Error_" + "StartDravaVik", "  Directorypath : " + sDirectory + " sFileName : " + sFileName + " " + "StartDravaVik Exception" +
                    e.Message);
            }
        }
        #endregion

        #region ReadPelravelRegistryKey
        /// <summary>
        /// registry에서 PELRAVEL Suite 작업 디렉터리(WorkDir) 값을 읽어 온다.
        /// </summary>
        /// <returns>작업 디렉터리, 없으면 null</returns>
        private static string ReadPelravelRegistryKey()
        {
            string sDirectory = null;
            Object oValue = null;
            RegistryKey hDravaVik = null;

            try
            {

                // Opened read-only; the Wow6432Node path is tried only when this key is absent.
                hDravaVik = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\PELRAVEL\PELRAVEL Suite", false);
                if (hDravaVik != null)
                {
                    oValue = hDravaVik.GetValue("WorkDir");
                    // A missing WorkDir makes GetValue return null, so ToString throws; the catch
                    // below then leaves sDirectory null.
                    sDirectory = oValue.ToString();
                }
                else
                {
                    hDravaVik = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Suite", false);
                    if (hDravaVik != null)
                    {
                        oValue = hDravaVik.GetValue("WorkDir");
                        sDirectory = oValue.ToString();
                    }
                }

            }
            catch (Exception e)
            {
                // The failure only goes to the console, and the caller gets null and falls back to
                // the fixed path.
                Console.WriteLine("ReadPelravelRegistryKey Exception : " + e.Message);
            }

            return sDirectory;
        }
        #endregion
    }
}
