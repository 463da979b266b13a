/*
 * Keeps the DocumentFolder rows that place a document in a folder: it loads one link by document
 * and folder id, and it adds, moves and deletes links. Insert and Update first walk each entity
 * related to the target folder and that entity's folders. They refuse the change if a link that
 * DocumentOps.FindDocumentLink returns for the document already points into one of those folders.
 * Update skips entities whose folders also include the old folder.
 */
using System;
using System.Linq;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Database;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Relation;

namespace PELDEBEX.ServerCluster.Document
{
    public class DocumentFolderOps
    {
        /// <summary>
        /// Returns whatever EntityDao.Load yields for the pair; Update and Delete treat a null
        /// result as meaning no link exists.
        /// </summary>
        public static DocumentFolder LoadByDocumentIdAndFolderId(Access access, Guid documentId, Guid folderId)
        {
            var parameters = new Parameters();
            var sql = Queries.DocumentFolder.Load;
            parameters.Add("DocumentId", documentId);
            parameters.Add("FolderId", folderId);
            return EntityDao<DocumentFolder>.Load(access, sql, parameters);
        }

        public static void Update(Access access, Guid documentId, Guid oldFolderId, Guid newFolderId)
        {
            var newItems = FolderOps.LoadAllRelatedEntities(access, newFolderId);
            foreach (var entity in newItems)
            {
                var newFolders = FolderOps.ReadAll(access, entity);
                // Only entities whose folder set lacks the old folder are checked, so a move among
                // one entity's own folders skips the duplicate test.
                if (newFolders.All(m => m.Id != oldFolderId))
                {
                    foreach (var link in DocumentOps.FindDocumentLink(access, documentId))
                    {
                        if (newFolders.Any(m => m.Id == link.FolderId))
                        {
                            throw new ApplicationException(
                                $"Document exists in multiple folders. (Document Id:{link.FolderId})");
                        }
                    }
                }
            }

            // If no link exists for the old folder, the method returns without writing and raises
            // no error.
            var documentFolder = LoadByDocumentIdAndFolderId(access, documentId, oldFolderId);
            if (documentFolder != null)
            {
                documentFolder.FolderId = newFolderId;
                EntityDao<DocumentFolder>.Update(access, documentFolder);
            }
        }

        public static void Insert(Access access, DocumentFolder documentFolder)
        {
            // Unlike Update there is no exemption, so any existing link into a folder of a related
            // entity blocks the insert before anything is written.
            var items = FolderOps.LoadAllRelatedEntities(access, documentFolder.FolderId);
            foreach (var entity in items)
            {
                var folders = FolderOps.ReadAll(access, entity);
                foreach (var link in DocumentOps.FindDocumentLink(access, documentFolder.DocumentId))
                {
                    if (folders.Any(m => m.Id == link.FolderId))
                    {
                        throw new ApplicationException(
                            $"Document exists in multiple folders. (Document Id:{link.FolderId})");
                    }
                }
            }

            EntityDao<DocumentFolder>.Insert(access, documentFolder);
        }

        public static void Delete(Access access, Guid documentId, Guid folderId)
        {
            var documentFolder = LoadByDocumentIdAndFolderId(access, documentId, folderId);
            if (documentFolder != null)
            {
                EntityDao<DocumentFolder>.Delete(access, documentFolder);
            }
        }
    }
}
