using System;

namespace PELDEBEX.ServerCluster.Document
{
	/// <summary>
	/// A document of a list, with its open task.
	/// </summary>
	public class DocumentMid
	{
		public Guid Id { get; set; }
		public Guid TaskId { get; set; }
	}
}
