using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace PelravelSuite.Tests
{
    /// <summary>
    /// Runs a built program of the suite (or a stand-in from stubs/) under Mono as a child process.
    /// The programs are copied beside the test assembly by the project references.
    /// </summary>
    static class MonoProcess
    {
        public static string Bin { get { return AppDomain.CurrentDomain.BaseDirectory; } }

        public static string NewTempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pelravel-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Starts `mono exe args`; the caller waits for it or kills it.</summary>
        public static Process Start(string exe, string args, string workDir = null, IDictionary<string, string> env = null)
        {
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, exe) + "\" " + args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = workDir ?? Bin,
            };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            if (env != null)
                foreach (var e in env)
                    psi.EnvironmentVariables[e.Key] = e.Value;
            return Process.Start(psi);
        }

        /// <summary>Runs `mono exe args` to its end (killed after timeoutMs) and returns its exit code and output.</summary>
        public static int Run(string exe, string args, out string output, string workDir = null, IDictionary<string, string> env = null, int timeoutMs = 60000)
        {
            using (Process p = Start(exe, args, workDir, env))
            {
                var stderr = p.StandardError.ReadToEndAsync();
                var stdout = p.StandardOutput.ReadToEndAsync();
                bool ended = p.WaitForExit(timeoutMs);
                if (!ended)
                {
                    p.Kill();
                    p.WaitForExit();
                }
                output = stdout.Result + stderr.Result;
                return ended ? p.ExitCode : -1;
            }
        }
    }
}
