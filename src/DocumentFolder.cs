using System;

namespace PELDEBEX.ServerCluster.Document
{
	/// <summary>
	/// Links a document to a folder.
	/// </summary>
	public class DocumentFolder
	{
		public Guid Id { get; set; }
		public Guid DocumentId { get; set; }
		public Guid FolderId { get; set; }
	}
}
