using System;

namespace PELDEBEX.ServerCluster.Document
{
	/// <summary>
	/// The id and name of a document.
	/// </summary>
	public class DocumentShort
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
	}
}
