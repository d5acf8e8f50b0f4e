
/*
 * Declares two event-handler delegates, one for rule element deploying and one for deployed.
 */
namespace ILOG.Rules.TeamServer
{
public delegate void RuleElementDeployingEventHandler(object sender, RuleElementDeployingEventArgs e);
public delegate void RuleElementDeployedEventHandler(object sender, RuleElementDeployedEventArgs e);
}
