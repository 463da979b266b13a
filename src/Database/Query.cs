namespace PELDEBEX.ServerCluster.Database
{
	/// <summary>
	/// Pieces of SQL text that the queries are built from.
	/// </summary>
	public class Query
	{
		public const string OPEN_PARENTHESIS = "(";
		public const string CLOSE_PARENTHESIS = ")";
	}
}
