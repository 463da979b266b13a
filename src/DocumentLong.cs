using System;
using System.Collections.Generic;
using PELDEBEX.ServerCluster.Relation;

namespace PELDEBEX.ServerCluster.Document
{
	/// <summary>
	/// A document with its folder, its relations and the binary file of its version.
	/// </summary>
	public class DocumentLong
	{
		public Document Document { get; set; }
		public FolderShort FolderShort { get; set; }
		public IList<ItemRelation> ItemRelation { get; set; }
		public Guid BinaryFileId { get; set; }
	}
}
