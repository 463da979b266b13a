/*
 * Finds a document template by file extension using a parameterized query, then either wraps it in
 * DocumentTemplateLong or deletes it.
 */
using PELDEBEX.ServerCluster.Database;

namespace PELDEBEX.ServerCluster.Document
{
	public class DocumentTemplateOps
	{
		public static DocumentTemplateLong Read(Access access, string ext)
		{
			return new DocumentTemplateLong { DocumentTemplate = LoadByExtension(access, ext) };
		}

		public static void Delete(Access access, string ext)
		{
			DocumentTemplate documentTemplate = LoadByExtension(access, ext);
			EntityDao<DocumentTemplate>.Delete(access, documentTemplate);
		}

		/// <summary>
		/// Read and Delete both use this lookup, so they act on the same row.
		/// </summary>
		private static DocumentTemplate LoadByExtension(Access access, string ext)
		{
			string query = Queries.DocumentTemplate.LoadByExtQuery;
			Parameters parameters = new Parameters();
			parameters.Add("@Extension", ext);
			return EntityDao<DocumentTemplate>.Load(access, query, parameters);
		}
	}
}
