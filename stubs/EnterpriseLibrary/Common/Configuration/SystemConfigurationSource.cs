// Stands in for Microsoft.Practices.EnterpriseLibrary.Common.Configuration.SystemConfigurationSource: the sections of
// the application's configuration file, with change handlers raised when that file is saved.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    /// <summary>
    /// Reads sections from the application configuration file and watches that file for changes.
    /// </summary>
    public class SystemConfigurationSource : IConfigurationSource
    {
        private readonly Dictionary<string, ConfigurationChangedEventHandler> handlers = new Dictionary<string, ConfigurationChangedEventHandler>();
        private FileSystemWatcher watcher;

        public ConfigurationSection GetSection(string sectionName)
        {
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
                    // Some runtimes report the other files of the folder too.
                    watcher.Changed += delegate(object sender, FileSystemEventArgs e)
                    {
                        if (Path.GetFullPath(e.FullPath) == file)
                            OnConfigurationFileChanged();
                    };
                    watcher.EnableRaisingEvents = true;
                }
            }
        }

        private void OnConfigurationFileChanged()
        {
            List<KeyValuePair<string, ConfigurationChangedEventHandler>> changed;
            lock (handlers)
            {
                changed = new List<KeyValuePair<string, ConfigurationChangedEventHandler>>(handlers);
            }
            foreach (KeyValuePair<string, ConfigurationChangedEventHandler> entry in changed)
            {
                ConfigurationManager.RefreshSection(entry.Key);
                entry.Value(this, new ConfigurationChangedEventArgs(entry.Key));
            }
        }
    }
}
