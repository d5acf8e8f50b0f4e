// Stands in for the WMI change notifications of the deployed rulesets (ILOG.Rules.ExecutionServer.Model.Notification.
// WMIEventNotificationSubscriber). It watches the folder of the folder-backed persistence service (appSetting
// ILOG.Rules.ExecutionServer.Persistence.Directory; none set: no notifications) and raises EventNotifier with the
// canonical path of the ruleset whose files changed. It is compiled into the execution server assembly, which creates it.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;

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
        private FileSystemWatcher watcher;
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
            watcher = new FileSystemWatcher(root);
            watcher.IncludeSubdirectories = true;
            watcher.Created += OnFileEvent;
            watcher.Changed += OnFileEvent;
            watcher.Deleted += OnFileEvent;
            watcher.Renamed += delegate(object sender, RenamedEventArgs e) { OnFileEvent(sender, e); };
            watcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// A new archive is an ADD, a changed one an UPDATE, a removed one a REMOVE; a changed properties file is an
        /// UPDATE_PROPERTIES. Events that leave a file as it was last seen are dropped.
        /// </summary>
        private void OnFileEvent(object sender, FileSystemEventArgs e)
        {
            string[] segments = e.FullPath.Substring(root.Length).Trim(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar);
            if (segments.Length != 5 || (segments[4] != ARCHIVE_FILE && segments[4] != PROPERTIES_FILE))
                return;
            string stamp = File.Exists(e.FullPath) ? Stamp(e.FullPath) : null;
            bool known;
            lock (lastSeen)
            {
                string previous;
                known = lastSeen.TryGetValue(e.FullPath, out previous);
                if (known && previous == stamp)
                    return;
                if (stamp == null)
                    lastSeen.Remove(e.FullPath);
                else
                    lastSeen[e.FullPath] = stamp;
            }
            RulesetNotificationEnum operation;
            if (segments[4] == PROPERTIES_FILE)
                operation = RulesetNotificationEnum.UPDATE_PROPERTIES;
            else if (stamp == null)
                operation = RulesetNotificationEnum.REMOVE;
            else
                operation = known ? RulesetNotificationEnum.UPDATE : RulesetNotificationEnum.ADD;
            NotificationEventHandler handler = EventNotifier;
            if (handler != null)
                handler("/" + string.Join("/", segments, 0, 4), operation);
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
