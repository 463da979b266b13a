using System;

namespace PELDEBEX.ServerCluster.Document
{
	/// <summary>
	/// The id and name of a folder; the queries give them as Id or FolderId, Name or FolderName.
	/// </summary>
	public class FolderShort
	{
		public Guid FolderId { get; set; }
		public string Name { get; set; }
		public Guid Id { get { return FolderId; } set { FolderId = value; } }
		public string FolderName { get { return Name; } set { Name = value; } }
	}
}
