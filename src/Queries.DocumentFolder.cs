/*
 * Loads the single link row between one document and one folder, matched on both ids through named
 * parameters.
 */
namespace PELDEBEX.ServerCluster.Document
{
    public partial class Queries
    {
        public class DocumentFolder
        {
            public static readonly string Load = @"
                SELECT		*
                FROM		DocumentFolder
                WHERE		DocumentId = @DocumentId AND FolderId = @FolderId
            ";
        }
    }
}
