/*
 * SQL for document categories: all non-removed ones, and the roots, which are their own parent;
 * ReadRoot does not filter on IsRemoved.
 */
namespace PELDEBEX.ServerCluster.Document
{
    public partial class Queries
    {
        public class DocumentCategory
        {
            public const string ReadAll = @"
                SELECT * FROM DocumentCategory WHERE IsRemoved = 0
            ";

            public const string ReadRoot = @"SELECT * FROM DocumentCategory WHERE ParentId = Id";
        }
    }
}
