/*
 * Keeps a single process-wide list of team server driver factories, built on first access. The
 * constructor adds three built-in factories, then scans the entry assembly for subclasses of
 * TeamServerDriverFactory that have a public parameterless constructor, and finally loads
 * assemblies described under a machine-wide registry key and creates the named factory class by
 * reflection. Factories found by these scans go through RegisterType, which skips any already
 * listed and puts one named JavaRuleTeamServer first. Loading problems are sent to a Notification;
 * the parameterless Instance getter supplies one that shows a message box.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using System.ComponentModel;

namespace ILOG.Rules.TeamServer.Synchronization
{
    /// <summary>
    /// Registry that contains all available TeamServerDriver
    /// </summary>
    /// <remarks>All the TeamServerDriver factory assemblies that have been installed
    /// have an entry in the Windows registry.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class TeamServerDriverFactoryRegister
    {
        #region constants and variables
        /// <summary>
        /// Created on the first Instance or GetInstance call and kept for the rest of the process.
        /// </summary>
        private static TeamServerDriverFactoryRegister _instance = null;

        // Sub key that contains all TeamServerDriver's information
        const string _factoryName = "FactoryName";
        /// <summary>
        /// Registry value names read from each factory subkey: the assembly display name, the
        /// assembly path, and, under _factoryName, the class name.
        /// </summary>
        const string _fullName = "FullName";
        const string _pathValue = "Path";
        const string _registryKey = @"SOFTWARE\ILOG\ILOG Business Rules for .NET\TeamServerDriverFactories";

        /// <summary>
        /// List order matters for the integer indexer and for name lookup, which returns the first
        /// match.
        /// </summary>
        private readonly List<TeamServerDriverFactory> _factories;
        #endregion constants and variables

        #region constructors/destructors

        #region constructors
        private TeamServerDriverFactoryRegister(Notification notification)
        {
            _factories = new List<TeamServerDriverFactory>();
            // All loading happens here, so only the notification given on the first call receives
            // load messages.
            Initialize(notification);
        }
        #endregion constructors
        #endregion constructors/destructors

        #region Getters/Setters

        #region Instance

        /// <summary>
        /// Gets the singleton instance of the register. This instance is initialized
        /// with a suitable Notification object that displays messages in a MessageBox.
        /// </summary>
        public static TeamServerDriverFactoryRegister Instance
        {
            get
            {
                // The message-box notification is used only when no instance exists yet; if
                // GetInstance was called earlier, its notification was the one used.
                if (_instance == null)
                {
                    Notification notification = new Notification();
                    notification.MessageEvent += Message;
                    return GetInstance(notification);
                }
                return _instance;
            }
        }

        /// <summary>
        /// Gets the singleton instance of the register. 
        /// </summary>
        /// <param name="notification">An object where the warnings linked to driver
        /// loading are transmitted</param>
        public static TeamServerDriverFactoryRegister GetInstance(Notification notification)
        {
            if (_instance == null)
            {
                _instance = new TeamServerDriverFactoryRegister(notification);
            }
            return _instance;
        }

        #endregion Instance

        #region Indexer

        /// <summary>
        /// Returns the factory at the specified index in the internal list.
        /// </summary>
        public TeamServerDriverFactory this[int index]
        {
            // An index outside 0 to Count - 1 throws ArgumentOutOfRangeException.
            get { return _factories[index]; }
        }

        /// <summary>
        /// Returns the factory with the specified name
        /// </summary>
        public TeamServerDriverFactory this[string factoryName]
        {
            get
            {
                // Returns the first factory whose Name equals the argument by case-sensitive
                // comparison, or null when none matches.
                foreach (TeamServerDriverFactory driverFactory in _factories)
                    if (driverFactory.Name == factoryName)
                        return driverFactory;
                return null;
            }
        }

        #endregion Indexer

        #endregion Getters/Setters

        #region methods
        
        /// <summary>
        /// Initialize the register.
        /// The embedded drivers are instantiated.
        /// They all have a valid path to their server.
        /// </summary>
        private void Initialize(Notification notification)
        {
            // Embedded factories
            _factories.Add(new JavaRuleTeamServer.JavaRuleTeamServerDriverFactory());
            // The built-in factories are added directly, so they skip RegisterType's duplicate
            // check and reordering.
            _factories.Add(new FileSystemTeamServer.FileSystemDriverFactory());
            _factories.Add(new WSSTeamServer.WindowsSharePointServicesDriverFactory());

            // Additional factories
            LoadAdditionalFactories(notification);
        }

        private void LoadAdditionalFactories(Notification notification)
        {
            // The entry assembly is scanned before the registry, which fixes the order in which
            // the two sources are appended.
            LoadFromMainAssembly();
            LoadFromInfoInRegistries(notification);
        }

        private void LoadFromMainAssembly()
        {
            try
            {
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                // GetEntryAssembly returns null when no managed entry assembly exists, for example
                // in an unmanaged host, and the scan is then skipped.
                if (entryAssembly == null) return;
                // If GetTypes throws, the outer catch abandons the whole scan silently.
                Type[] types = entryAssembly.GetTypes();
                int len = types.Length;
                for (int index = 0; index < len; index++)
                {
                    Type type = types[index];
                    if (type.IsSubclassOf(typeof(TeamServerDriverFactory)))
                    {
                        ConstructorInfo info = type.GetConstructor(Type.EmptyTypes);
                        if (info != null){
                            try
                            {
                                // A failure while creating or registering one type is ignored so
                                // the scan can continue with the rest.
                                RegisterType(info);
                            }
                            catch
                            {
                                // Unable to register this factory
                            }
                        }
                    }
                }
            } catch
            {
            }
        }

        private void LoadFromInfoInRegistries(Notification notification)
        {
            RegistryKey key = Registry.LocalMachine;
            try
            {
                // OpenSubKey returns null when the key is missing, in which case nothing is
                // loaded.
                using (RegistryKey subKey = key.OpenSubKey(_registryKey))
                {
                    if (subKey != null)
                    {
                        int count = subKey.SubKeyCount;
                        if (count != 0)
                        {
                            String[] subKeys = subKey.GetSubKeyNames();
                            for (int i = 0; i < count; i++)
                            {
                                using (RegistryKey subKey2 = subKey.OpenSubKey(subKeys[i]))
                                {
                                    if (subKey2 != null)
                                    {
                                        string path = Convert.ToString(subKey2.GetValue(_pathValue));
                                        string factoryName = Convert.ToString(subKey2.GetValue(_factoryName));
                                        string fullName = Convert.ToString(subKey2.GetValue(_fullName));
                                        // A subkey is used only when it gives a full assembly name
                                        // or a path; a subkey with neither is skipped.
                                        if (!string.IsNullOrEmpty(fullName) || !string.IsNullOrEmpty(path))
                                        {
                                            // subKey2.Name is the full registry path of the
                                            // subkey; LoadFactory uses its last segment as the
                                            // class name when FactoryName is empty.
                                            LoadFactory(notification, subKey2.Name, path, factoryName, fullName);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            } catch
            {
                // Additional factories from registries are not processed; no other action is defined
            }
        }

        private void LoadFactory(Notification notification, string name, string path, string factoryName, string fullName)
        {
            Assembly assembly = null;
            try
            {
                // For example, a key path ending in \MyDriverFactory with no FactoryName value
                // looks for a type named MyDriverFactory.
                string factoryClassName = string.IsNullOrEmpty(factoryName) ?
                    name.Substring(name.LastIndexOf("\\") + 1) : factoryName;

                if (!string.IsNullOrEmpty(fullName))
                {
                    // Assembly.Load returns an assembly or throws, and an exception is reported by
                    // the catch below; so LoadFrom is reached only when no full name is given.
                    assembly = Assembly.Load(fullName);
                }
                if (assembly == null && !string.IsNullOrEmpty(path))
                {
                    assembly = Assembly.LoadFrom(path);
                }
                if (assembly != null)
                {
                    Type type = null;
                    Type[] types = assembly.GetTypes();
                    int len = types.Length;
                    // Matches by simple type name, ignoring namespace, and takes the first type
                    // that matches.
                    for (int index = 0; type == null && index < len; index++)
                    {
                        if (types[index].Name == factoryClassName)
                            type = types[index];
                    }
                    if (type != null)
                    {
                        ConstructorInfo info = type.GetConstructor(Type.EmptyTypes);
                        if (info != null)
                        {
                            // If the type is not a TeamServerDriverFactory, RegisterType's cast
                            // throws and the general catch reports the exception message.
                            RegisterType(info);
                        }
                        else{
                            notification.Message(Notification.MessageLevel.Error,
                                string.Format(CultureInfo.CurrentUICulture,
                                TeamServerSynchronizationResources.GetString("TeamServerDriverRegistry.WrongNameText"), factoryClassName));
                        }
                    }
                    else {
                        notification.Message(Notification.MessageLevel.Error,
                            string.Format(CultureInfo.CurrentUICulture,
                            TeamServerSynchronizationResources.GetString("TeamServerDriverRegistry.WrongNameText"), factoryClassName));
                    }
                }
            }
            catch (ReflectionTypeLoadException rlEx)
            {
                // Builds one message holding the loader's own message followed by each loader
                // exception on its own tab-indented line.
                StringBuilder sb = new StringBuilder();
                sb.Append(rlEx.Message);
                int len = rlEx.LoaderExceptions.Length;
                if (len > 0)
                {
                    sb.Append(":");
                    for (int i = 0; i < len; i++)
                    {
                        sb.AppendLine();
                        sb.Append("\t");
                        sb.Append(rlEx.LoaderExceptions[i].Message);
                    }
                }
                notification.Message(Notification.MessageLevel.Error, sb.ToString());
            }
            catch (Exception e)
            {
                notification.Message(Notification.MessageLevel.Error, e.Message);
            }
        }

        private void RegisterType(ConstructorInfo info)
        {
            // Invokes the public parameterless constructor; the cast throws when the type does not
            // derive from TeamServerDriverFactory.
            TeamServerDriverFactory factory = (TeamServerDriverFactory)info.Invoke(null);
            // The duplicate check relies on the factory's equality, so a second instance that
            // compares equal to a listed one is dropped.
            if (!_factories.Contains(factory))
            {
                if (factory.Name == "JavaRuleTeamServer")
                {
                    // A factory named JavaRuleTeamServer is inserted at index 0, ahead of the
                    // built-ins, so it is the first one name lookup finds under that name.
                    _factories.Insert(0, factory);
                }
                else
                {
                    _factories.Add(factory);
                }
            }
        }
        #endregion methods

        #region Properties

        /// <summary>
        /// Indicator to know if the driver page must be shown The driver page should 
        /// be shown conditioned only if there exist more than one TeamServerDriver.
        /// Otherwise this page is not shown.
        /// </summary>
        public bool MustShowPage
        {
            // The driver page is shown only when two or more factories are registered.
            get { return _factories.Count > 1; }
        }

        /// <summary>
        /// Get the count of driver registered with TSS
        /// </summary>
        public int Count
        {
            get { return _factories.Count; }
        }
        #endregion Properties

        /// <summary>
        /// Notification handler behind the default instance: it shows each message in a modal box
        /// whose icon follows the level, with Information used for any level other than Error and
        /// Warning.
        /// </summary>
        private static void Message(object sender, MessageEventArgs args)
        {
            MessageBoxIcon icn;
            switch (args.MessageLevel)
            {
                case Notification.MessageLevel.Error: icn = MessageBoxIcon.Error; break;
                case Notification.MessageLevel.Warning: icn = MessageBoxIcon.Warning; break;
                default: icn = MessageBoxIcon.Information; break;
            }
            MessageBox.Show(args.Message, string.Format(CultureInfo.CurrentUICulture, TeamServerSynchronizationResources.GetString("TeamServerDriverRegistry.TeamServerDriverLoaderErrorTitle")), MessageBoxButtons.OK, icn);
        }
    }
}
