/*
 * Manages folder trees attached to entities through ItemRelation rows, and reads the documents
 * those folders hold. A folder whose ParentId equals its own Id is a root. Insert and
 * InsertRootFolder create folders together with their relations, and the read methods run the
 * Queries.Folder SQL. Move, MoveChildFolders and Delete rewrite ParentId values. Delete hands the
 * folder's documents and child folders to its parent before it flags the entity relation as
 * removed. Every method works through the caller's Access.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Logging;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Database;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Relation;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.ServerCluster.Document
{
    public class FolderOps
    {
        /// <summary>
        /// Created for the declaring type found by reflection; InsertRootFolder logs the owner type
        /// and each created folder at debug level.
        /// </summary>
        static readonly ILogger _log = AppLogger.CreateLogger(MethodBase.GetCurrentMethod()?.DeclaringType);

        public static IList<Object.Entity> LoadAllRelatedEntities(Access access, Guid folderId)
        {
            var relations = ItemRelationOps.LoadAll(access, ItemType.Folder, folderId);

            // Keeps only the left side (type and id) of each relation that ItemRelationOps.LoadAll
            // returns for the folder.
            return relations.Select(e => new Object.Entity(e.LeftType, e.LeftId)).ToList();
        }

        public static IList<Folder> ReadAll(Access access, Object.Entity entity)
        {
            var param = new Parameters();
            var query = Queries.Folder.ReadAllQuery;
            // The entity type is passed as its string form, to be compared with
            // ItemRelation.LeftType.
            param.Add("EntityType", entity.EntityType.ToString());
            param.Add("EntityId", entity.Id);

            return EntityDao<Folder>.LoadAll(access, query, param, 120);
        }

        public static FolderShort FolderRoot(Access access, Object.Entity entity)
        {
            var param = new Parameters();
            var query = Queries.Folder.FolderRootQuery;
            param.Add("EntityType", entity.EntityType.ToString());
            param.Add("EntityId", entity.Id);

            return EntityDao.Load<FolderShort>(access, query, param, 30);
        }

        public static IList<FolderShort> FoldersFromParentId(Access access, Guid parentId)
        {
            var param = new Parameters();
            var query = Queries.Folder.FoldersFromParentIdQuery;
            param.Add("ParentId", parentId);

            return EntityDao.LoadAll<FolderShort>(access, query, param, 120);
        }

        public static IList<DocumentMid> DocumentsFromEntity(Access access, Object.Entity entity)
        {
            var param = new Parameters();
            var query = Queries.Folder.DocumentsFromEntityQuery;
            param.Add("EntityType", entity.EntityType.ToString());
            param.Add("EntityId", entity.Id);
            var documents = EntityDao.LoadAll<DocumentMid>(access, query, param, 120);

            // ToDictionary throws ArgumentException if the list holds one Id twice. The dictionary
            // shares its objects with the returned list, so setting TaskId below changes the
            // list's entries.
            var documentDic = documents.ToDictionary(e => e.Id);
            query = Queries.Folder.LoadDocumentTaskIdsFromEntityQuery;
            param = new Parameters();
            param.Add("EntityType", entity.EntityType.ToString());
            param.Add("EntityId", entity.Id);
            access.Query(query, param, 30);
            IDictionary<Guid, Guid> taskIds = new Dictionary<Guid, Guid>();
            // Reads the rows of the query just run from the connection's ADOReader and disposes
            // the reader afterwards. When one document has several task rows, the last one read
            // wins.
            using (IDataReader reader = access.Connection.ADOReader)
            {
                while (reader.Read())
                {
                    var docId = (Guid)reader["DocumentId"];
                    var taskId = (Guid)reader["TaskId"];
                    taskIds[docId] = taskId;
                }
            }

            foreach (var id in taskIds.Keys)
            {
                // The indexer throws KeyNotFoundException for a task's document that the first
                // query did not return.
                documentDic[id].TaskId = taskIds[id];
            }

            return documents;
        }

        public static IList<Document> DocumentsFromFolderId(Access access, Guid folderId)
        {
            var param = new Parameters();
            var query = Queries.Folder.DocumentsFromFolderIdQuery;
            param.Add("FolderId", folderId);

            return EntityDao<Document>.LoadAll(access, query, param, 120);
        }

        public static Guid Insert(Access access, Folder folder, Object.Entity entity)
        {
            // The folder row is inserted first because the relation needs its generated Id.
            folder.Id = EntityDao<Folder>.Insert(access, folder);
            var relation = new ItemRelation(entity.EntityType, entity.Id, ItemType.Folder, folder.Id);
            EntityDao<ItemRelation>.Insert(access, relation);
            return folder.Id;
        }

        public static Guid InsertRootFolder(Access access, Object.Entity owner, Object.Entity entity)
        {
            // A Workgroup owner uses its own Id, and a System owner uses the Id of the user found
            // for that contact. Any other type, or no user found, leaves Guid.Empty and takes the
            // single-folder branch below.
            Guid ownerId = Guid.Empty;
            if (owner.EntityType == EntityType.Workgroup)
                ownerId = owner.Id;
            else if (owner.EntityType == EntityType.System)
            {
                var user = UserOps.UserFromSystemContactId(access, owner.Id);
                if (user != null)
                    ownerId = user.Id;
            }

            _log.LogDebug("Owner type: {0}", owner.EntityType);
            if (ownerId != Guid.Empty)
            {
                var categories = DocumentCategoryOps.ReadAll(access);

                var folders = new Folder[categories.Count];
                Hashtable categoryPositions = new Hashtable();
                Guid rootId = Guid.Empty;
                // First pass: one folder per category, each inserted and related to the entity,
                // with the category's array position recorded under the category Id.
                for (var i = 0; i < categories.Count; i++)
                {
                    categoryPositions[categories[i].Id] = i;
                    folders[i] = new Folder();
                    folders[i].OwnerId = ownerId;
                    folders[i].Name = categories[i].CategoryName;
                    folders[i].Id = Insert(access, folders[i], entity);
                    _log.LogDebug($"{folders[i].Name}({folders[i].Id}) is created");
                }
                // Second pass, run once all Ids exist: each folder's parent is the folder built
                // from its category's parent. For example, categories A (parent A) and B (parent
                // A) give f0 and f1; f0.ParentId = f0.Id marks the root and f1.ParentId = f0.Id. A
                // ParentId not among the categories makes the Hashtable return null, and the int
                // cast then throws.
                for (var i = 0; i < categories.Count; i++)
                {
                    int parentPos = (int)categoryPositions[categories[i].ParentId];
                    folders[i].ParentId = folders[parentPos].Id;
                    _log.LogDebug($"{folders[i].Name}({folders[i].Id}).ParentId = {folders[i].ParentId}");

                    EntityDao<Folder>.Update(access, folders[i]);
                    if (folders[i].ParentId == folders[i].Id)
                    {
                        rootId = folders[i].Id;
                    }
                }

                // Guid.Empty when no category is its own parent; when several are, the last one
                // wins.
                return rootId;
            }
            else
            {
                // Without an owner, one self-parented folder named Document is created. The Update
                // is needed because the Id is known only after Insert.
                Folder folder = new Folder();
                folder.Name = "Document";
                folder.OwnerId = ownerId;
                folder.Id = Insert(access, folder, entity);
                folder.ParentId = folder.Id;
                EntityDao<Folder>.Update(access, folder);
                return folder.Id;
            }
        }

        public static void Rename(Access access, Guid folderId, string newName)
        {
            Folder folder = EntityDao<Folder>.Read(access, folderId);
            folder.Name = newName;
            EntityDao<Folder>.Update(access, folder);
        }

        public static void Move(Access access, Guid folderId, Guid parentId)
        {
            // A folder that is its own parent counts as a root, so this case is refused rather
            // than written.
            if (folderId == parentId)
            {
                throw new ApplicationException("Folder and Parent Folder is same. Cannot be overlapped");
            }

            Folder folder = EntityDao<Folder>.Read(access, folderId);
            folder.ParentId = parentId;
            EntityDao<Folder>.Update(access, folder);
        }

        public static void MoveChildFolders( Access access, Guid srcParentId, Guid dstParentId)
        {
            Parameters param = new Parameters();
            string query = Queries.Folder.LoadChildFolders;
            param.Add("srcParentId", srcParentId);
            // Both parameters carry the source id, so the query's Id != @ParentId clause drops the
            // source row itself, which matters when the source is a self-parented root.
            param.Add("ParentId", srcParentId);
            var childFolders = EntityDao<Folder>.LoadAll(access, query, param, 120);

            foreach (var item in childFolders)
            {
                // Children updated before a match stay updated when this throws.
                if (item.Id == dstParentId)
                {
                    throw new ApplicationException("Folder and Parent Folder is same. Cannot be overlapped");
                }
                item.ParentId = dstParentId;
                EntityDao<Folder>.Update(access, item);
            }
        }

        public static void Delete(Access access, Guid folderId, Object.Entity entity)
        {
            Folder folder = EntityDao<Folder>.Read(access, folderId);
            // A root, recognized by pointing at itself, cannot be deleted.
            if (folder.ParentId == folderId)
            {
                throw new CoreException(ErrorCode.CONTAINS_FOLDERS);
            }
            // Documents and child folders move to the parent first, and only then is the entity
            // relation flagged removed. The Folder row itself is not changed here.
            DocumentOps.Move(access, folderId, folder.ParentId);
            MoveChildFolders(access, folderId, folder.ParentId);

            ItemRelation relation =
                ItemRelationOps.Load(access, entity.EntityType, entity.Id, ItemType.Folder, folder.Id);
            if (relation != null)
            {
                relation.IsRemoved = true;
                EntityDao<ItemRelation>.Update(access, relation);
            }
        }
    }
}
