/*
 * Appends an error record to log.txt beside the executable: the title and current local time on
 * one line, then the exception's text.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace update
{
    public static class LogWrite
    {
        public static void WriteLog(string title, Exception ex)
        {
            string logPath = Path.Combine(Application.StartupPath, "log.txt");
            File.AppendAllText(logPath, title + " " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + Environment.NewLine + ex + Environment.NewLine);
        }
    }
}
