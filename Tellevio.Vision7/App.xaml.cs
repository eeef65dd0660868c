using System;
using System.IO;
using System.Windows;

namespace Tellevio.Vision7
{
    /// <summary>
    /// Writes one line to the log. It is also called from timer threads.
    /// </summary>
    public delegate void TellevioLogWriteLine(String line);

    public partial class App : Application
    {
        private readonly object LogLock = new object();
        private String LogFile;

        /// <summary>
        /// The log lies next to the settings file. InitVision7Window must run before Show, because
        /// Window_Loaded uses what it creates.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            LogFile = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Tellevio\\Vision7\\Vision7.log";
            Directory.CreateDirectory(Path.GetDirectoryName(LogFile));
            MainWindow window = new MainWindow(new TellevioLogWriteLine(WriteLine));
            window.InitVision7Window();
            this.MainWindow = window;
            window.Show();
        }

        private void WriteLine(String line)
        {
            lock (LogLock)
            {
                File.AppendAllText(LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + line + Environment.NewLine);
            }
        }
    }
}
