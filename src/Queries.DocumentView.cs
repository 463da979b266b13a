namespace PELDEBEX.ServerCluster.Document
{
    public partial class Queries
    {
        /// <summary>
        /// Queries for the view entries of a document: its DocumentView rows and its
        /// DocumentRelation rows. Each Reset flags the rows removed, each Delete removes them.
        /// </summary>
        public class DocumentView
        {
            public static readonly string DocumentReset = @"
                UPDATE DocumentView SET IsRemoved = 1 WHERE DocumentId = @DocumentId
            ";

            public static readonly string DocumentDelete = @"
                DELETE FROM DocumentView WHERE DocumentId = @DocumentId
            ";

            public static readonly string DocumentRelationReset = @"
                UPDATE DocumentRelation SET IsRemoved = 1, RemoveTime = CURRENT_TIMESTAMP WHERE DocumentId = @DocumentId
            ";

            public static readonly string DocumentRelationDelete = @"
                DELETE FROM DocumentRelation WHERE DocumentId = @DocumentId
            ";
        }
    }
}
