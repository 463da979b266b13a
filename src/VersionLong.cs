namespace PELDEBEX.ServerCluster.Document
{
	/// <summary>
	/// A version, wrapped.
	/// </summary>
	public class VersionLong
	{
		public Version Version { get; set; }
	}
}
