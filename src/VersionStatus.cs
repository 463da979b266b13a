namespace PELDEBEX.ServerCluster.Document
{
	/// <summary>
	/// The state of a version.
	/// </summary>
	public enum VersionStatus
	{
		Stable,
		Working,
		Replaced,
		Rejected
	}
}
