/*
 * Manages the records that link a document to its versions, each found by a document id and
 * version id pair. Every method fills named query parameters and hands a stored query to
 * EntityDao. The update and delete methods first look up the link through
 * LoadByDocumentIdAndVersionId and skip the write when that returns null. No state is kept between
 * calls.
 */
using System;
using PELDEBEX.ServerCluster.Database;
using System.Collections.Generic;

namespace PELDEBEX.ServerCluster.Document
{
    public class DocumentVersionOps
    {
        public static IList<Version> VersionsFromDocumentId(Access access, Guid documentId)
        {
            Parameters parameters = new Parameters();
            string query = Queries.DocumentVersion.VersionsFromDocumentIdQuery;
            parameters.Add("@DocumentId", documentId);
            // This loads Version entities, not link records, so callers get the versions attached
            // to the document.
            return EntityDao<Version>.LoadAll(access, query, parameters);
        }
        public static void DeleteFromDocumentIdVersionId(Access access, Guid documentId, Guid versionId)
        {
            DocumentVersion documentVersion = LoadByDocumentIdAndVersionId(access, documentId, versionId);
            // A missing link means nothing happens, so repeating the delete has no effect.
            if (documentVersion != null)
            {
                EntityDao<DocumentVersion>.Delete(access, documentVersion);
            }
        }
        public static void DeleteFromDocumentId(Access access, Guid documentId)
        {
            Parameters parameters = new Parameters();
            string query = Queries.DocumentVersion.LoadByDocumentId;
            parameters.Add("@DocumentId", documentId);
            // Each link is deleted one at a time; a document with no versions runs the loop zero
            // times.
            foreach (DocumentVersion documentVersion in EntityDao<DocumentVersion>.LoadAll(access, query, parameters))
            {
                EntityDao<DocumentVersion>.Delete(access, documentVersion);
            }
        }
        public static DocumentVersion LoadByDocumentIdAndVersionId(Access access, Guid documentId, Guid versionId)
        {
            Parameters parameters = new Parameters();
            string query = Queries.DocumentVersion.Load;
            parameters.Add("@DocumentId", documentId);
            parameters.Add("@VersionId", versionId);
            return EntityDao<DocumentVersion>.Load(access, query, parameters);
        }
        public static void Update(Access access, Guid documentId, Guid oldVersionId, Guid newVersionId)
        {
            DocumentVersion documentVersion = LoadByDocumentIdAndVersionId(access, documentId, oldVersionId);
            if (documentVersion != null)
            {
                // The existing link is repointed and saved again rather than deleted and
                // recreated; an absent old pair writes nothing.
                documentVersion.VersionId = newVersionId;
                EntityDao<DocumentVersion>.Update(access, documentVersion);
            }
        }
        public static void Delete(Access access, Guid documentId, Guid versionId)
        {
            // Uses the same lookup-then-delete path as DeleteFromDocumentIdVersionId.
            DocumentVersion documentVersion = LoadByDocumentIdAndVersionId(access, documentId, versionId);
            if (documentVersion != null)
            {
                EntityDao<DocumentVersion>.Delete(access, documentVersion);
            }
        }
    }
}
