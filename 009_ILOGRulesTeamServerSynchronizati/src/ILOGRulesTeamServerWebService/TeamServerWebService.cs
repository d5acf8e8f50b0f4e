using System.Xml.Serialization;
using System.ComponentModel.Design;
using System.Security.Cryptography.X509Certificates;
using System.Web.Services.Protocols;
using System.Web.Services;

namespace ILOG.Rules.TeamServer.Synchronization.ILOGRulesTeamServerWebService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void AddDocumentCompletedEventHandler(object sender, AddDocumentCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void CanUserAddItemsToDocLibCompletedEventHandler(object sender, CanUserAddItemsToDocLibCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    public delegate void CanUserCreateDocLibCompletedEventHandler(object sender, CanUserCreateDocLibCompletedEventArgs e);
}
