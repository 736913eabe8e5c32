/*
 * Runs a Python stub at a free loopback port, with the version file's path as an argument, and
 * routes web requests through it as the proxy. It then calls the form's private update check three
 * times with different file contents, restoring the proxy and killing the stub afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Resources;
using System.Threading;
using TacxCourseInfo.NET;
using Xunit;

namespace TacxCourseInfo.Tests
{
    public class UpdateTests : TestSupport
    {
        [Fact]
        public void update_check_asks_only_when_the_served_version_is_newer()
        {
            string versionFile = Path.Combine(dir, "version.txt");
            string server = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/UpdateServer/update_server.py"));
            // Port 0 lets the OS pick a free port, which is released right away so the stub can
            // bind it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Process stub = Process.Start(new ProcessStartInfo("python3", server + " " + port + " " + versionFile) { UseShellExecute = false });
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            try
            {
                // The form's update request goes to the stub rather than the network.
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
                Form_Main main = new Form_Main();
                db.setPropertie(guid, Database.Prop.UpdateCheck, "True");
                string question = ((ResourceManager)field(typeof(Form_Main), "resManager")).GetString("s0056");
                // This gives the stub time to start listening before the first check.
                Thread.Sleep(1000);

                File.WriteAllText(versionFile, "99.0");
                Assert.Contains(question, closeDialogs(() => call(main, "checkForUpdates")));
                File.WriteAllText(versionFile, "1.1");
                // The test expects 1.1 not to count as newer, so no question should appear.
                Assert.Empty(closeDialogs(() => call(main, "checkForUpdates")));
                // an error page instead of a version: the check failed
                File.WriteAllText(versionFile, "<html>Not Found</html>");
                Assert.Contains(((ResourceManager)field(typeof(Form_Main), "resManager")).GetString("s0091"), closeDialogs(() => call(main, "checkForUpdates")));
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
                stub.Kill();
            }
        }
    }
}
