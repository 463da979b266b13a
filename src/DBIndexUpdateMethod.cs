namespace PELDEBEX.ServerCluster.Document
{
	/// <summary>
	/// How the index of a document is updated.
	/// </summary>
	public enum DBIndexUpdateMethod
	{
		Y,
		I
	}
}
