/*
 * Finds document templates by file extension; the query does not limit how many templates may
 * share one extension.
 */
namespace PELDEBEX.ServerCluster.Document
{
    public partial class Queries
    {
        public class DocumentTemplate
        {
            public static readonly string LoadByExtQuery = @"
                SELECT		*
                FROM		DocumentTemplate
                WHERE		Extension = @Extension
            ";
        }
    }
}
