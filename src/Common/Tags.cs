namespace PELDEBEX.ServerCluster.Common
{
	/// <summary>
	/// The names of the parameters of the queries.
	/// </summary>
	public class Tags
	{
		public const string DocumentId = "DocumentId";
		public const string ParentId = "ParentId";
		public const string BinaryFileId = "BinaryFileId";
		public const string DBIndexUpdate = "DBIndexUpdate";
		public const string UserId = "UserId";
	}
}
