namespace ILOG.Rules.ExecutionServer.Xu
{
}
