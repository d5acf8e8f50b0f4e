/*
 * Decides which synchronize actions are offered for a rule artifact during a publish or an update,
 * given its local and server states. The rules come from an XML resource embedded in the assembly.
 * They are read on the first lookup into two tables indexed as [local state][server state]: one
 * for publish and one for update. GetAvailableActions picks a table by operation and filters the
 * entry by artifact type. IntersectActions reduces several such results to the actions they all
 * share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;
using ILOG.Rules.Model;

namespace ILOG.Rules.TeamServer.Synchronization
{
    /// <summary>
    /// Internal use only.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public static class SynchronizationSettings
    {
        private const string NamespaceUri = "http://schemas.ilog.com/Rules/1.1/SyncronizationSettings";
        /// <summary>
        /// Set after the first load attempt, even when the resource is not found, so later lookups
        /// skip both the lock and the XML parsing.
        /// </summary>
        private static bool _initDone;
        /// <summary>
        /// Jagged 5 by 5 tables indexed by the integer values of the local state, then the server
        /// state; a cell stays null when the XML has no RuleStatus for that pair.
        /// </summary>
        private static Entry[][] _updateSettings;
        private static Entry[][] _publishSettings;

        /// <summary>
        /// One cell of a table: the actions listed in the XML for a state pair, in document order,
        /// plus an IsConflict flag that is false unless the attribute says otherwise.
        /// </summary>
        private class Entry
        {
            public RuleArtifactSynchronizeAction[] AvailableActions;
            public bool IsConflict;
        }

        public static RuleArtifactSynchronizeAction[] GetAvailableActions(SynchronizeOperation operation,
            RuleArtifactState localState,
            RuleArtifactState serverState,
            RuleArtifactType artifactType)
        {
            // Any operation other than Publish reads the update table.
            Entry settings = operation == SynchronizeOperation.Publish ? 
                GetPublishEntry(localState, serverState) : GetUpdateEntry(localState, serverState);

            // A null entry means the state pair has no RuleStatus element, so callers get null
            // rather than an empty array.
            if (settings == null)
            {
                return null;
            }

            List<RuleArtifactSynchronizeAction> available = new List<RuleArtifactSynchronizeAction>();
            for (int i = 0, size = settings.AvailableActions.Length; i < size; ++i) {
                // Duplicate is kept only when the artifact is a BrlRule; an entry listing some
                // action plus Duplicate yields just that action for any other artifact type.
                if(settings.AvailableActions[i] != RuleArtifactSynchronizeAction.Duplicate
                    || artifactType.IsA(RuleArtifactType.BrlRule)){
                    available.Add(settings.AvailableActions[i]);
                }
            }
            return available.ToArray();
        }


        public static RuleArtifactSynchronizeAction[] IntersectActions(ICollection actionsList)
        {
            ArrayList retVal = new ArrayList();
            // Walks every enum value in declaration order, so the result follows that order, not
            // the order of the input arrays.
            foreach (RuleArtifactSynchronizeAction value in Enum.GetValues(typeof(RuleArtifactSynchronizeAction)))
            {
                bool isCommon = true;
                // Each element must be a RuleArtifactSynchronizeAction array. An empty list fails
                // no test, so every enum value is returned; for {[A,B],[B,C]} only B survives.
                foreach (RuleArtifactSynchronizeAction[] actions in actionsList)
                {
                    if (Array.IndexOf(actions, value) == -1)
                    {
                        isCommon = false;
                        break;
                    }
                }

                if (isCommon)
                {
                    retVal.Add(value);
                }
            }
            return (RuleArtifactSynchronizeAction[])retVal.ToArray(typeof(RuleArtifactSynchronizeAction));
        }

        private static Entry GetPublishEntry(RuleArtifactState localState, RuleArtifactState serverState)
        {
            CheckInit();
            return _publishSettings[(int)localState][(int)serverState];
        }

        private static Entry GetUpdateEntry(RuleArtifactState localState, RuleArtifactState serverState)
        {
            CheckInit();
            return _updateSettings[(int)localState][(int)serverState];
        }

        private static void CheckInit()
        {
            if (!_initDone)
            {
                // The second test inside the lock keeps two threads that both saw false from
                // loading the tables twice.
                lock (typeof(RuleArtifactStatus))
                {
                    if (!_initDone)
                    {
                        InitSettings();
                        _initDone = true;
                    }
                }
            }
        }

        private static void InitSettings()
        {
            string resourceName = typeof(SynchronizationSettings).Namespace + ".XML.SynchronizationSettings.xml";

            using (Stream str = typeof(SynchronizationSettings).Assembly.
                GetManifestResourceStream(resourceName))
            {
                if (str != null)
                {
                    XmlTextReader r = new XmlTextReader(str);
                    // With no resolver, external references in the XML, such as a DTD, are not
                    // fetched.
                    r.XmlResolver = null;
                    try
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.Load(r);

                        XmlElement root = doc.DocumentElement;
                        if (root != null)
                        {
                            XmlElement publishElem = (XmlElement)root.GetElementsByTagName("Publish", NamespaceUri)[0];
                            _publishSettings = ReadEntries(publishElem);

                            XmlElement updateElem = (XmlElement)root.GetElementsByTagName("Update", NamespaceUri)[0];
                            _updateSettings = ReadEntries(updateElem);
                        }
                    }
                    finally
                    {
                        r.Close();
                    }
                }
            }
        }

        private static Entry[][] ReadEntries(XmlElement parentElement)
        {
            // Five rows of five cells, so the integer values of the states must lie between 0 and
            // 4.
            Entry[][] settings = new Entry[][] {
                new Entry[5], new Entry[5], new Entry[5], new Entry[5], new Entry[5]
            };

            foreach (XmlElement ruleStatus in parentElement.GetElementsByTagName("RuleStatus", NamespaceUri))
            {
                // State names are parsed case-insensitively from the Local and Server attributes;
                // an unknown name makes Enum.Parse throw.
                RuleArtifactState localState = (RuleArtifactState)Enum.Parse(typeof(RuleArtifactState), ruleStatus.GetAttribute("Local"), true);
                RuleArtifactState serverState = (RuleArtifactState)Enum.Parse(typeof(RuleArtifactState), ruleStatus.GetAttribute("Server"), true);

                Entry entry = new Entry();

                // parse actions
                XmlNodeList elements = ruleStatus.ChildNodes;
                // Each child node is read as an action element whose Name attribute is parsed
                // case-insensitively.
                RuleArtifactSynchronizeAction[] actions = new RuleArtifactSynchronizeAction[elements.Count];

                for (int i = 0; i < actions.Length; ++i)
                {
                    actions[i] = (RuleArtifactSynchronizeAction)Enum.Parse(typeof(RuleArtifactSynchronizeAction),
                        ((XmlElement)elements[i]).GetAttribute("Name"), true);
                }
                entry.AvailableActions = actions;

                // parse is conflict
                XmlAttribute attr = ruleStatus.Attributes["IsConflict"];
                entry.IsConflict = attr != null && XmlConvert.ToBoolean(attr.InnerText);

                // A later RuleStatus for the same pair replaces an earlier one.
                settings[(int)localState][(int)serverState] = entry;
            }
            return settings;
        }

    }
}
