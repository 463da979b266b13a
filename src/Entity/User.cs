using System;

namespace PELDEBEX.ServerCluster.Entity
{
	/// <summary>
	/// A user of the program and the contact that stands for it.
	/// </summary>
	public class User
	{
		public Guid Id { get; set; }
		public Guid ContactId { get; set; }
	}
}
