// Stands in for Windows' reg.exe: "add KEY [/v NAME | /ve] [/d DATA] [/f]" creates the key and sets a
// string value, "query KEY [/v NAME | /ve]" prints it; HKCR/HKLM go to Mono's registry.
using System;
using Microsoft.Win32;

class Program
{
    static int Main(string[] args)
    {
        int cut = args[1].IndexOf('\\');
        string root = args[1].Substring(0, cut).ToUpper();
        RegistryKey hive = root == "HKCR" || root == "HKEY_CLASSES_ROOT" ? Registry.ClassesRoot : Registry.LocalMachine;
        string path = args[1].Substring(cut + 1), name = null, data = "";
        for (int i = 2; i < args.Length; i++)
        {
            if (args[i] == "/ve") name = "";
            else if (args[i] == "/v") name = args[++i];
            else if (args[i] == "/d") data = args[++i];
        }
        if (args[0] == "add")
        {
            using (RegistryKey key = hive.CreateSubKey(path))
                if (name != null)
                    key.SetValue(name, data);
            return 0;
        }
        using (RegistryKey key = hive.OpenSubKey(path))
        {
            object value = key == null ? null : key.GetValue(name ?? "");
            if (value == null)
            {
                Console.Error.WriteLine("ERROR: The system was unable to find the specified registry key or value.");
                return 1;
            }
            Console.WriteLine("    " + name + "    REG_SZ    " + value);
            return 0;
        }
    }
}
