using System;

namespace PELDEBEX.ServerCluster.Document
{
	/// <summary>
	/// A type of document.
	/// </summary>
	public class DocumentType
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
	}
}
