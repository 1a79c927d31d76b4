using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Web;

namespace CYVATEC.SesameSpell.Tests
{
    /// <summary>
    /// The host's part, as the example does it: a request with a remote address and a session,
    /// the thread's culture, and the outside servers the jobs talk to.
    /// </summary>
    public static class Host
    {
        /// <summary>A new request with a new session, set as HttpContext.Current.</summary>
        public static HttpContext NewRequest(string ip = "127.0.0.1", string culture = "zh-CN")
        {
            Example.Program.Start();
            return Example.Program.Enter(null, ip, culture);
        }

        static System.ServiceModel.ServiceHost hub;
        /// <summary>Hosts the translation hub stand-in in this process, unless it runs already.</summary>
        public static void StartHub()
        {
            if (hub == null) hub = SoapHub.Program.Open(SoapHub.Program.DefaultAddress);
        }

        /// <summary>Stops the hub stand-in, as when the hub is down.</summary>
        public static void StopHub()
        {
            if (hub != null) hub.Close();
            hub = null;
        }

        /// <summary>Starts Debian's aiosmtpd on 127.0.0.1:2525, keeping each mail in a maildir.</summary>
        public static Smtp StartSmtp() { return new Smtp(); }

        public sealed class Smtp : IDisposable
        {
            public readonly string Dir = Path.Combine(Path.GetTempPath(), "mail-" + Guid.NewGuid().ToString("N"));
            readonly Process process;
            public Smtp()
            {
                process = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m aiosmtpd -n -l 127.0.0.1:2525 -c aiosmtpd.handlers.Mailbox " + Dir) { UseShellExecute = false });
                WaitForPort(2525);
            }
            /// <summary>The mails received so far, each as its raw text.</summary>
            public string[] Mails()
            {
                string newDir = Path.Combine(Dir, "new");
                return Directory.Exists(newDir) ? Directory.GetFiles(newDir).Select(File.ReadAllText).ToArray() : new string[0];
            }
            public void Dispose()
            {
                process.Kill();
                process.WaitForExit();
            }
        }

        static void WaitForPort(int port)
        {
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            throw new TimeoutException("nothing listens on port " + port);
        }
    }
}
