// Stands in for Microsoft.Practices.EnterpriseLibrary.Common.Configuration.SystemConfigurationSource: the sections of
// the application's configuration file, with change handlers raised when that file is saved (in place or replaced).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    /// <summary>
    /// Reads sections from the application configuration file and watches that file for changes. A watched section
    /// is read again from the file when it changes, as ConfigurationManager.RefreshSection gives the old one under Mono.
    /// </summary>
    public class SystemConfigurationSource : IConfigurationSource
    {
        private readonly Dictionary<string, ConfigurationChangedEventHandler> handlers = new Dictionary<string, ConfigurationChangedEventHandler>();
        private readonly Dictionary<string, ConfigurationSection> reread = new Dictionary<string, ConfigurationSection>();
        private FileSystemWatcher watcher;

        public ConfigurationSection GetSection(string sectionName)
        {
            lock (handlers)
            {
                ConfigurationSection section;
                if (reread.TryGetValue(sectionName, out section))
                    return section;
            }
            return ConfigurationManager.GetSection(sectionName) as ConfigurationSection;
        }

        public void AddSectionChangeHandler(string sectionName, ConfigurationChangedEventHandler handler)
        {
            lock (handlers)
            {
                ConfigurationChangedEventHandler existing;
                handlers.TryGetValue(sectionName, out existing);
                handlers[sectionName] = existing + handler;
                string file = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
                if (watcher == null && file != null && File.Exists(file))
                {
                    file = Path.GetFullPath(file);
                    watcher = new FileSystemWatcher(Path.GetDirectoryName(file), Path.GetFileName(file));
                    // Some runtimes report the other files of the folder too. A file saved by replacement is created
                    // or renamed in place.
                    FileSystemEventHandler onChange = delegate(object sender, FileSystemEventArgs e)
                    {
                        if (Path.GetFullPath(e.FullPath) == file)
                            OnConfigurationFileChanged(file);
                    };
                    watcher.Changed += onChange;
                    watcher.Created += onChange;
                    watcher.Renamed += delegate(object sender, RenamedEventArgs e) { onChange(sender, e); };
                    watcher.EnableRaisingEvents = true;
                }
            }
        }

        private void OnConfigurationFileChanged(string file)
        {
            List<KeyValuePair<string, ConfigurationChangedEventHandler>> changed;
            lock (handlers)
            {
                changed = new List<KeyValuePair<string, ConfigurationChangedEventHandler>>(handlers);
                // A file that is replaced is missing for a moment, or still being written: it is read at its next change.
                if (!File.Exists(file))
                    return;
                try
                {
                    System.Configuration.Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = file }, ConfigurationUserLevel.None);
                    foreach (KeyValuePair<string, ConfigurationChangedEventHandler> entry in changed)
                        reread[entry.Key] = configuration.GetSection(entry.Key);
                }
                catch (ConfigurationErrorsException)
                {
                    return;
                }
            }
            foreach (KeyValuePair<string, ConfigurationChangedEventHandler> entry in changed)
                entry.Value(this, new ConfigurationChangedEventArgs(entry.Key));
        }
    }
}
