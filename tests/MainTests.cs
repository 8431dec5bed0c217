/*
 * Tests the Main update form end to end. Each test writes update.xml beside the executable with a
 * program name and an optional url element, runs the form, then checks its controls, log.txt and
 * the files left behind. The download test serves a package from a local HttpListener. It uses a
 * copied sleep process and a shell script to check that the target program is closed and then
 * restarted.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace update.Tests
{
    public class MainTests
    {
        /// <summary>
        /// Every test reads this same path, so each test either deletes the file or expects it to
        /// be gone at its end.
        /// </summary>
        private readonly string xmlPath = Path.Combine(Application.StartupPath, "update.xml");

        private void WriteXml(string name, string url)
        {
            // url is spliced in as a raw XML fragment, so an empty string yields an info element
            // with no url child.
            File.WriteAllText(xmlPath, "<update><info name=\"" + name + "\"><version>1.0.1</version>"
                + "<description>修复了若干问题</description>" + url + "</info></update>");
        }

        private static int FreePort()
        {
            // Port 0 makes the OS pick an unused port. Stopping the listener frees it, so a later
            // server can bind it, or it stays unbound and refuses connections.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        // Runs the form as Program does, clicks 升级 and returns lMessage's text once the form closes or shows 升级失败！.
        private static string Upgrade(Main form)
        {
            string message = null;
            DateTime deadline = DateTime.Now.AddSeconds(30);
            // A WinForms timer ticks on the form's own thread, so reading lMessage and calling
            // Close need no marshalling. Polling every 100 ms ends the loop within about 30
            // seconds.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                message = form.Controls["lMessage"].Text;
                if (message == "升级失败！" || DateTime.Now > deadline) form.Close();
            };
            // Clicking in Shown puts the click inside Application.Run's message loop, after the
            // form's handle exists.
            form.Shown += (s, e) => { ((Button)form.Controls["btnUpdate"]).PerformClick(); timer.Start(); };
            Application.Run(form);
            timer.Dispose();
            return message;
        }

        [Fact]
        public void ShowsPendingUpdateAndLogsUnreadableXml()
        {
            WriteXml("demo", "<url>http://127.0.0.1/demo.zip</url>");
            using (var form = new Main())
            {
                form.Show();
                Assert.Equal("修复了若干问题", form.Controls["txtContent"].Text);
                Assert.True(form.Controls["btnUpdate"].Visible);
            }

            string logPath = Path.Combine(Application.StartupPath, "log.txt");
            File.Delete(logPath);
            WriteXml("demo", "");
            using (var form = new Main())
            {
                form.Show();
                Assert.Equal("不用升级", form.Controls["txtContent"].Text);
                Assert.False(form.Controls["btnUpdate"].Visible);
            }
            // The second form, given no url element, is expected to append an entry titled 检查升级 to
            // the log deleted above.
            Assert.Contains("检查升级", File.ReadAllText(logPath));
            File.Delete(xmlPath);
        }

        // Chunked: the server sends no length; past 21 MB the percentage overflowed and the upgrade failed.
        [Theory]
        [InlineData(50000, false)]
        [InlineData(22000000, true)]
        public void UpgradeClosesProgramDownloadsPackageAndRestartsIt(int size, bool chunked)
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string running = Path.Combine(dir, "updtarget");
            File.Copy("/bin/sleep", running);
            Process program = Process.Start(running, "60");
            string marker = Path.Combine(dir, "restarted");
            string restart = Path.Combine(Application.StartupPath, "updtarget.exe");
            File.WriteAllText(restart, "#!/bin/sh\necho > " + marker + "\n");
            Process.Start("chmod", "+x " + restart).WaitForExit();

            byte[] package = new byte[size];
            // The fixed seed gives the same bytes on each run.
            new Random(1).NextBytes(package);
            int port = FreePort();
            var server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            // The background thread answers every request with the whole package. server.Close
            // makes GetContext throw, and the catches end the loop.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var context = server.GetContext();
                        if (chunked) context.Response.SendChunked = true;
                        else context.Response.ContentLength64 = package.Length;
                        context.Response.OutputStream.Write(package, 0, package.Length);
                        context.Response.Close();
                    }
                }
                catch (HttpListenerException) { }
                catch (ObjectDisposedException) { }
            }) { IsBackground = true }.Start();

            WriteXml("updtarget", "<url>http://127.0.0.1:" + port + "/pkg.zip</url>");
            Upgrade(new Main());
            server.Close();

            Assert.Equal(package, File.ReadAllBytes(Path.Combine(Application.StartupPath, "pkg.zip")));
            // The sleep copy was started for 60 seconds, so an exit within 5 seconds shows the
            // upgrade stopped it.
            Assert.True(program.WaitForExit(5000));
            Assert.False(File.Exists(xmlPath));
            // The restart script runs asynchronously, so poll up to 50 × 100 ms, 5 seconds in all,
            // for its marker.
            for (int i = 0; i < 50 && !File.Exists(marker); i++) Thread.Sleep(100);
            Assert.True(File.Exists(marker));
            File.Delete(restart);
        }

        [Fact]
        public void FailedDownloadShowsFailureAndKeepsXml()
        {
            // Nothing listens on the freed port, so the download's connection is refused.
            WriteXml("updnothing", "<url>http://127.0.0.1:" + FreePort() + "/pkg.zip</url>");
            Assert.Equal("升级失败！", Upgrade(new Main()));
            Assert.True(File.Exists(xmlPath));
            File.Delete(xmlPath);
        }
    }
}
