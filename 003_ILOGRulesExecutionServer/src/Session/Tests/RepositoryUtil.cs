/*
 * Builds a rule application repository on disk for unit tests. SetupRepository picks the base
 * directory, and DeploySystemDlls copies the runtime assemblies into its Private Assemblies
 * folder. DeployXOM separately places a model assembly under a ruleset path. Every assembly copy
 * made by DeploySystemDlls goes through CopyFileIfChanged, which skips a file when the destination
 * already looks up to date.
 */
using System;
using System.IO;

namespace ILOG.Rules.ExecutionServer.Session.Tests
{
    /// <summary>
    /// Set of methods to facilitate handling of rule application repository for unit tests
    /// </summary>
    public static class RepositoryUtil
    {
        public static string SetupRepository(string systemLibDir, string resLibDir, string workingDir,
            string testName, bool allInOneRepository)
        {
            // With allInOneRepository, every test shares workingDir; otherwise each test gets its
            // own subfolder, e.g. "C:\w" and "T1" give "C:\w\T1".
            string executionBase = workingDir
                                   + (allInOneRepository? "" : "\\" + testName);

            DeploySystemDlls(systemLibDir, resLibDir, executionBase + "\\Private Assemblies");
            return executionBase;
        }

        public static void CopyFileIfChanged(
            string privateAssemblyPath,
            string serviceDllName,
            string fromDir
            )
        {
            // Paths are joined by plain concatenation, so each DLL name passed in starts with a
            // backslash and fromDir must not end with one.
            string fullSrcPath = fromDir + serviceDllName;
            string fullDestPath = privateAssemblyPath + serviceDllName;

            DateTime srcData = File.GetLastAccessTime(fullSrcPath);
            DateTime destData = File.GetCreationTime(fullDestPath);

            // Copies when the destination is missing or was created before the source was last
            // accessed; overwrite is enabled, so an older copy is replaced.
            if (!File.Exists(fullDestPath) || DateTime.Compare(destData, srcData) < 0)
            {
                File.Copy(fullSrcPath, fullDestPath, true);
            }
        }

        public static void DeploySystemDlls(string systemLibDir, string resLibDir, string privateAssemblyPath)
        {
            // CreateDirectory does nothing when the folder already exists, so repeated setups
            // reuse it.
            Directory.CreateDirectory(privateAssemblyPath);

            CopyFileIfChanged(privateAssemblyPath, @"\ILOG.Rules.ExecutionServer.SessionService.dll", resLibDir);
            CopyFileIfChanged(privateAssemblyPath, @"\ILOG.Rules.ExecutionServer.SessionContract.dll", resLibDir);
            CopyFileIfChanged(privateAssemblyPath, @"\ILOG.Rules.ExecutionServer.dll", resLibDir);

            CopyFileIfChanged(privateAssemblyPath, @"\ILOG.Rules.dll", systemLibDir);
            CopyFileIfChanged(privateAssemblyPath, @"\ILOG.Rules.RuleEngine.dll", systemLibDir);
            CopyFileIfChanged(privateAssemblyPath, @"\ILOG.J2CsMapping.dll", systemLibDir);

            CopyFileIfChanged(privateAssemblyPath, @"\Microsoft.Practices.EnterpriseLibrary.Common.dll", systemLibDir);
            CopyFileIfChanged(privateAssemblyPath, @"\Microsoft.Practices.ObjectBuilder.dll", systemLibDir);
            CopyFileIfChanged(privateAssemblyPath, @"\Microsoft.Practices.EnterpriseLibrary.Logging.dll", systemLibDir);
        }

        public static void DeployXOM(string repository, string ruleSetPath, string xomPath, string finalDllName)
        {
            // Forward slashes in the ruleset path become nested folders, e.g. "app/1.0" under
            // "C:\repo" becomes "C:\repo\app\1.0".
            string xomLibPath = repository + '\\' + ruleSetPath.Replace('/', '\\');

            Directory.CreateDirectory(xomLibPath);

            // Any IOException from the copy is ignored, so the method returns without reporting
            // whether the DLL was placed.
            try
            {
                File.Copy(xomPath, xomLibPath + '\\' + finalDllName, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
