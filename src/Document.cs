using System;

namespace PELDEBEX.ServerCluster.Document
{
	/// <summary>
	/// A document; its versions are Version rows, its folders DocumentFolder rows.
	/// </summary>
	public class Document
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
		public long Size { get; set; }
		public DateTime CreatedOn { get; set; }
		public DateTime ModifiedOn { get; set; }
		public Guid VersionId { get; set; }
		public Guid LatestVersionId { get; set; }
		public int VersionCount { get; set; }
		public Guid CheckoutUserId { get; set; }
		public DateTime CheckoutDate { get; set; }
		public Guid TaskId { get; set; }
		public Guid DocTemplateId { get; set; }
		public Guid BinaryFileId { get; set; }
	}
}
