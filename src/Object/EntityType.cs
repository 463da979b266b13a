namespace PELDEBEX.ServerCluster.Object
{
	/// <summary>
	/// The kinds of entity; Campaign, Launch, Lead and Member are also the names of their tables.
	/// </summary>
	public enum EntityType
	{
		Campaign,
		Launch,
		Lead,
		Member,
		Workgroup,
		System,
		User,
		DocumentLink
	}
}
