using System;
using PELDEBEX.ServerCluster.Database;

namespace PELDEBEX.ServerCluster.Entity
{
	/// <summary>
	/// Logic class that contains operations for related object.
	/// </summary>
	public class UserOps
	{
		/// <summary>
		/// The user whose contact this is, or null.
		/// </summary>
		public static User UserFromSystemContactId(Access access, Guid contactId)
		{
			Parameters parameters = new Parameters();
			parameters.Add("ContactId", contactId);
			return EntityDao<User>.Load(access, "SELECT * FROM [User] WHERE ContactId = @ContactId", parameters);
		}
	}
}
