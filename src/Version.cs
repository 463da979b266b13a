/*
 * Holds one version row, which DataBroker fills by column name, reading Status from the text of
 * its enum name.
 */
using System;

namespace PELDEBEX.ServerCluster.Document
{
	/// <summary>
	/// One version of a document.
	/// </summary>
	public class Version
	{
		public Guid Id { get; set; }
		public Guid DocumentId { get; set; }
		public string Label { get; set; }
		public DateTime CreatedOn { get; set; }
		public Guid CommentId { get; set; }
		public Guid CheckInUserId { get; set; }
		public long Size { get; set; }
		public Guid BinaryFileId { get; set; }
		public VersionStatus Status { get; set; }
	}
}
