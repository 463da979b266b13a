namespace PELDEBEX.ServerCluster.Object
{
	/// <summary>
	/// The kinds of item that an entity can be related to.
	/// </summary>
	public enum ItemType
	{
		Document,
		Folder,
		DocumentLink,
		DocumentUrl
	}
}
