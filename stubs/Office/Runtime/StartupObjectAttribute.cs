namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
	public class StartupObjectAttribute { }
}
