// Stands in for "PELRAVEL Suite.exe" (003_DRAVAVIK, WPF): writes the working folder it was started in to suite-started.txt beside itself.
using System;
using System.IO;

class Program
{
    static void Main()
    {
        File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "suite-started.txt"), Environment.CurrentDirectory);
    }
}
