/*
 * Runs a small updater: at startup it reads update.xml from the program folder and, if the file
 * exists, shows its description and reveals the upgrade button. Clicking the button kills running
 * processes that match the configured name, then a BackgroundWorker downloads the file at the
 * configured URL into the program folder and reports percentage progress. The worker passes its
 * outcome through the shared success flag, which the completion handler reads to either start the
 * named executable, close the form and delete update.xml, or show a failure message.
 */
using System.Diagnostics;
using System.Net;
using System.ComponentModel;
using System.IO;
using System;
using System.Windows.Forms;

namespace update
{
    public partial class Main : Form
    {
        /// <summary>
        /// Filled only by the constructor; its name and url are read later by KillProcess, the
        /// download and the completion handler.
        /// </summary>
        private VersionXml versionXml;
        private string localXmlFile = Application.StartupPath + @"\update.xml";
        /// <summary>
        /// Written by DoWork on the worker thread and read by RunWorkerCompleted, which runs only
        /// after DoWork has returned.
        /// </summary>
        private bool success = false;

        public Main()
        {
            InitializeComponent();
			versionXml = new VersionXml();

            try
            {
                // Without update.xml the button stays hidden, so the download path cannot start
                // and the text box keeps its designer text.
                if (File.Exists(localXmlFile))
                {
                    XmlFiles file = new XmlFiles(localXmlFile);
                    var info = file.FindNode("//info");
                    var version = file.FindNode("//version");
                    var description = file.FindNode("//description");
                    var url = file.FindNode("//url");

                    versionXml.name = info.Attributes["name"].Value;
                    versionXml.version = version.InnerText;
                    versionXml.description = description.InnerText;
                    versionXml.url = url.InnerText;

                    this.txtContent.Text = versionXml.description;
                    this.btnUpdate.Visible = true;
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading the XML lands here before the button is shown, so a
                // malformed file leaves the update path unavailable.
                LogWrite.WriteLog("检查升级", ex);
            }
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // Disabling the button blocks a second RunWorkerAsync while the worker is busy, which
            // would throw.
            btnUpdate.Enabled = false;
            progressBar.Visible = true;
            lMessage.Visible = true;
            KillProcess();
            lMessage.Text = "正在下载中...";
            this.bgwDownload.RunWorkerAsync();
        }

        private void bgwDownload_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                string fileName = versionXml.url.Substring(versionXml.url.LastIndexOf('/') + 1);
                string localPath = Application.StartupPath + "/" + fileName;
                var request = (HttpWebRequest)WebRequest.Create(versionXml.url);
                var response = request.GetResponse();
                var contentLength = response.ContentLength;
                var responseStream = response.GetResponseStream();

                using (Stream stSave = new FileStream(localPath, FileMode.Create))
                {
                    byte[] bytBuffer = new byte[1024];
                    int iBytSize = 0;
                    int length = 0;
                    while ((iBytSize = responseStream.Read(bytBuffer, 0, bytBuffer.Length)) > 0)
                    {
                        stSave.Write(bytBuffer, 0, iBytSize);
                        length += iBytSize;
                        // ContentLength is -1 when the server sends no length, so the bar is then
                        // never advanced; 51200 of 204800 bytes reports 25.
                        if (contentLength > 0)
                        {
                            int percentage = Convert.ToInt32(((double)length / contentLength) * 100.0);
                            this.bgwDownload.ReportProgress(percentage);
                        }
                    }
                    responseStream.Close();
                    stSave.Flush();
                    stSave.Close();
                }
                // Reached only after the whole stream is copied; any network or file exception
                // sets false instead.
                success = true;
            }
            catch (Exception)
            {
                success = false;
            }
        }

        private void bgwDownload_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (success)
            {
                // Example: name "app" starts StartupPath/app.exe, and only if that file exists.
                string exePath = Application.StartupPath + "/" + versionXml.name + ".exe";
                if (File.Exists(exePath))
                {
                    Process.Start(exePath);
                }
                this.Close();
                this.Dispose();
                // Removing update.xml means the next start finds no file and hides the button.
                File.Delete(localXmlFile);
            }
            else
            {
                lMessage.Text = "升级失败！";
            }
        }

        private void bgwDownload_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.progressBar.Value = e.ProgressPercentage;
        }

        private void KillProcess()
        {
            // GetProcessesByName expects the name without the ".exe" extension.
            Process[] myproc = Process.GetProcessesByName(versionXml.name);
            if (myproc.Length > 0)
            {
                foreach (Process item in myproc)
                {
                    item.Kill();
                }
            }

            // 名字不相同要遍历进程
            Process[] currentProcesses = Process.GetProcesses();
            foreach (var item in currentProcesses)
            {
                try
                {
                    // The lowercased process name is compared with the stored name unchanged, so
                    // this only matches when the stored name is itself lowercase.
                    if (item.ProcessName.ToLower() == versionXml.name)
                    {
                        for (int i = 0; i < item.Threads.Count; i++)
                        {
                            item.Threads[i]?.Dispose();
                        }
                        item.Kill();
                    }
                }
                catch (InvalidOperationException)
                {
                    // 进程已退出
                }
            }
        }
    }
}
