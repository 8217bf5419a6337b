// Stand-in for the live-update service that LiveupdateLib (002) talks to on the pipe "Sunshine".
// Items come from a data file, one per line: name|installed version|online version|web path.
using System;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Text;

namespace LiveUpdateService
{
    class Program
    {
        static readonly string[] Requests = { "Update required", "Scan", "Install", "Total Installer" };
        static string _File;
        static string _Pending = "";

        static void Main(string[] args)
        {
            _File = args[0];
            Console.WriteLine("Listening on Sunshine");
            while (true)
            {
                // Byte mode: Mono has no message mode.
                using (NamedPipeServerStream pipe = new NamedPipeServerStream("Sunshine", PipeDirection.InOut, 1, PipeTransmissionMode.Byte))
                {
                    pipe.WaitForConnection();
                    _Pending = "";
                    try
                    {
                        Serve(pipe);
                    }
                    catch (IOException)
                    {
                    }
                }
            }
        }

        static void Serve(Stream pipe)
        {
            string request;
            while ((request = Next(pipe, Requests)) != null)
            {
                Console.WriteLine(request);
                string[][] items = File.ReadAllLines(_File).Where(l => l != "").Select(l => l.Split('|')).ToArray();
                string[][] pending = items.Where(i => i[1] != i[2]).ToArray();
                if (request == "Update required")
                {
                    Write(pipe, 8, pending.Length.ToString());
                }
                else if (request == "Scan")
                {
                    foreach (string[] i in pending)
                    {
                        byte[] record = new byte[988];
                        Put(record, 37, 50, i[0]);
                        Put(record, 87, 30, i[1]);
                        Put(record, 117, 30, i[2]);
                        Put(record, 217, 256, i[3]);
                        pipe.Write(record, 0, record.Length);
                    }
                    Write(pipe, 988, "EOF");
                }
                else
                {
                    string name = null;
                    if (request == "Install")
                    {
                        Write(pipe, 2, "OK");
                        name = Next(pipe, items.Select(i => i[0]).OrderByDescending(n => n.Length).ToArray());
                        Console.WriteLine("Install " + name);
                    }
                    foreach (string[] i in items)
                        if (name == null || i[0] == name)
                            i[1] = i[2];
                    File.WriteAllLines(_File, items.Select(i => string.Join("|", i)));
                }
            }
        }

        /// <summary>
        /// The client writes requests with no framing, so the stream is split at the known names;
        /// unknown text is returned up to the next request name. Null once the client has closed
        /// its end.
        /// </summary>
        static string Next(Stream pipe, string[] names)
        {
            while (true)
            {
                string name = names.FirstOrDefault(n => _Pending.StartsWith(n));
                if (name == null && _Pending != "" && !names.Any(n => n.StartsWith(_Pending)))
                    name = _Pending.Substring(0, Requests.Select(r => _Pending.IndexOf(r, 1)).Where(i => i > 0).DefaultIfEmpty(_Pending.Length).Min());
                if (name != null)
                {
                    _Pending = _Pending.Substring(name.Length);
                    return name;
                }
                byte[] buffer = new byte[1024];
                int count = pipe.Read(buffer, 0, buffer.Length);
                if (count <= 0)
                    return null;
                _Pending += Encoding.ASCII.GetString(buffer, 0, count);
            }
        }

        static void Put(byte[] record, int offset, int width, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            Array.Copy(bytes, 0, record, offset, Math.Min(bytes.Length, width - 1));
        }

        static void Write(Stream pipe, int size, string text)
        {
            byte[] reply = new byte[size];
            Put(reply, 0, size + 1, text);
            pipe.Write(reply, 0, size);
        }
    }
}
