using System;
using System.Diagnostics;
using System.IO;

namespace FTPFileProcessing.Tests
{
    /// <summary>
    /// Starts the built program, as the README's start command does, with HOME set to the given
    /// folder, clicks by typing button names and returns the pages it printed.
    /// </summary>
    internal static class Page
    {
        public static string NewHome() => Directory.CreateTempSubdirectory("ftpfp-home").FullName;

        public static string LocalFolder(string home) =>
            Directory.CreateDirectory(Path.Combine(home, "Documents", "FTPFileProcessing", "LocalFolder")).FullName;

        public static string Click(string home, string ftpUri, params string[] buttons)
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "FTPFileProcessing.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            start.Environment["HOME"] = home;
            if (ftpUri != null) start.Environment["FTP_URI_INFO"] = ftpUri;
            using var program = Process.Start(start);
            var output = program.StandardOutput.ReadToEndAsync();
            foreach (string button in buttons) program.StandardInput.WriteLine(button);
            program.StandardInput.Close();
            if (!program.WaitForExit(60000)) program.Kill(true);
            return output.Result;
        }
    }
}
