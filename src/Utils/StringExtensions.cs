using System;

namespace PELDEBEX.Utils.Common
{
	/// <summary>
	/// Comparisons of strings.
	/// </summary>
	public static class StringExtensions
	{
		/// <summary>
		/// Whether the two are equal under the invariant culture, ignoring case.
		/// </summary>
		public static bool EqualsInvariant(this string value, string other)
		{
			return String.Equals(value, other, StringComparison.InvariantCultureIgnoreCase);
		}
	}
}
