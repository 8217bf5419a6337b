using System;
using System.Collections.Generic;
using LiveupdateLib;

namespace LiveupdateExample
{
    /// <summary>
    /// Asks the live-update service for its updates, installs the first, then all of them.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            Liveupdate l = new Liveupdate();
            Console.WriteLine("Update required: " + l.UpdateRequired());
            l.Scan();
            string first = null;
            foreach (Dictionary<string, string> ts in l)
            {
                Console.WriteLine("{0} | {1} | {2} | {3}", ts["Item"], ts["CurrVer"], ts["OnlineVer"], ts["WebPath"]);
                if (first == null)
                    first = ts["Item"];
            }
            if (first != null)
            {
                l.Install(first);
                Console.WriteLine("Installed " + first + ", update required: " + l.UpdateRequired());
            }
            l.TotalInstaller();
            Console.WriteLine("Total Installer, update required: " + l.UpdateRequired());
            Console.WriteLine("Dispose");
            l.Dispose();
        }
    }
}
