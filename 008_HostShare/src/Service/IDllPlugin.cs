namespace HostShare.Service
{
	/// <summary>
	/// A plug-in shipped as a .dll: PluginService.Scan creates it and, when a launcher is present,
	/// starts it.
	/// </summary>
	public interface IDllPlugin : IPlugIn
	{
		void OnStart();
	}
}
