using System;

namespace PELDEBEX.ServerCluster.Common
{
	/// <summary>
	/// Ids with a meaning of their own.
	/// </summary>
	public class IdConstants
	{
		public static readonly Guid EmptyId = Guid.Empty;
	}
}
