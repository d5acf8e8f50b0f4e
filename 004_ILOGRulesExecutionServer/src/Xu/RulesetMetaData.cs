/*
 * Holds per-ruleset metadata for execution traces: display name, description, canonical path, a
 * text list of ruleflow names and, when there is exactly one ruleflow, the default one. It also
 * prepares three XML fragments plus a rule-uuid lookup and a task-name list. The fragments cover
 * all rules, all ruleflow tasks, and the executing server's user, host and addresses. They are
 * built in the constructor when debugging is enabled, or otherwise on first use through
 * CheckInitialized. The append methods then splice those prebuilt bytes into a trace writer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Text;
using ILOG.Rules.ExecutionServer.Trace;
using System.Security.Principal;
using System.Net;
using ILOG.Rules.ExecutionServer.Xu.Util;

namespace ILOG.Rules.ExecutionServer.Xu
{
    public class RuleSetMetaData
    {
        /// <summary>
        /// Guards only the lazy build in CheckInitialized.
        /// </summary>
        private readonly Object mInitializationLock = new Object();

        private byte[] mAllRules;
        private byte[] mExecutionPointStream;
        private byte[] mAllTasks;
        private Ruleflow mDefaultRuleFlow;
        private String mRuleflowNameDisplayList;
        /// <summary>
        /// Becomes true once all three fragments exist; both the eager path and the lazy path end
        /// by setting it.
        /// </summary>
        private bool mInitalized;
        /// <summary>
        /// Filled during the rules fragment build. It stays null for a ruleset with no rules.
        /// </summary>
        private IDictionary<String, NamePackage> mUuid2RuleNameMapping;
        private IList<string> mTaskNameList;
        private RuleSet mRuleSet;
        /* Constructor */
        public RuleSetMetaData(RuleSet ruleSet, string displayName, string description, bool debugEnabled, string path)
        {
            Init(ruleSet, displayName, description, debugEnabled, path);
        }
        /* Initialization */
        private void Init(RuleSet ruleSet, String displayName, String description, bool debugEnabled, String path)
        {
            this.DisplayName = displayName;
            this.Description = description;
            this.CanonicalRuleSetPath = path;

            mRuleSet = ruleSet;

            /* Compute the ruleflow list */
            StringBuilder ruleflows = new StringBuilder();
            // The quotes wrap the whole list, not each name. Ruleflows a.F1 and b.F2 give ['a.F1,
            // b.F2'], and no ruleflows give [''].
            ruleflows.Append("['");
            int rfCount = ruleSet.Ruleflows.Count;
            for (int i = 0; i < rfCount; i++)
            {
                if (i != 0)
                    ruleflows.Append(", ");
                ruleflows.Append(ruleSet.Ruleflows[i].FullName);
            }
            ruleflows.Append("']");
            this.mRuleflowNameDisplayList = ruleflows.ToString();

            // With zero or several ruleflows no default is chosen, so the field stays null unless
            // it is set through DefaultRuleFlow.
            if (ruleSet.Ruleflows.Count == 1)
            {
                mDefaultRuleFlow = ruleSet.Ruleflows[0];
            }

            // With debugging on, the trace data is built now. Otherwise the work waits until a
            // getter or append method calls CheckInitialized.
            if (debugEnabled)
            {
                InitStaticRulesetData(ruleSet);
            }
        }

        /// <summary>
        /// Writes each fragment into its own memory stream through SmartXmlWriter and keeps the
        /// resulting bytes. It fills the uuid map and task list while walking the same collections.
        /// </summary>
        private void InitStaticRulesetData(RuleSet ruleSet)
        {
            #region All Rules
            /* Compute the allRules stream */
            using (MemoryStream output = new MemoryStream())
            {
                XmlWriter xmlWriter = XmlWriter.Create(output);
                SmartXmlWriter writer = new SmartXmlWriter(xmlWriter);
                writer.StartNode(TraceConstant.ALL_RULES_ELEMENT_NAME);
                foreach (Rule rule in ruleSet.Rules)
                {
                    writer.StartNode(TraceConstant.ALL_RULES_RULE_ELEMENT_NAME);
                    String uuid = rule.Uuid.ToString();
                    writer.StartNode(TraceConstant.ALL_RULES_RULE_UUID_ELEMENT_NAME);
                    writer.SetValue(uuid);
                    writer.EndNode();
                    String package = rule.Package;
                    writer.StartNode(TraceConstant.ALL_RULES_RULE_PACKAGE_ELEMENT_NAME);
                    writer.SetValue(package);
                    writer.EndNode();
                    String name = rule.Name;
                    writer.StartNode(TraceConstant.ALL_RULES_RULE_NAME_ELEMENT_NAME);
                    writer.SetValue(name);
                    writer.EndNode();
                    /* fill mUuid2RuleNameMapping */
                    if (mUuid2RuleNameMapping == null)
                    {
                        mUuid2RuleNameMapping = new Dictionary<String, NamePackage>();
                    }
                    // Indexer assignment, so a repeated uuid keeps the last rule's name and
                    // package instead of throwing. The flag records whether that rule has a
                    // decision table.
                    mUuid2RuleNameMapping[uuid] = new NamePackage(name, package, rule.DecisionTable != null);
                    if (rule.DecisionTable != null)
                    {
                        // Only rules with a decision table get this element; the others simply
                        // lack it.
                        writer.StartNode(TraceConstant.ALL_RULES_RULE_DECISION_TABLE_ELEMENT_NAME);
                        writer.SetValue(TraceConstant.DECISION_TABLE_TRUE_VALUE);
                        writer.EndNode();
                    }
                    writer.EndNode();
                }
                writer.EndNode();
                writer.Flush();
                mAllRules = output.ToArray();
            }
            #endregion
            
            #region All Rule Flow
           
            //**** ALL RULEFLOW
            // All Taks
            using(MemoryStream streamTask = new MemoryStream())
            {
                // Create an XML document
                XmlWriter xmlWriterTask = XmlWriter.Create(streamTask);
                SmartXmlWriter writeTask = new SmartXmlWriter(xmlWriterTask);
                writeTask.StartNode(TraceConstant.ALL_TASKS_ELEMENT_NAME);
                foreach (Ruleflow ruleflow in ruleSet.Ruleflows)
                {
                    writeTask.StartNode(TraceConstant.ALL_TASKS_RULEFLOW_ELEMENT_NAME);
                    writeTask.StartNode(TraceConstant.ALL_TASKS_RULEFLOW_UUID_ELEMENT_NAME);
                    writeTask.SetValue(ruleflow.Uuid.ToString());
                    writeTask.EndNode();
                    writeTask.StartNode(TraceConstant.ALL_TASKS_RULEFLOW_NAME_ELEMENT_NAME);
                    writeTask.SetValue(ruleflow.Name);
                    writeTask.EndNode();
                    writeTask.StartNode(TraceConstant.ALL_TASKS_RULEFLOW_PACKAGE_ELEMENT_NAME);
                    writeTask.SetValue(ruleflow.Package);
                    writeTask.EndNode();
                    writeTask.StartNode(TraceConstant.ALL_TASKS_RULEFLOW_TASKS_ELEMENT_NAME);
                    foreach (Task task in ruleflow.Tasks)
                    {
                        writeTask.StartNode(TraceConstant.ALL_TASKS_RULEFLOW_TASK_ELEMENT_NAME);
                        writeTask.StartNode(TraceConstant.ALL_TASKS_RULEFLOW_TASK_NAME_ELEMENT_NAME);
                        writeTask.SetValue(task.Name);
                        writeTask.EndNode();
                        writeTask.EndNode();

                        // The task names of all ruleflows go into one flat list in ruleflow order,
                        // duplicates included. The list stays null if no ruleflow has tasks.
                        if (mTaskNameList == null)
                        {
                            mTaskNameList = new List<String>();
                        }
                        mTaskNameList.Add(task.Name);
                    }
                    writeTask.EndNode();
                    writeTask.EndNode();

                }
                writeTask.EndNode();
                writeTask.Flush();
                mAllTasks = streamTask.ToArray();
            }
            #endregion

            #region Execution Point
            using(MemoryStream streamExecution = new MemoryStream())
            {
                // Create an XML document
                XmlWriter xmlWriterExecution = XmlWriter.Create(streamExecution);

                SmartXmlWriter write = new SmartXmlWriter(xmlWriterExecution);
                write.StartNode(TraceConstant.EXECUTION_SERVER_INFO_ELEMENT_NAME);
                /* Compute username */
                write.StartNode(TraceConstant.EXECUTION_SERVER_INFO_USERNAME_ELEMENT_NAME);
                // The account running this process, captured once when the fragment is built and
                // not per execution.
                write.SetValue(WindowsIdentity.GetCurrent().Name);
                write.EndNode();
                /* Compute IP Address and Hostname */
                String hostname = Dns.GetHostName();
                String ipaddress = null;
                // Every address of the host is joined with ", ", so two addresses become "first,
                // second".
                IPHostEntry entry = Dns.GetHostByName(hostname);
                IPAddress[] list = entry.AddressList;
                int itemCount = list.Length;
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < itemCount; i++)
                {
                    if (i != 0)
                        sb.Append(", ");
                    sb.Append(list[i]);
                }
                ipaddress = sb.ToString();
                write.StartNode(TraceConstant.EXECUTION_SERVER_INFO_HOSTNAME_ELEMENT_NAME);
                write.SetValue(hostname);
                write.EndNode();
                // StringBuilder.ToString returns text rather than null. A host with no addresses
                // therefore still gets this node, with empty text.
                if (ipaddress != null)
                {
                    write.StartNode(TraceConstant.EXECUTION_SERVER_INFO_IP_ADDRESS_ELEMENT_NAME);
                    write.SetValue(ipaddress);
                    write.EndNode();
                }
                write.EndNode();
                write.Flush();
                mExecutionPointStream = streamExecution.ToArray();
            }
            #endregion

            mInitalized = true;
        }

        /// <summary>
        /// Double-checked: the unlocked test skips the lock once the build is done, and the second
        /// test under the lock keeps two racing threads from both building. If the build throws,
        /// the flag stays false and the next access tries again.
        /// </summary>
        private void CheckInitialized()
        {
            if (!mInitalized)
            {
                lock (this.mInitializationLock)
                {
                    if (!mInitalized)
                    {
                        InitStaticRulesetData(this.mRuleSet);
                        mInitalized = true;
                    }
                }
            }
        }

        #region Properties

        public String DisplayName
        {
            get;
            set;
        }

        public String Description
        {
            get;
            set;
        }


        /**
         * @return the canonical path of the decision service in the repository
         */
        public String CanonicalRuleSetPath
        {
            get;
            set;
        }

        public Ruleflow DefaultRuleFlow
        {
            get
            {
                return mDefaultRuleFlow;
            }

            set
            {
                mDefaultRuleFlow = value;
            }
        }
        public String RuleflowNameDisplayList
        {
            get
            {
                return mRuleflowNameDisplayList;
            }

            set
            {
                mRuleflowNameDisplayList = value;
            }
        }
        public IDictionary<String, NamePackage> Uuid2RuleNameMapping
        {
            get
            {
                // If a mapping was assigned before the lazy build, the build adds its entries to
                // that dictionary instead of creating a new one.
                this.CheckInitialized();
                return mUuid2RuleNameMapping;
            }
            set
            {
                mUuid2RuleNameMapping = value;
            }
        }
        public IList<string> TaskNameList
        {
            get
            {
                // Same lazy build as Uuid2RuleNameMapping; if a list was assigned first, task
                // names are added to it.
                this.CheckInitialized();
                return mTaskNameList;
            }
            set
            {
                mTaskNameList = value;
            }
        }


        #endregion

        /**
         * Adds the details of all rules in the ruleset to the trace.
         */
        public void appendAllRules(SmartXmlWriter writer)
        {
            // The bytes are appended as raw XML, so every trace of this ruleset gets the same
            // rules fragment.
            this.CheckInitialized();

            if (mAllRules == null) return;
            writer.AppendXmlBlock(mAllRules);
        }


        /**
         * Adds the details of all tasks in the ruleset to the trace.
         * Include rule flow.
         */
        public void appendAllTasks(SmartXmlWriter writer, String ruleflowUUID)
        {

            this.CheckInitialized();

            if (mAllTasks == null) return;
            new UTF8Encoding().GetString(mAllTasks);
            writer.AppendXmlBlock(mAllTasks);

        }

        /**
         * Adds the details of the execution point in the ruleset to the trace.
         */
        public void appendExecutionPointInfo(SmartXmlWriter writer)
        {

            CheckInitialized();
            // No null test here: this relies on CheckInitialized having built the bytes, which
            // hold the user and host values captured at build time.
            writer.AppendXmlBlock(mExecutionPointStream);
        }
        /// <summary>
        /// Needs no lazy build. It writes the path the caller passes, then the canonical path this
        /// object was created with, as two sibling elements.
        /// </summary>
        public void appendRuleSetPathInfo(SmartXmlWriter writer, string path)
        {
            writer.StartNode(TraceConstant.RULESET_PATH_ELEMENT_NAME);
            writer.SetValue(path);
            writer.EndNode();
            // canonical path
            writer.StartNode(TraceConstant.CANONICAL_RULESET_PATH_ELEMENT_NAME);
            writer.SetValue(this.CanonicalRuleSetPath);
            writer.EndNode();
        }
    }
}
