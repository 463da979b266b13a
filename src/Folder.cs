using System;

namespace PELDEBEX.ServerCluster.Document
{
	/// <summary>
	/// A folder; a root is its own parent.
	/// </summary>
	public class Folder
	{
		public Guid Id { get; set; }
		public Guid ParentId { get; set; }
		public Guid OwnerId { get; set; }
		public string Name { get; set; }
	}
}
