// Starts a team-server stand-in of its own, as the web server hosting a team server would: the
// SharePoint site or the Java team server, on 127.0.0.1, for one user, storing in a folder.
using System;
using System.Threading;

namespace ILOG.Rules.TeamServers.StandIns
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 5 || (args[0] != "sharepoint" && args[0] != "java"))
            {
                Console.Error.WriteLine("Usage: TeamServersHost.exe sharepoint|java <folder> <port> <user> <password>");
                return 1;
            }
            int port = int.Parse(args[2]);
            using (LocalHttpServer server = args[0] == "sharepoint"
                ? (LocalHttpServer)new SharePointTeamServer(args[1], args[3], args[4], port)
                : new JavaTeamServer(args[1], args[3], args[4], port))
            {
                SharePointTeamServer site = server as SharePointTeamServer;
                Console.WriteLine(site != null ? "SharePoint site (SiteURL): " + site.SiteUrl : "Java team server (TeamServerURL): " + ((JavaTeamServer)server).Url);
                Console.WriteLine("Folder: " + System.IO.Path.GetFullPath(args[1]));
                Console.WriteLine("Press Enter to stop.");
                // Without a console to read (started in the background), it serves until ended.
                if (Console.ReadLine() == null)
                {
                    Thread.Sleep(Timeout.Infinite);
                }
            }
            return 0;
        }
    }
}
