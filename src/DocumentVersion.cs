using System;

namespace PELDEBEX.ServerCluster.Document
{
	/// <summary>
	/// Links a document to one of its versions.
	/// </summary>
	public class DocumentVersion
	{
		public Guid Id { get; set; }
		public Guid DocumentId { get; set; }
		public Guid VersionId { get; set; }
	}
}
