using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace FTPFileProcessing.Tests
{
    /// <summary>
    /// The FTP server stand-in (stubs/ftp-server) on a fresh folder, with the page's user and password.
    /// Each test takes a folder of its own on it.
    /// </summary>
    public sealed class FtpSite : IDisposable
    {
        public readonly string Root = Directory.CreateTempSubdirectory("ftpfp-site").FullName;
        private readonly int port;
        private readonly Process server;

        public FtpSite()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string repository = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(repository, "stubs"))) repository = Path.GetDirectoryName(repository);
            var start = new ProcessStartInfo("node") { RedirectStandardOutput = true };
            foreach (string argument in new[] { Path.Combine(repository, "stubs", "ftp-server", "server.js"), Root, port.ToString(), "ftpuser", "<password>" })
                start.ArgumentList.Add(argument);
            server = Process.Start(start);
            server.StandardOutput.ReadLine();
        }

        /// <summary>Makes the folder and returns the FTP address of it, for FTP_URI_INFO.</summary>
        public string Folder(string name)
        {
            Directory.CreateDirectory(Path.Combine(Root, name));
            return "ftp://127.0.0.1:" + port + "/" + name;
        }

        public void Dispose()
        {
            server.Kill(true);
            Directory.Delete(Root, true);
        }
    }
}
