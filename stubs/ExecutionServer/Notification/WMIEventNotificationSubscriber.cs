// Stands in for the WMI change notifications of the deployed rulesets (ILOG.Rules.ExecutionServer.Model.Notification.
// WMIEventNotificationSubscriber). It watches the folder of the folder-backed persistence service (appSetting
// ILOG.Rules.ExecutionServer.Persistence.Directory; none set: no notifications) and raises EventNotifier with the
// canonical path of the ruleset whose files changed. It is compiled into the execution server assembly, which creates it.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Threading;

namespace ILOG.Rules.ExecutionServer.Model.Notification
{
    public class WMIEventNotificationSubscriber
    {
        public const string DIRECTORY_SETTING = "ILOG.Rules.ExecutionServer.Persistence.Directory";
        public const string ARCHIVE_FILE = "ruleset.brc";
        public const string PROPERTIES_FILE = "ruleset.properties";

        public delegate void NotificationEventHandler(string rulesetPath, RulesetNotificationEnum operation);

        public event NotificationEventHandler EventNotifier;

        private readonly Dictionary<string, string> lastSeen = new Dictionary<string, string>();
        private readonly List<string> changed = new List<string>();
        private FileSystemWatcher watcher;
        private Timer quiet;
        private string root;

        /// <summary>
        /// Starts watching the persistence folder.
        /// </summary>
        public void StartNotification()
        {
            string directory = ConfigurationManager.AppSettings.Get(DIRECTORY_SETTING);
            if (directory == null)
                return;
            root = Path.GetFullPath(directory);
            foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                lastSeen[file] = Stamp(file);
            quiet = new Timer(delegate { Notify(); });
            watcher = new FileSystemWatcher(root);
            watcher.IncludeSubdirectories = true;
            FileSystemEventHandler onEvent = delegate(object sender, FileSystemEventArgs e)
            {
                lock (changed)
                {
                    if (!changed.Contains(e.FullPath))
                        changed.Add(e.FullPath);
                    // A file is looked at once no event has come for half a second, so a write is seen whole.
                    quiet.Change(500, Timeout.Infinite);
                }
            };
            watcher.Created += onEvent;
            watcher.Changed += onEvent;
            watcher.Deleted += onEvent;
            watcher.Renamed += delegate(object sender, RenamedEventArgs e) { onEvent(sender, e); };
            watcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Looks at the files changed since the last quiet time, and at the files of a new folder: the watcher may not
        /// have watched the folder yet when they were written.
        /// </summary>
        private void Notify()
        {
            string[] files;
            lock (changed)
            {
                files = changed.ToArray();
                changed.Clear();
            }
            lock (lastSeen)
            {
                foreach (string file in files)
                {
                    if (Directory.Exists(file))
                    {
                        foreach (string inner in Directory.GetFiles(file, "*", SearchOption.AllDirectories))
                            Notify(inner);
                    }
                    else
                        Notify(file);
                }
            }
        }

        /// <summary>
        /// A new archive is an ADD, a changed one an UPDATE, a removed one a REMOVE; a changed properties file is an
        /// UPDATE_PROPERTIES. Files left as they were last seen raise nothing.
        /// </summary>
        private void Notify(string file)
        {
            string[] segments = file.Substring(root.Length).Trim(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar);
            if (segments.Length != 5 || (segments[4] != ARCHIVE_FILE && segments[4] != PROPERTIES_FILE))
                return;
            string stamp = File.Exists(file) ? Stamp(file) : null;
            string previous;
            bool known = lastSeen.TryGetValue(file, out previous);
            if (known ? previous == stamp : stamp == null)
                return;
            if (stamp == null)
                lastSeen.Remove(file);
            else
                lastSeen[file] = stamp;
            RulesetNotificationEnum operation;
            if (segments[4] == PROPERTIES_FILE)
                operation = RulesetNotificationEnum.UPDATE_PROPERTIES;
            else if (stamp == null)
                operation = RulesetNotificationEnum.REMOVE;
            else
                operation = known ? RulesetNotificationEnum.UPDATE : RulesetNotificationEnum.ADD;
            NotificationEventHandler handler = EventNotifier;
            try
            {
                if (handler != null)
                    handler("/" + string.Join("/", segments, 0, 4), operation);
            }
            catch (Exception e)
            {
                // The handler runs on a timer thread, where an exception would end the process.
                System.Diagnostics.Trace.WriteLine(e);
            }
        }

        private static string Stamp(string file)
        {
            try
            {
                return Convert.ToBase64String(System.Security.Cryptography.SHA1.Create().ComputeHash(File.ReadAllBytes(file)));
            }
            catch (IOException)
            {
                return null;
            }
        }
    }
}
