using System;

namespace PELDEBEX.ServerCluster.Document
{
	/// <summary>
	/// What a caller asks of a new or checked-in version.
	/// </summary>
	public class VersionRequest
	{
		public Guid DocumentId { get; set; }
		public string VersionLabel { get; set; }
		public Guid CommentId { get; set; }
		public Guid BinaryFileId { get; set; }
		public bool CreateNewVersion { get; set; }
	}
}
