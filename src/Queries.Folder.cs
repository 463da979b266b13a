/*
 * Holds the SQL for folders and for the documents placed in them. Folders form trees through
 * ParentId, with a root pointing at itself, and the child listings exclude that self-link.
 * Entities own folders through ItemRelation rows with the entity on the left and the folder on the
 * right. The two document listings each UNION two near-identical derived queries that join
 * Document with its index items, template, index definitions and versions. Interpolated constants
 * are baked into the strings once, when the class is initialized.
 */
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.ServerCluster.Document
{
    public partial class Queries
    {
        /// <summary>
        /// In both document listings the two UNION branches match by column position and take their
        /// column names from the first branch. UNION removes only rows equal in every column, so a
        /// document whose branches differ, for example in Name, comes back twice. Their metadata
        /// strings join the template name, ' META SEPARATOR ', and the index item's number, date
        /// and text. A NULL date becomes '1900-01-01', and a NULL number becomes 0 or 1 depending
        /// on the expression. CONVERT to CHAR without a length pads to 30 characters, hence the
        /// LTRIM and RTRIM calls.
        /// </summary>
        public class Folder
        {
            /// <summary>
            /// DOC right-joins Document to DocumentIndexItem, giving one row per index item, or one
            /// NULL-filled row for a document without any; the INNER JOINs drop documents lacking a
            /// template or a DocumentOwner row. FileNameStructureValue needs a version whose name
            /// gives equal CHARINDEX results against FileNameStructure: 'ABC' with 'ABC' gives 1 =
            /// 1 and 'ABC' with 'XYZ' gives 0 = 0, so both are kept, while 'ABC' with 'ABCD' gives
            /// 1 = 0. Both nested scalar subqueries raise an error on more than one row. The outer
            /// WHERE keeps rows with no index items, or with TextValue equal to a non-empty
            /// FileNameStructureValue; otherwise any non-NULL TextValue passes.
            /// </summary>
            public static readonly string DocumentsFromEntityQuery = $@"
                SELECT
                    Id
                    ,DocumentNo
                    ,PrimaryVersionId AS 'VersionId'
                    ,Name
                    ,State
                    ,State
                    ,CASE (State)
                        WHEN 0 THEN 'Editing'
                        WHEN 1 THEN 'Review'
                        WHEN 2 THEN 'Approval'
                        WHEN 3 THEN 'Released'
                        ELSE ''
                        END AS StateText
                    ,Number DocumentNumber
                    ,RelatedObjects
                    ,RelatedObjectsCount
                    ,Created
                    ,Creator
                    ,LastModified
                    ,Modifier
                FROM
                    (
                    SELECT
                        dbo.Document.Id
                        ,dbo.Document.Name
                        ,dbo.Document.Number
                        ,dbo.Document.State
                        ,dbo.Document.DocumentNo
                        ,dbo.Document.PrimaryVersionId
                        ,dbo.DocumentIndexItem.TextValue,
                        dbo.CreateCsv
                        (
                            dbo.RelationInfo
                            (
                                {EntityType.DocumentLink}
                                ,dbo.DocumentTemplate.Name + ' META SEPARATOR ' + RTRIM
                                        (
                                            LTRIM(CONVERT(CHAR,
                                            IsNULL(dbo.DocumentIndexItem.NumberValue,0),128))+' '+
                                            (LTRIM(CONVERT(CHAR,
                                            IsNULL(dbo.DocumentIndexItem.DateTimeValue,'1900-01-01')
                                            ,120)))+' '+
                                            dbo.DocumentIndexItem.TextValue
                                        )
                                ,dbo.Document.Id
                                ,default
                            )
                        ) 'RelatedObjects'
                        ,dbo.DocumentCount
                        (
                            dbo.Document.Id
                            ,{EntityType.DocumentLink}
                        ) AS 'RelatedObjectsCount'
                        ,dbo.Document.Created
                        ,dbo.Document.Creator
                        ,dbo.Document.LastModified
                        ,dbo.Document.Modifier,
                        (
                            SELECT TOP(1)
                                IndexId
                            FROM
                                DocumentIndexItem
                            WHERE
                                DocumentId=dbo.Document.Id
                            ORDER BY
                                IndexId
                        )
                        AS NormalIndex,
                        (
                            SELECT
                                TextValue
                            FROM
                                DocumentIndexItem
                            Where
                                DocumentTemplate.Name =
                                CASE IndexDefinition.FormatType
                           		    WHEN 1 then 'GeneralIndex'
                           		    WHEN 2 then 'RelationType'
                           		    WHEN 3 then 'DocumentContact'
                           		    WHEN 4 then 'UseTypeMultipleTable'
                           		    WHEN 5 then 'UseTypeNumerationTable'
                           		    WHEN 6 then 'UseTypeFixedTable'
                           		    WHEN 7 then 'UseTypeFormulaTable'
                                    ELSE IndexDefinition.FormatType
                                END
                            AND
                                DocumentId = VersionInstances.DocumentId
                            AND
                                IndexDefinition.Id = DocumentIndexItem.IndexId
                            AND
                                EntityType = 'File'
                            AND
                                EntityId =
                                (
                                    SELECT
                                        Id
                                    FROM
                                        Version
                                    WHERE
                                        CHARINDEX(IndexDefinition.FileNameStructure, Version.Name, 1) = CHARINDEX(Version.Name, IndexDefinition.FileNameStructure, 1)
                                    AND
                                        Version.DocumentId = VersionInstances.DocumentId
                                )
                        ) 'FileNameStructureValue'
                        ,dbo.DocumentTemplate.Name + ' META SEPARATOR '
                        + RTRIM(LTRIM(CONVERT(CHAR,IsNULL(dbo.DocumentIndexItem.NumberValue
                            ,1), 128)))
                        + ' '
                        + RTRIM(LTRIM(CONVERT(CHAR, IsNULL(dbo.DocumentIndexItem.DateTimeValue
                            ,'1900-01-01'), 120)))
                        + ' '
                        + RTRIM(LTRIM(CONVERT(CHAR, IsNULL(dbo.DocumentIndexItem.TextValue
                            ,''), 128))) AS 'TypesLine'
                        ,DocumentOwnerItem.Id AS 'InternalPartnerCompanyId'
                        ,(
                            SELECT TOP(1)
                                CASE Count
                                    WHEN '1' THEN Name
                                    ELSE '(Multi-Revision)'
                                END
                            AS
                                Revision
                            FROM
                                Version
                            WHERE
                                DocumentId = VersionInstances.DocumentId
                            AND
                                IsBeta <> 1
                            AND
                                Prev = '{IdConstants.EmptyId}'
                        ) 'VersionText'
                    FROM
                        dbo.DocumentIndexItem
                    RIGHT OUTER JOIN
                        dbo.Document
                    ON
                        dbo.DocumentIndexItem.DocumentId = dbo.Document.Id
                    INNER JOIN
                        dbo.DocumentTemplate
                    ON
                        dbo.Document.DocTemplateId = dbo.DocumentTemplate.Id
                    LEFT JOIN
                        dbo.IndexDefinition
                    ON
                        dbo.DocumentIndexItem.IndexId = dbo.IndexDefinition.Id
                    LEFT OUTER JOIN
                    (
                        SELECT
                            COUNT(DocumentId) 'Count'
                            ,DocumentId
                        FROM
                            dbo.Version
                        WHERE
                            [Version].Prev = '{IdConstants.EmptyId}'
                        AND
                            ISBETA <>1
                        GROUP BY
                            DocumentId
                     ) AS VersionInstances
                    ON
                        dbo.Document.Id = VersionInstances.DocumentId
                    INNER JOIN
                        dbo.DocumentOwner
                    ON
                        dbo.Document.Id = dbo.DocumentOwner.DocumentId
                    LEFT OUTER JOIN
                        dbo.DocumentOwnerItem
                    ON
                        dbo.DocumentOwner.DocumentOwnerItemId = dbo.DocumentOwnerItem.Id
                    ) AS DOC
                WHERE
                    NormalIndex IS NULL
                OR
                    TextValue=CASE (ISNULL(FileNameStructureValue,''))
                                WHEN '' THEN TextValue
                                ELSE FileNameStructureValue
                              END
                UNION
                SELECT
                    Id
                    ,PartNo
                    , PrimaryVersionId AS VersionId
                    ,CASE
                        WHEN (NumberValue != '') THEN NumberValue
                        ELSE Name
                        END AS Name
                    ,State
                    ,State
                    ,CASE (State)
                        WHEN 0 THEN 'Editing'
                        WHEN 1 THEN 'Review'
                        WHEN 2 THEN 'Approval'
                        WHEN 3 THEN 'Released'
                        ELSE ''
                        END AS StateText
                    ,'' DocumentNumber
                    ,RelatedObjects
                    ,RelatedObjectsCount
                    ,Created
                    ,Creator
                    ,LastModified
                    ,Modifier
                FROM
                    (
                        SELECT
                            dbo.Document.Id
                            ,dbo.Document.Name
                            ,dbo.Document.PartNo
                            ,dbo.Document.State
                            ,dbo.Document.PrimaryVersionId
                            ,dbo.DocumentIndexItem.TextValue
                            ,dbo.DocumentIndexItem.NumberValue
                            ,dbo.CreateCsv
                            (
                                dbo.RelationInfo
                                (
                                    {EntityType.DocumentLink}
                                    ,dbo.DocumentTemplate.Name + ' META SEPARATOR ' + RTRIM(LTRIM
                                        (
                                            CONVERT(CHAR, IsNULL(dbo.DocumentIndexItem.NumberValue,0), 128)))
                                            +' ' +RTRIM(LTRIM(CONVERT(CHAR, IsNULL(dbo.DocumentIndexItem.DateTimeValue,'1900-01-01'), 120)))
                                            + ' ' +RTRIM(LTRIM(CONVERT(CHAR, IsNULL(dbo.DocumentIndexItem.TextValue,''), 128)))
                                    ,dbo.Document.Id
                                    ,default
                                )
                            ) 'RelatedObjects'
                            ,dbo.DocumentCount(dbo.Document.Id, 4) AS 'RelatedObjectsCount'
                            ,dbo.Document.Created
                            ,dbo.Document.Creator
                            ,dbo.Document.LastModified
                            ,dbo.Document.Modifier
                            ,(
                                SELECT TOP(1)
                                    IndexId
                                FROM
                                    DocumentIndexItem
                                WHERE
                                    DocumentId=dbo.Document.Id
                                ORDER BY
                                    IndexId
                            ) AS NormalIndex
                            ,(
                                SELECT TextValue
                                FROM
                                    DocumentIndexItem
                                WHERE
                                    DocumentTemplate.Name =
                                    CASE IndexDefinition.FormatType
                                        WHEN 1 then 'GeneralIndex'
                                        WHEN 2 then 'RelationType'
                                        WHEN 3 then 'DocumentContact'
                                        WHEN 4 then 'UseTypeMultipleTable'
                                        WHEN 5 then 'UseTypeNumerationTable'
                                        WHEN 6 then 'UseTypeFixedTable'
                                        WHEN 7 then 'UseTypeFormulaTable'
                                        ELSE IndexDefinition.FormatType
                                    END
                                AND
                                    DocumentId = VersionInstances.DocumentId
                                AND
                                    IndexDefinition.Id = DocumentIndexItem.IndexId
                                AND
                                    EntityType = 'File'
                                AND
                                    EntityId =
                                    (
                                        SELECT
                                            Id
                                        FROM
                                            Version
                                        WHERE
                                            CHARINDEX(IndexDefinition.FileNameStructure, Version.Name, 1) = CHARINDEX(Version.Name, IndexDefinition.FileNameStructure, 1)
                                        AND Version.DocumentId = VersionInstances.DocumentId
                                    )
                            ) 'FileNameStructureValue'
                            ,dbo.DocumentTemplate.Name+' META SEPARATOR '
                            +RTRIM(LTRIM(CONVERT(CHAR,IsNULL(dbo.DocumentIndexItem.NumberValue,1), 128))) + ' '
                            + RTRIM(LTRIM(CONVERT(CHAR,IsNULL(dbo.DocumentIndexItem.DateTimeValue,'1900-01-01'), 120)))+ ' '
                            + RTRIM(LTRIM(CONVERT(CHAR, IsNULL(dbo.DocumentIndexItem.TextValue,''), 128)))
                            AS 'TypesLine'
                            ,DocumentOwnerItem.Id -- debug null aja
                            AS 'InternalPartnerCompanyId'
                            ,(
                                SELECT TOP(1)
                                    CASE
                                        Count WHEN '1' THEN Name
                                        ELSE '(Multi-Revision)'
                                END 'Revision'
                                FROM
                                    Version
                                WHERE
                                    DocumentId=VersionInstances.DocumentId
                                AND
                                    IsBeta <> 1
                                AND
                                    Prev = '{IdConstants.EmptyId}'
                            ) 'VersionText'
                        FROM
                            dbo.DocumentIndexItem
                        RIGHT OUTER JOIN
                            dbo.Document
                        ON
                            dbo.DocumentIndexItem.DocumentId = dbo.Document.Id
                        INNER JOIN
                            dbo.DocumentTemplate
                        ON
                            dbo.Document.DocTemplateId = dbo.DocumentTemplate.Id
                        LEFT JOIN
                            dbo.IndexDefinition
                        ON
                            dbo.DocumentIndexItem.IndexId = dbo.IndexDefinition.Id
                        LEFT OUTER JOIN
                        (
                            SELECT
                                COUNT(DocumentId) 'Count'
                                ,DocumentId
                            FROM
                                dbo.Version
                            WHERE
                                [Version].Prev = '{IdConstants.EmptyId}'
                            AND
                                ISBETA<>1
                            GROUP BY
                                DocumentId
                        ) AS VersionInstances
                        ON
                            dbo.Document.Id = VersionInstances.DocumentId
                        INNER JOIN
                            dbo.DocumentOwner
                        ON
                            dbo.Document.Id = dbo.DocumentOwner.DocumentId
                        LEFT OUTER JOIN
                            dbo.DocumentOwnerItem
                        ON
                            dbo.DocumentOwner.DocumentOwnerItemId = dbo.DocumentOwnerItem.Id
                    ) AS DOC
                WHERE
                    (
                    NormalIndex IS NULL
                OR
                    TextValue = CASE (ISNULL(FileNameStructureValue,''))
                                    WHEN '' THEN TextValue
                                    ELSE FileNameStructureValue
                                END
                    )
            ";

            /// <summary>
            /// Finds tasks with State 1 or 2 on documents that the entity reaches through
            /// non-removed ItemRelation rows of the two quoted ItemType values. Joining
            /// DocumentRelation twice multiplies rows by the document's relation count, so a
            /// document and task pair can repeat. FolderOps.DocumentsFromEntity keeps the last
            /// TaskId it reads for each document.
            /// </summary>
            public static readonly string LoadDocumentTaskIdsFromEntityQuery = $@"
                    SELECT t.DocumentId,Id as TaskId FROM
                    (
                        SELECT
                            b.RightId as DocumentId,
                            a.LeftType,
                            a.LeftId,
                            a.RightType,
                            a.RightId,
                            a.IsRemoved
                        FROM
                            ItemRelation a
                        INNER JOIN
                            DocumentRelation b
                        ON a.RightId=b.DocumentId
                        AND (a.RightType = '{ItemType.DocumentLink}'
                        OR a.RightType = '{ItemType.DocumentUrl}')
                            ) t
                            inner join
                            ApplicationTask on t.DocumentId=ApplicationTask.DocumentId
                            inner join
                             DocumentRelation d on t.DocumentId=d.DocumentId
                            WHERE t.LeftType = @EntityType AND t.LeftId = @EntityId AND t.IsRemoved=0 and ApplicationTask.State in (1,2)            ";

            public static readonly string DocumentsFromFolderIdQuery = $@"SELECT
                    dbo.Document.Id
                    ,dbo.Document.DocumentNo
                    ,dbo.Document.PrimaryVersionId AS VersionId
                    ,CASE (dbo.Document.State)
                        WHEN 0 THEN 'Editing'
                        WHEN 1 THEN 'Review'
                        WHEN 2 THEN 'Approval'
                        WHEN 3 THEN 'Released'
                        ELSE ''
                        END AS StateText
                    ,dbo.Document.Name
                    ,dbo.Document.State
                    ,dbo.Document.State
                    ,EmailDocument.SentDate
                    ,EmailDocument.SenderEmail
                    ,dbo.Document.Number AS 'DocumentNumber'
                    ,dbo.Document.DocumentNo AS 'DocType'
                    ,dbo.PrefixChar((
                        SELECT
                            Count(DocumentId)
                        FROM
                            Version
                        WHERE
                            Version.DocumentId = [Document].Id
                        AND
                            IsBeta <>1) ,1) + CONVERT(varchar(max),(
                        SELECT
                            Count(DocumentId)
                        FROM
                            Version
                        WHERE
                            Version.DocumentId = [Document].Id
                        AND
                            IsBeta <>1))+''+dbo.PrefixChar((SELECT Count(DocumentId)
                        FROM
                         [Version]
                        WHERE [Version].DocumentId = [Document].Id
                        AND IsBeta <>1),2) 'VersionText'
                    ,dbo.CreateCsv
                        (dbo.RelationInfo (43, dbo.DocumentTemplate.Name + ' META SEPARATOR ' + RTRIM
                            ( LTRIM( CONVERT ( CHAR, IsNULL(dbo.DocumentIndexItem.NumberValue,1),128)))+' '+ RTRIM
                            ( LTRIM( CONVERT ( CHAR, IsNULL(dbo.DocumentIndexItem.DateTimeValue,'1900-01-01'),120)))+' '+ RTRIM
                            ( LTRIM( CONVERT ( CHAR, IsNULL(dbo.DocumentIndexItem.TextValue,''),128)))
                        -- Reza ditambah untuk hot fix agar nama file ada di typeLine
                        + CASE(ISNULL(dbo.DocumentTemplate.Extension,''))
                            WHEN '' THEN + ' META SEPARATOR ' + dbo.TemplateByDocId(dbo.Document.Id)
                        ELSE  + ' META SEPARATOR ' + dbo.TemplateByDocId(dbo.Document.Id)
                        + ' META SEPARATOR ' + (SELECT TOP(1) Name from [dbo].[VERSION] where  [Version].DocumentId = [Document].Id
                        AND IsBeta <>1 ORDER BY [Version].Created DESC)
                        END	,dbo.Document.Id ,default)) 'RelatedObjects'
                    ,dbo.DocumentCount (dbo.Document.Id ,43) AS 'RelatedObjectsCount'
                    ,dbo.Document.Created
                    ,dbo.Document.Creator
                    ,dbo.Document.LastModified
                    ,dbo.Document.Modifier
                FROM
                    dbo.DocumentIndexItem
                RIGHT OUTER JOIN
                    dbo.Document
                  ON
                    dbo.DocumentIndexItem.DocumentId = dbo.Document.Id
                INNER JOIN
                    dbo.DocumentTemplate
                  ON
                    dbo.Document.DocTemplateId = dbo.DocumentTemplate.Id
                LEFT JOIN
                    dbo.IndexDefinition
                  ON dbo.DocumentIndexItem.IndexId =dbo.IndexDefinition.Id -- dibikin left outer join akibat field templatename di Folder.back.cs
                INNER JOIN
                    dbo.DocumentFolder
                    ON dbo.Document.Id = dbo.DocumentFolder.DocumentId
                    LEFT JOIN dbo.EmailDocument
                    ON dbo.Document.Id = dbo.EmailDocument.DocumentId
                WHERE
                    ( dbo.DocumentFolder.FolderId=@FolderId )
                UNION
                SELECT
                    dbo.Document.Id
                    ,dbo.Document.DocumentNo
                    ,dbo.Document.PrimaryVersionId AS VersionId
                    ,CASE (dbo.Document.State)
                        WHEN 0 THEN 'Editing'
                        WHEN 1 THEN 'Review'
                        WHEN 2 THEN 'Approval'
                        WHEN 3 THEN 'Released'
                        ELSE ''
                    END AS StateText
                    ,CASE (dbo.DocumentIndexItem.NumberValue)
                        WHEN '' THEN dbo.Document.Name
                        ELSE dbo.DocumentIndexItem.NumberValue
                    END AS 'Name'
                    ,dbo.Document.State
                    ,dbo.Document.State
                    ,EmailDocument.SentDate SentDate
                    ,EmailDocument.[From] SenderEmail
                    ,'' 'DocumentNumber'
                    ,DocumentNo AS 'DocType'
                    ,dbo.PrefixChar((
                        SELECT
                            Count(DocumentId)
                        FROM
                            Version
                        WHERE
                            Version.DocumentId = [Document].Id
                        AND
                            IsBeta <>1)
                        ,1)
                    + CONVERT(varchar(max), (
                    SELECT
                        Count(DocumentId)
                    FROM
                        Version
                    WHERE
                        Version.DocumentId = [Document].Id
                    AND
                        IsBeta <>1))
                    + '' + dbo.PrefixChar((
                        SELECT
                            Count(DocumentId)
                        FROM
                         [Version]
                        WHERE
                            [Version].DocumentId = [Document].Id
                        AND
                            IsBeta <>1)
                        ,2) AS VersionText
                    ,dbo.CreateCsv
                    (dbo.RelationInfo
                    (43,
                        dbo.DocumentTemplate.Name+' META SEPARATOR '
                        +RTRIM(LTRIM(CONVERT(CHAR,IsNULL(dbo.DocumentIndexItem.NumberValue,1), 128)))+' '
                        +RTRIM(LTRIM(CONVERT(CHAR,IsNULL(dbo.DocumentIndexItem.DateTimeValue,'1900-01-01'), 120)))+' '
                        +RTRIM(LTRIM(CONVERT(CHAR, IsNULL(dbo.DocumentIndexItem.TextValue,''), 128)))
                        -- Reza ditambah untuk hot fix agar nama file ada di typeLine
                        +CASE(ISNULL(dbo.DocumentTemplate.Extension,''))
                            WHEN '' THEN ' META SEPARATOR ' + dbo.TemplateByDocId(dbo.Document.Id)
                            ELSE + ' META SEPARATOR ' + dbo.TemplateByDocId(dbo.Document.Id)
                                +' META SEPARATOR '
                                + ( SELECT TOP(1) Name from [dbo].[Version]
                                    where  [Version].DocumentId = [Document].Id
                                    AND IsBeta <>1 ORDER BY [Version].Created DESC)
                        END
                    ,dbo.Document.Id
                    ,default)) [RelatedObjects]
                    ,dbo.DocumentCount(dbo.Document.Id,43) AS 'RelatedObjectsCount'
                    ,dbo.Document.Created
                    ,dbo.Document.Creator
                    ,dbo.Document.LastModified
                    ,dbo.Document.Modifier
                FROM
                    dbo.DocumentIndexItem
                RIGHT OUTER JOIN
                    dbo.Document
                  ON
                    dbo.DocumentIndexItem.DocumentId = dbo.Document.Id
                INNER JOIN
                    dbo.DocumentTemplate
                  ON
                    dbo.Document.DocTemplateId = dbo.DocumentTemplate.Id
                LEFT JOIN
                    dbo.IndexDefinition
                ON
                    dbo.DocumentIndexItem.IndexId = dbo.IndexDefinition.Id
                INNER JOIN
                    dbo.DocumentFolder
                ON
                    dbo.Document.Id = dbo.DocumentFolder.DocumentId
                LEFT JOIN
                    dbo.EmailDocument
                ON
                    dbo.Document.Id = dbo.EmailDocument.DocumentId
                WHERE
                    (dbo.DocumentFolder.FolderId = @FolderId)
            ";
            /// <summary>
            /// Returns the document's DocumentFolder rows only where the folder is some template's
            /// FolderId and that template is the document's own DocTemplateId; links to other
            /// folders are not returned.
            /// </summary>
            public static readonly string FindDocumentLinkQuery = @"SELECT
                    dbo.DocumentFolder.DocumentId
                    ,dbo.DocumentFolder.FolderId
                    ,dbo.DocumentFolder.Created
                    ,dbo.DocumentFolder.Creator
                    ,dbo.DocumentFolder.LastModified
                    ,dbo.DocumentFolder.Modifier
                FROM
                    dbo.DocumentTemplate
                INNER JOIN
                    dbo.DocumentFolder
                ON
                    dbo.DocumentTemplate.FolderId = dbo.DocumentFolder.FolderId
                INNER JOIN
                    dbo.Document
                ON
                    dbo.DocumentFolder.DocumentId = dbo.Document.Id
                AND
                    dbo.Document.DocTemplateId = dbo.DocumentTemplate.Id
                WHERE
                    (dbo.DocumentFolder.DocumentId = @DocumentId)
            ";

            /// <summary>
            /// Returns root folders (Id equals ParentId, not removed) that are owned by a
            /// workgroup's ContactId and related to the entity on the left side of ItemRelation.
            /// MenuType is fixed at 0 here and at 1 in ReadAllQuery.
            /// </summary>
            public static readonly string FolderRootQuery = @"
                SELECT
                    f.Id
                    ,f.ParentId
                    ,f.Name
                    ,0 MenuType
                FROM
                    dbo.Workgroup w
                INNER JOIN
                    dbo.Folder f
                ON
                    f.OwnerId = w.ContactId
                INNER JOIN
                    dbo.ItemRelation EF
                ON
                    f.Id = EF.RightId
                WHERE
                    f.Id = f.ParentId
                AND
                    (EF.LeftType = @EntityType)
                AND
                    (EF.LeftId = @EntityId)
                AND
                    f.IsRemoved = 0
            ";

            public static readonly string FoldersFromParentIdQuery = @"
                SELECT Id AS FolderId
                    ,Name AS FolderName
                    ,0 AS MenuType
                FROM
                    Folder
                WHERE
                    Folder.ParentId = @ParentId
                AND
                    Folder.IsRemoved = 0
                AND
                    Folder.Id != @ParentId
            ";

            /// <summary>
            /// Same filter, with separate parameters for the parent to list and the Id to exclude;
            /// FolderOps.MoveChildFolders passes the source id for both.
            /// </summary>
            public static readonly string LoadChildFolders = @"
                SELECT * FROM Folder WHERE ParentId=@srcParentId
                AND IsRemoved = 0
                AND Folder.Id != @ParentId
            ";

            /// <summary>
            /// Text identical to LoadChildFolders, taking the same two parameters.
            /// </summary>
            public static readonly string LoadAllByFolderId = @"
                 SELECT * FROM Folder WHERE ParentId=@srcParentId
                AND IsRemoved = 0
                AND Folder.Id != @ParentId
            ";

            /// <summary>
            /// ChildCount counts the folder's non-removed direct children, excluding the folder
            /// itself. The query does not filter removed folders or removed relations.
            /// </summary>
            public static readonly string ReadAllQuery = @"
                SELECT
                    Folder.Id
                    ,Folder.ParentId
                    ,Folder.OwnerId
                    ,Folder.Name
                    ,Folder.Description
                    ,Folder.IsRemoved
                    ,Folder.Created
                    ,Folder.Creator
                    ,Folder.LastModified
                    ,Folder.Modifier
                    ,1 AS MenuType
                    ,(
                        SELECT
                            COUNT(*)
                        FROM
                            Folder SubFolder
                        WHERE
                            SubFolder.ParentId = Folder.Id
                        AND
                            Folder.Id <> SubFolder.Id
                        AND
                            SubFolder.IsRemoved = 0
                    ) ChildCount
                FROM
                    Folder AS Folder
                INNER JOIN
                    ItemRelation
                ON
                    Folder.Id = ItemRelation.RightId
                WHERE
                    (
                        (ItemRelation.LeftType=@EntityType)
                    AND
                        (ItemRelation.LeftId=@EntityId)
                    )";
        }
    }
}
