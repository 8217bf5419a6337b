// Stands in for a web browser: appends the arguments it was started with to browser-args.txt in its working folder.
using System;
using System.IO;

class Program
{
    static void Main(string[] args)
    {
        File.AppendAllText("browser-args.txt", string.Join(" ", args) + Environment.NewLine);
    }
}
