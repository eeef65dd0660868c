// REPLACEMENT for the Tellevio update library. The update source is a folder named by the setting
// "UpdateFolder" in the program's config file (appSettings). It holds <ApplicationName>.exe; when
// that file's version is newer than the running program's, it is copied into the program's update
// folder and the program is told and closed. With no setting, or nothing newer, nothing happens.
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Tellevio.Update
{
    public delegate void Delegate_AppClose();

    public delegate void Delegate_IsUpdateAvailable();

    public interface ITellevioUpdateable
    {
        Assembly ApplicationAssembly { get; }
        String ApplicationName { get; }
        String ApplicationUpdatePath { get; }
        Delegate_AppClose ApplicationClose { get; }
        Delegate_IsUpdateAvailable IsUpdateAvailable { get; }
    }

    public class TellevioUpdater
    {
        private ITellevioUpdateable Application;

        public TellevioUpdater(ITellevioUpdateable application)
        {
            Application = application;
        }

        public void DoUpdate()
        {
            String folder = ConfigurationManager.AppSettings["UpdateFolder"];
            if (String.IsNullOrEmpty(folder))
                return;
            String file = Path.Combine(folder, Application.ApplicationName + ".exe");
            if (!File.Exists(file))
                return;
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(file);
            Version available = new Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
            if (available <= Application.ApplicationAssembly.GetName().Version)
                return;
            Directory.CreateDirectory(Application.ApplicationUpdatePath);
            File.Copy(file, Path.Combine(Application.ApplicationUpdatePath, Path.GetFileName(file)), true);
            Application.IsUpdateAvailable();
            Application.ApplicationClose();
        }
    }
}
