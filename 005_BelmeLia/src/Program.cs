using Microsoft.Win32;
using System;

namespace BelmeLia
{
    class Program
    {
        // This program is used by the PELRAVEL Suite customer notification facility to start and stop the facility's main program when a user logs into or out of windows

        static void Main(string[] args)
        {

            // Fail miserably if no command-line args present
            if (args.Length <= 0)
                return;

            // The switch must be the first argument and start with "/RW=" exactly. The prefix
            // check is case-sensitive, so "/rw=1" exits without touching the registry.
            var switchValue = args[0];

            // Compare args[0] using a case sensitive string comparison

            if (!switchValue.StartsWith("/RW="))
                return;

            // Drop the four-character prefix, so "/RW=1" leaves "1". Only "1" turns the entry on;
            // any other value, even an empty one, takes the removal path.
            switchValue = switchValue.Substring(4);

            // Only access-denied errors are swallowed here; any other exception from the registry
            // calls still ends the program with an error.
            try
            {
                // Note that ANY string comparison must be Ordinal so that we find the proper keys
                // If we can't find the value for WorkDir, then we can't start the program
                // without this value, so we fail miserably

                // First, try REGEDIT for 32 bit programs

                var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\PELRAVEL\PELRAVEL Suite");

                object value = null;

                string exePath = null;


                // The Wow6432Node path below is tried only when this key is missing.
                if (key != null) // True For Windows 7
                {
                    value = key.GetValue("WorkDir");

                    if (value != null)
                        exePath = (string)value;

                    // Append the executable name to the data file name

                    exePath += @"\StartDravaVik.exe";

                    // The Run key is opened writable because SetValue and DeleteValue need write
                    // access. Writing under LocalMachine usually needs administrator rights.
                    key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);

                    value = key.GetValue("PELRAVEL Suite");

                    if (switchValue == "1")
                    {
                        // An existing entry is left as it is, even if it points to a different
                        // path.
                        if (value != null)
                            return; // No need to write as Suite Driver is already there

                        key.SetValue("PELRAVEL Suite", exePath);
                    }
                    else
                    {
                        // DeleteValue throws when the value is absent, so this check keeps the
                        // removal path from failing.
                        if (value == null)
                            return; // No need to delete since SuiteDriver is not there.

                        key.DeleteValue("PELRAVEL Suite");
                    }
                }


                // Then REGEDIT for 64 bit programs

                else
                {
                    // On 64-bit Windows, this is where a 32-bit install records its settings.
                    key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Suite", false);

                    if (key != null)
                    {
                        value = key.GetValue("WorkDir");

                        if (value != null)
                            exePath = (string)value;


                        // Append the executable name to the data file name

                        exePath += @"\StartDravaVik.exe";

                        key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);

                        value = key.GetValue("PELRAVEL Suite");

                        if (switchValue == "1")
                        {

                            if (value != null)
                                return; // No need to write as Suite Driver is already there


                            key.SetValue("PELRAVEL Suite", exePath);
                        }
                        else
                        {

                            if (value == null)
                                return; // No need to delete since SuiteDriver is not there.

                            key.DeleteValue("PELRAVEL Suite");

                        }


                    }
                }
            }

            // If we get a failure to open the directory, we accept the return and silently fail. Bad form, to be sure,
            // but there is not much else that can be done to oopen a directory or file without proper rights.

            catch (System.UnauthorizedAccessException) { }
        }
    }
}
