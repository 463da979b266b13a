using System;

namespace PELDEBEX.ServerCluster.Document
{
	/// <summary>
	/// The template of the documents of one file extension.
	/// </summary>
	public class DocumentTemplate
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
		public string Extension { get; set; }
		public Guid FolderId { get; set; }
	}
}
