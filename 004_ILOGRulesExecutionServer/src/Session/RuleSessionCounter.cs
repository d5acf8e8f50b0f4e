/*
 * Installs and removes a Windows performance counter category with five 32-bit counters for
 * ruleset execution counts and durations, and tells whether profiling is turned on in the
 * application settings. Install runs the base installer, then deletes any existing category and
 * recreates it with all counters in one call; Uninstall deletes the category and then runs the
 * base uninstaller. Failures in either step are written as warnings to the Application event log
 * and to the installer context and are not rethrown, so installation and uninstallation go on.
 * IsProfiling reads the setting on each call and rejects values other than On or Off.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration;
using System.Configuration.Install;
using System.Diagnostics;
using ILOG.Rules.ExecutionServer.Execution.Properties;

namespace ILOG.Rules.ExecutionServer.Session
{
    /// <summary>
    /// Installs RuleSessionService performance counter category and associated counters.
    /// </summary>
    [RunInstaller(true)]
    public class RuleSessionCounter : Installer
    {

        /// <summary>
        /// The category name constant 
        /// </summary>
        internal const string CategoryName = "Rule Execution Server Monitoring";

        /// <summary>
        /// The ruleset execution counter name
        /// </summary>
        internal const String ExecutionCountCounterName = "Ruleset Execution Counter";

        /// <summary>
        /// The ruleset average execution duration counter name
        /// </summary>
        internal const string AverageExecutionTimeCounterName = "Average Ruleset Execution Duration";

        /// <summary>
        /// The ruleset max execution duration counter name
        /// </summary>
        internal const String MaxExecutionTimeCounterName = "Maximal Ruleset Execution Duration";

        /// <summary>
        /// The ruleset min execution duration counter name
        /// </summary>
        internal const String MinExecutionTimeCounterName = "Minimal Ruleset Execution Duration";

        /// <summary>
        /// The ruleset total duration counter name
        /// </summary>
        internal const String TotalExecutionTimeCounterName = "Total Ruleset Execution Duration";


        /// <summary>
        /// Builds the definitions of all five counters and creates the category in one step,
        /// because the counters of a category can only be defined when the category is created.
        /// </summary>
        private void CreatePerformanceCounter()
        {
            try
            {
                // Delete the category first if it already exists.
                if (PerformanceCounterCategory.Exists(CategoryName))
                {
                    // Deleting first lets a reinstall pick up the current counter set, since
                    // Create fails when the category already exists.
                    PerformanceCounterCategory.Delete(CategoryName);
                }

                #region Create Category and its counters

                PerformanceCounterInstaller myCMInstaller = new PerformanceCounterInstaller();
                myCMInstaller.CategoryName = CategoryName;

                // All counter definitions go into this collection so they are passed to Create
                // together.
                CounterCreationDataCollection CCDC = new CounterCreationDataCollection();

                // Create the average execution duration counter and add to the collection.
                CounterCreationData averageExecTimeCounter = new CounterCreationData();
                // NumberOfItems32 holds whatever raw value is set, so the average, minimum,
                // maximum and total are stored as given by the code that updates them rather than
                // computed by Windows.
                averageExecTimeCounter.CounterType = PerformanceCounterType.NumberOfItems32;
                averageExecTimeCounter.CounterName = AverageExecutionTimeCounterName;
                averageExecTimeCounter.CounterHelp = "Average time for a ruleset execution";
                CCDC.Add(averageExecTimeCounter);

                // Create the execution count counter
                CounterCreationData rulesetExecutionCounter = new CounterCreationData();
                rulesetExecutionCounter.CounterType = PerformanceCounterType.NumberOfItems32;
                rulesetExecutionCounter.CounterName = ExecutionCountCounterName;
                CCDC.Add(rulesetExecutionCounter);


                // Create the minimal execution duration counter
                CounterCreationData minExecTimeCounter = new CounterCreationData();
                minExecTimeCounter.CounterType = PerformanceCounterType.NumberOfItems32;
                minExecTimeCounter.CounterName = MinExecutionTimeCounterName;
                CCDC.Add(minExecTimeCounter);


                // Create the maximal execution duration counter
                CounterCreationData maxExecTimeCounter = new CounterCreationData();
                maxExecTimeCounter.CounterType = PerformanceCounterType.NumberOfItems32;
                maxExecTimeCounter.CounterName = MaxExecutionTimeCounterName;
                CCDC.Add(maxExecTimeCounter);


                // Create the total execution duration counter
                CounterCreationData totalExecTimeCounter = new CounterCreationData();
                totalExecTimeCounter.CounterType = PerformanceCounterType.NumberOfItems32;
                totalExecTimeCounter.CounterName = TotalExecutionTimeCounterName;
                CCDC.Add(totalExecTimeCounter);



                // Create the category.
                PerformanceCounterCategory.Create("Rule Execution Server Monitoring",
                                                  "Rule Execution Server",
                                                  PerformanceCounterCategoryType.MultiInstance,
                                                  CCDC
                    );
                #endregion
            }
            catch (Exception e)
            {
                // Any failure in deleting or creating the category ends here, leaving the category
                // absent or unchanged while installation continues.
                string logSource = "Rule Execution Server Installer";
                string logName = "Application";
                string message = ExecutionCodeMessage.GetMessage("RESES_INSTALL_0001") + " " + ExecutionCodeMessage.GetCausedBy() + " " + e.Message;
                // The event source is registered under the Application log only when it is
                // missing, so repeated failures reuse it.
                if (!EventLog.SourceExists(logSource))
                {
                    EventLog.CreateEventSource(logSource, logName);
                }
                //Logs a WARNING level message.
                EventLog.WriteEntry(logSource, message, EventLogEntryType.Warning);
                // The same text goes to the installer context so it also shows in the installation
                // log output.
                Context.LogMessage(message);
            }
        }

        /// <summary>
        /// Installs the ruleset session counter.
        /// </summary>
        /// <param name="stateSaver"></param>
        public override void Install(IDictionary stateSaver)
        {
            // The base installer runs first; a failed counter creation does not stop Install, and
            // the completion message is logged even then.
            base.Install(stateSaver);
            Context.LogMessage(ExecutionCodeMessage.GetMessage("RESES_INSTALL_0002"));
            CreatePerformanceCounter();
            Context.LogMessage(ExecutionCodeMessage.GetMessage("RESES_INSTALL_0003"));
        }

        /// <summary>
        /// Uninstalls the ruleset session counter.
        /// </summary>
        /// <param name="savedState"></param>                     
        public override void Uninstall(IDictionary savedState)
        {
            // This installer's own cleanup comes before base.Uninstall, the reverse of the order
            // used in Install.
            Context.LogMessage(ExecutionCodeMessage.GetMessage("RESES_INSTALL_0004"));
            try
            {
                // The existence check keeps uninstall from failing when the category was never
                // created or was already removed.
                if (PerformanceCounterCategory.Exists(CategoryName))
                    PerformanceCounterCategory.Delete(CategoryName);
                Context.LogMessage(ExecutionCodeMessage.GetMessage("RESES_INSTALL_0005"));
            }
            catch (Exception e)
            {
                string logSource = "Rule Execution Server Installer";
                string logName = "Application";
                string message = ExecutionCodeMessage.GetMessage("RESES_INSTALL_0006") + " " + ExecutionCodeMessage.GetCausedBy() + " " + e.Message;
                if (!EventLog.SourceExists(logSource))
                {
                    EventLog.CreateEventSource(logSource, logName);
                }
                //Logs a WARNING level message.
                EventLog.WriteEntry(logSource, message, EventLogEntryType.Warning);
                Context.LogMessage(message);
            }
            // Runs whether or not the deletion succeeded, because the catch above does not
            // rethrow.
            base.Uninstall(savedState);
        }

        /// <summary>
        /// returns true if profiling is enbaled.
        /// </summary>
        internal static bool IsProfiling()
        {
            // A missing setting leaves profiling off.
            bool status = false;
            string value = ConfigurationManager.AppSettings.Get("ILOG.Rules.ExecutionServer.Execution.PerformanceCounters");
            if (value != null)
            {
                // The comparison ignores case, so "on" or "ON" turns profiling on and "off" turns
                // it off.
                if (value.Equals("On", StringComparison.InvariantCultureIgnoreCase))
                {
                    status = true;
                }
                else if (value.Equals("Off", StringComparison.InvariantCultureIgnoreCase))
                {
                    status = false;
                }
                else
                {
                    // Any other value, for example "yes", is reported with the expected choices
                    // and thrown as a configuration error instead of falling back to off.
                    string[] messPara = new string[] { value, "On or Off" };
                    string message = ExecutionCodeMessage.GetMessage("RESES_CONFIG_0001", messPara);
                    throw new ConfigurationErrorsException(message);
                }
            }
            return status;
        }
    }
}
