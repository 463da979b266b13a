/*
 * SQL for reading the versions of a document, with or without beta versions, and for finding
 * versions that have comment text but no CommentId.
 */
namespace PELDEBEX.ServerCluster.Document
{
    public partial class Queries
    {
        public class DocumentVersion
        {
            /// <summary>
            /// Same filter as Queries.Document.GetFirstVersionIdQuery but without TOP 1, so every
            /// matching version comes back.
            /// </summary>
            public static readonly string Load = @"
                SELECT		* FROM [Version]
                WHERE	[DocumentId] = @DocumentId  AND [IsBeta] <> 1 AND [Prev] = '00000000-0000-0000-0000-000000000000'
            ";

            public const string VersionHasDescription = @"
                SELECT		*
                FROM		Version
                WHERE		Comment Is NOT Null AND Comment != '' AND CommentId IS NULL
            ";

            /// <summary>
            /// No beta or IsRemoved filter: every version row of the document is returned.
            /// </summary>
            public static readonly string LoadByDocumentId = @"
                SELECT		*
                FROM		Version
                WHERE		[DocumentId] = @DocumentId
            ";

            /// <summary>
            /// Returns non-beta versions only, oldest first by Created.
            /// </summary>
            public static readonly string VersionsFromDocumentIdQuery = @"
SELECT [Id],
    [Name],
    [PartNo],
    [Revision],
    [DocumentId],
    [Prev],
    [ParentId],
    [Children],
    [Comment],
    [CommentId],
    [Comparable],
    [BinaryFileId],
    [Size],
    [Extension],
    [SizeHigh],
    [SizeLow],
    [SourceFrom],
    [CheckoutTime],
    [CheckinTime],
    [IsRemoved],
    [IsBeta],
    [Created],
    [Creator],
    [LastModified],
    [Modifier] 
FROM
	dbo.[Version]
WHERE documentid = @DocumentId AND [IsBeta] <> 1
ORDER BY [Created]  Asc
            ";
        }
    }
}
