using System;

namespace PELDEBEX.ServerCluster.Document
{
	/// <summary>
	/// One stored index value of a document version.
	/// </summary>
	public class DocumentIndex
	{
		public Guid Id { get; set; }
		public Guid DocumentId { get; set; }
		public Guid VersionId { get; set; }
		public Guid IndexId { get; set; }
		public DateTime DateTimeValue { get; set; }
		public string TextValue { get; set; }
		public double NumberValue { get; set; }
	}
}
