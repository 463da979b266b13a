/*
 * Holds the SQL text for documents. It covers lookups by binary file and by index, reads of
 * versions and of one user's relations, and updates of index values and reindex flags. Callers run
 * these statements with named parameters.
 */
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.ServerCluster.Document
{
    public partial class Queries
    {
        public class Document
        {
            /// <summary>
            /// Returns every column of each Document row that points at the given binary file;
            /// several rows may match.
            /// </summary>
            public static readonly string ReadDocumentByBinaryFileId = @"
                SELECT *
                FROM Document 
                WHERE BinaryFileId = @BinaryFileId
            ";

            /// <summary>
            /// Selects the open task (State 1 or 2) of one document.
            /// </summary>
            public static readonly string LoadDocumentTaskQuery = @"
                SELECT Id FROM ApplicationTask WHERE DocumentId = @DocumentId AND State IN (1, 2)
            ";

            /// <summary>
            /// Overwrites all three value columns of one DocumentIndexItem, so a caller must pass
            /// the values it keeps as well as the one it changes.
            /// </summary>
            public static string UpdateIndexFieldQuery = @"UPDATE  [dbo].[DocumentIndexItem]
                    SET 
                       [DateTimeValue] = @DateTimeValue
                      ,[TextValue] = @TextValue
                      ,[NumberValue] = @NumberValue
                     WHERE 
                        [Id] = @Id
                    ";

            public static string SetReIndexFlagQuery = @"UPDATE  [dbo].[Document]
                     SET  [ReIndexLevel] = @ReIndexLevel ,UpdateIndex=1
                     , LastModified=@LastModified, Modifier=@Modifier,[ProgressStatus]=@ProgressStatus
                     , Status = 3  ,  FinishedTime = @FinishedTime,    FinishedUserId = @FinishedUserId 
                     WHERE 
                        [Id] = @Id AND [LastModified] = @OldLastModified
                    ";

            public static string DocumentIndexItemLoadByIndexUpdateQuery = @"SELECT 
	                         [Id]
                            , [DocumentId]
                            , [VersionId]
                            , [IndexId]
                            , [DateTimeValue]
                            , [TextValue]
                            , [NumberValue]
                             FROM [dbo].[DocumentIndexItem] 
                            Where [IndexId] = @IndexId;
                            ";

            /// <summary>
            /// Picks one non-beta version of the document whose Prev equals the literal Guid. TOP 1
            /// without ORDER BY leaves the choice among several matching rows to the database.
            /// </summary>
            public static string GetFirstVersionIdQuery = @"
SELECT  TOP 1 
    [Id],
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
    [CheckoutTime] ,
    [CheckinTime] ,
    [IsRemoved],
    [IsBeta],
    [Created],
    [Creator],
    [LastModified],
    [Modifier]
    FROM  [Version]
WHERE [DocumentId]  = @DocumentId AND[IsBeta] <> 1 AND [Prev] = '00000000-0000-0000-0000-000000000000'
";

            /// <summary>
            /// A UNION of two document sets, with duplicates removed. The first set is documents
            /// whose template has an index definition with UsePropertyFormula = 1. The second is
            /// documents with no index item, or with an index definition modified after the
            /// document's LastModified. Both skip ReIndexLevel 3, and the explicit IS NULL test
            /// keeps documents whose ReIndexLevel is NULL.
            /// </summary>
            public static string GetAllRequireIndexDocumentIdsQuery = @"
SELECT 
    DISTINCT dbo.Document.Id FROM                
    dbo.Document LEFT JOIN                 dbo.IndexDefinition ON dbo.Document.DocTemplateId =  dbo.IndexDefinition.DocTemplateId 
WHERE
                      dbo.IndexDefinition.UsePropertyFormula =1 AND dbo.IndexDefinition.UsePropertyFormula IS NOT NULL
                 AND ( dbo.Document.ReIndexLevel IS NULL OR dbo.Document.ReIndexLevel <> 3 ) 
UNION 
SELECT
    DISTINCT dbo.Document.Id
FROM                         
    dbo.DocumentIndexItem Right OUTER JOIN
    dbo.Document ON dbo.DocumentIndexItem.DocumentId = dbo.Document.Id INNER JOIN
    dbo.DocumentTemplate ON dbo.Document.DocTemplateId = dbo.DocumentTemplate.Id LEFT JOIN 
    dbo.IndexDefinition as IndexDefinition ON dbo.DocumentIndexItem.IndexId = IndexDefinition.Id
WHERE     
    (dbo.DocumentIndexItem.Id IS NULL OR IndexDefinition.ModifiedTime > dbo.Document.LastModified)
AND( dbo.Document.ReIndexLevel IS NULL OR dbo.Document.ReIndexLevel <> 3 )

 ";

            /// <summary>
            /// Built once, when the class is initialized. EntityType.User is written in as a quoted
            /// literal, and the Database.Query parenthesis constants wrap the subquery that finds
            /// the user's non-removed RelationType 0 relations. The outer Document rows must also
            /// be non-removed.
            /// </summary>
            public static string LoadAllCheckedOutDocumentByUserIdQuery = $@"
SELECT  [Id]
      ,[State]
      ,[Name]
      ,[Number]
      ,[Description]
      ,[FileDescription]
      ,[PageCount]
      ,[FlagNo]
      ,[ProcessNo]
      ,[Category]
      ,[CategoryText]
      ,[DocTemplateId]
      ,[LastVersionId]
      ,[FinalVersionId]
      ,[ApprovedVersionId]
      ,[PdfId]
      ,[PdfStatus]
      ,[EditSchemaId]
      ,[EnableReset]
      ,[Flag]
      ,[UpdateIndex]
      ,[ProgressStatus]
      ,[Status]
      ,[FinishedTime]
      ,[FinishedUserId]
      ,[FrozenDocumentId]
      ,[ReIndexLevel]
      ,[IsRemoved]
      ,[RemoveTime]
      ,[Created]
      ,[Creator]
      ,[LastModified]
      ,[Modifier]
  FROM [dbo].[Document]
  WHERE Id IN {Database.Query.OPEN_PARENTHESIS}
SELECT DocumentId from DocumentRelation Where EntityType='{EntityType.User}' AND EntityID=@UserId and IsRemoved=0 and RelationType=0
{Database.Query.CLOSE_PARENTHESIS} AND IsRemoved=0";

            /// <summary>
            /// Uses the same subquery but returns every non-removed relation of those documents,
            /// including relations of other entities and other relation types.
            /// </summary>
            public static string LoadAllCheckOutDocumentRelationByUserIdQuery = $@"SELECT  [Id]
      ,[DocumentId]
      ,[EntityType]
      ,[EntityId]
      ,[RelationType]
      ,[IsRemoved]
      ,[RemoveTime]
      ,[Created]
      ,[Creator]
      ,[LastModified]
      ,[Modifier]
  FROM [dbo].[DocumentRelation]
  WHERE [DocumentId] IN {Database.Query.OPEN_PARENTHESIS}
SELECT DocumentId from DocumentRelation Where EntityType='{EntityType.User}' AND EntityID=@UserId and IsRemoved=0 and RelationType=0
{Database.Query.CLOSE_PARENTHESIS} AND IsRemoved=0";
        }
    }
}
