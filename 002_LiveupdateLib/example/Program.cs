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
            Liveupdate liveupdate = new Liveupdate();
            Console.WriteLine("Update required: " + liveupdate.UpdateRequired());
            liveupdate.Scan();
            string first = null;
            foreach (Dictionary<string, string> update in liveupdate)
            {
                Console.WriteLine("{0} | {1} | {2} | {3}", update["Item"], update["CurrVer"], update["OnlineVer"], update["WebPath"]);
                if (first == null)
                    first = update["Item"];
            }
            if (first != null)
            {
                liveupdate.Install(first);
                Console.WriteLine("Installed " + first + ", update required: " + liveupdate.UpdateRequired());
            }
            liveupdate.TotalInstaller();
            Console.WriteLine("Total Installer, update required: " + liveupdate.UpdateRequired());
            Console.WriteLine("Dispose");
            liveupdate.Dispose();
        }
    }
}
