// SQL Server stand-in: a Microsoft.Data.Sqlite command that runs T-SQL after the two rewrites that
// SQLite needs, and no other translation.
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServer
{
	/// <summary>
	/// Drops the [dbo]. and dbo. prefixes, and turns a leading SELECT TOP n into SELECT ... LIMIT n.
	/// </summary>
	public class SqlServerCommand : SqliteCommand
	{
		private static readonly Regex Schema = new Regex(@"\[dbo\]\.|\bdbo\.", RegexOptions.IgnoreCase);
		private static readonly Regex Top = new Regex(@"^\s*SELECT\s+TOP\s*\(?\s*(\d+)\s*\)?", RegexOptions.IgnoreCase);

		public override string CommandText
		{
			get { return base.CommandText; }
			set { base.CommandText = value == null ? null : Rewrite(value); }
		}

		private static string Rewrite(string sql)
		{
			sql = Schema.Replace(sql, "");
			Match top = Top.Match(sql);
			if (top.Success == false)
				return sql;
			return "SELECT " + sql.Substring(top.Length).TrimEnd().TrimEnd(';') + " LIMIT " + top.Groups[1].Value;
		}
	}
}
