/*
 * Reads document categories and copies their tree into folders for active Campaign, Launch, Lead
 * and Member rows. A root is a row whose ParentId equals its own Id. ReadRoot allows at most one
 * root, and InsertRoot creates it. SyncFolder uses GetLine and GetFullFolderName to turn each
 * non-root category into a slash-separated path. For each active entity, ParseLine then walks
 * those paths against the entity's folders and inserts any that are missing. All database work in
 * SyncFolder runs on a single Access that it opens and disposes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PELDEBEX.ServerCluster.Database;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.ServerCluster.Document
{
	/// <summary>
	/// Logic class that contains operations for related object.
	/// </summary>
	public class DocumentCategoryOps
	{
		/// <summary>
		/// Selects list of document categories.
		/// </summary>
		/// <param name="access">Database access.</param>
		/// <returns>List of document categories.</returns>
		public static IList<DocumentCategory> ReadAll(Access access)
		{
			// build the query
			string query = Queries.DocumentCategory.ReadAll;

			// run the query
			return EntityDao<DocumentCategory>.LoadAll(access, query);
		}

		/// <summary>
		/// Returns null when no root exists and the single root when there is one. If the query
		/// yields two or more rows it throws, so callers can rely on there being one tree.
		/// </summary>
		public static DocumentCategory ReadRoot(Access access)
		{
			string query = Queries.DocumentCategory.ReadRoot;
			IList<DocumentCategory> documentCategories = EntityDao<DocumentCategory>.LoadAll(access, query);
			if (documentCategories.Count == 0)
				return null;
			if (documentCategories.Count == 1)
				return documentCategories[0];
			throw new Exception("Has more than one document category root.");
		}

		/// <summary>
		/// Fails if a root already exists, so calling this twice throws rather than creating a
		/// second tree.
		/// </summary>
		public static DocumentCategory InsertRoot(Access access, DocumentCategory documentCategory)
		{
			DocumentCategory documentCategoryRoot = ReadRoot(access);
			if (documentCategoryRoot != null)
				throw new Exception("Document category root already created.");
			// The Id is only known once the insert returns, so both Id and ParentId are set to it
			// afterwards; the following Update stores the self-reference that marks the row as
			// root.
			documentCategory.ParentId = documentCategory.Id = EntityDao<DocumentCategory>.Insert(access, documentCategory);
			EntityDao<DocumentCategory>.Update(access, documentCategory);
			return documentCategory;
		}

		/// <summary>
		/// Mirrors each category path into the entity's folder tree. Segments that already exist
		/// are reused and missing ones are inserted under the current parent. Nothing happens when
		/// there are no lines or the entity has no root folder.
		/// </summary>
		private static void ParseLine(Access access, Object.Entity entity, Guid ownerId, IList<string> lines)
		{
			if (lines.Count == 0)
				return;
			IList<Folder> folders = FolderOps.ReadAll(access, entity);
			Folder folderRoot = folders.FirstOrDefault(folder => folder.ParentId == folder.Id);
			if (folderRoot == null)
				return;
			// Maps a parent folder id to its child folders, so each path segment is looked up in
			// memory instead of with another query.
			IDictionary<Guid, IList<Folder>> folderCache = new Dictionary<Guid, IList<Folder>>();
			foreach (Folder folder in folders)
			{
				if (folder.Id == folder.ParentId)//É a raiz.
					continue;
				IList<Folder> children;
				if (folderCache.TryGetValue(folder.ParentId, out children) == true)
				{
					children.Add(folder);
					continue;
				}
				children = new List<Folder> { folder };
				folderCache.Add(folder.ParentId, children);
			}
			foreach (string line in lines)
			{
				// A blank line ends processing of all remaining lines. Lines coming from GetLine
				// are never blank because GetLine already drops them.
				if (String.IsNullOrWhiteSpace(line) == true)
					return;
				// Both separators are accepted and empty segments are dropped, so "A//B/" yields
				// ["A", "B"].
				string[] parts = line.Split(new string[] { "\\", "/" }, StringSplitOptions.RemoveEmptyEntries);
				Guid folderParentId = folderRoot.Id;
				foreach (string part in parts)
				{
					IList<Folder> subFolders;
					// A parent with no children yet gets an empty list so that new folders can be
					// appended to it.
					if (folderCache.TryGetValue(folderParentId, out subFolders) == false)
					{
						subFolders = new List<Folder>();
						folderCache.Add(folderParentId, subFolders);
					}
					// Names are compared with EqualsInvariant. A match makes that folder the
					// parent for the next segment.
					Folder folderToCheck = subFolders.FirstOrDefault(folder => folder.Name.EqualsInvariant(part) == true);
					if (folderToCheck == null)
					{
						Folder folder = new Folder { Name = part, OwnerId = ownerId, ParentId = folderParentId };
						Guid folderId = FolderOps.Insert(access, folder, entity);
						// Caching the new folder lets later lines with the same prefix reuse it.
						// For example, "A/B" then "A/C" inserts A only once.
						subFolders.Add(folder);
						folderParentId = folderId;
						// A freshly inserted folder has no children, so it starts with an empty
						// list and becomes the parent of the next segment.
						folderCache.Add(folderId, new List<Folder>());
						continue;
					}
					folderParentId = folderToCheck.Id;
				}
			}
		}

		/// <summary>
		/// Builds the category paths once, then applies them to Campaign, Launch, Lead and Member
		/// rows in that order. Before each entity it reports the count already done out of the
		/// total. A cancelled token throws OperationCanceledException, which stops the run partway;
		/// folders inserted before that point are kept unless Access rolls them back.
		/// </summary>
		public static void SyncFolder(IProgress<AsyncRequestProgress> progress = null, CancellationToken token = default)
		{
			using (Access access = Access.NewAccess("SyncFolder"))
			{
				if (progress != null)
					progress.Report(new AsyncRequestProgress(AsyncRequestStatus.Information, 0, 100, "Carregando Configurações das Categorias..."));
				if (token.IsCancellationRequested == true)
					token.ThrowIfCancellationRequested();
				// The paths are computed once and shared by every entity, since the category tree
				// does not depend on the entity.
				IList<string> lines = GetLine(ReadAll(access));
				IList<OwnerEntity> campaigns = ReadOwnerEntity(access, EntityType.Campaign);
				if (progress != null)
					progress.Report(new AsyncRequestProgress(AsyncRequestStatus.Information, 0, 100, "Os Componentes das Campanhas..."));
				int total = campaigns.Count;
				int current = 0;
				foreach (OwnerEntity ownerEntity in campaigns)
				{
					if (progress != null)
						progress.Report(new AsyncRequestProgress(AsyncRequestStatus.Information, current++, total, "Os Componentes das Campanhas..."));
					if (token.IsCancellationRequested == true)
						token.ThrowIfCancellationRequested();
					Object.Entity entity = new Object.Entity { EntityType = EntityType.Campaign, Id = ownerEntity.Id };
					ParseLine(access, entity, ownerEntity.OwnerId, lines);
				}
				IList<OwnerEntity> launches = ReadOwnerEntity(access, EntityType.Launch);
				if (progress != null)
					progress.Report(new AsyncRequestProgress(AsyncRequestStatus.Information, 0, 100, "Os Componentes dos Lançamentos..."));
				total = launches.Count;
				current = 0;
				foreach (OwnerEntity ownerEntity in launches)
				{
					if (progress != null)
						progress.Report(new AsyncRequestProgress(AsyncRequestStatus.Information, current++, total, "Os Componentes dos Lançamentos..."));
					if (token.IsCancellationRequested == true)
						token.ThrowIfCancellationRequested();
					Object.Entity entity = new Object.Entity { EntityType = EntityType.Launch, Id = ownerEntity.Id };
					ParseLine(access, entity, ownerEntity.OwnerId, lines);
				}
				IList<OwnerEntity> leads = ReadOwnerEntity(access, EntityType.Lead);
				if (progress != null)
					progress.Report(new AsyncRequestProgress(AsyncRequestStatus.Information, 0, 100, "Os Componentes dos Melhores Lendas..."));
				total = leads.Count;
				current = 0;
				foreach (OwnerEntity ownerEntity in leads)
				{
					if (progress != null)
						progress.Report(new AsyncRequestProgress(AsyncRequestStatus.Information, current++, total, "Os Componentes dos Melhores Lendas..."));
					if (token.IsCancellationRequested == true)
						token.ThrowIfCancellationRequested();
					Object.Entity entity = new Object.Entity { EntityType = EntityType.Lead, Id = ownerEntity.Id };
					ParseLine(access, entity, ownerEntity.OwnerId, lines);
				}
				IList<OwnerEntity> members = ReadOwnerEntity(access, EntityType.Member);
				if (progress != null)
					progress.Report(new AsyncRequestProgress(AsyncRequestStatus.Information, 0, 100, "Os Componentes do Membro..."));
				total = members.Count;
				current = 0;
				foreach (OwnerEntity ownerEntity in members)
				{
					if (progress != null)
						progress.Report(new AsyncRequestProgress(AsyncRequestStatus.Information, current++, total, "Os Componentes do Membro..."));
					if (token.IsCancellationRequested == true)
						token.ThrowIfCancellationRequested();
					Object.Entity entity = new Object.Entity { EntityType = EntityType.Member, Id = ownerEntity.Id };
					ParseLine(access, entity, ownerEntity.OwnerId, lines);
				}
				if (token.IsCancellationRequested == true)
					token.ThrowIfCancellationRequested();
				if (progress != null)
					progress.Report(new AsyncRequestProgress(AsyncRequestStatus.Information, 100, 100, "Dados Carregados."));
			}
		}

		private static IList<OwnerEntity> ReadOwnerEntity(Access access, EntityType entityType)
		{
			// The enum value's name is used as the table name, so EntityType.Launch reads from
			// table Launch. Only rows with IsActive = 1 are synced.
			string query = String.Format("SELECT * FROM {0} where IsActive = 1;", entityType);
			access.Query(query, null, 30);
			return DataBroker.LoadList<OwnerEntity>(access);
		}

		private static IList<string> GetLine(IList<DocumentCategory> documentCategories)
		{
			IList<string> lines = new List<string>();
			// Lets GetFullFolderName find parents by Id. ToDictionary throws if two categories
			// share an Id.
			IDictionary<Guid, DocumentCategory> documentCategoryCache = documentCategories.ToDictionary(documentCategory => documentCategory.Id);
			foreach (DocumentCategory documentCategory in documentCategories)
			{
				string line = GetFullFolderName(documentCategoryCache, documentCategory);
				if (String.IsNullOrWhiteSpace(line) == true)
					continue;
				lines.Add(line);
			}
			return lines;
		}

		/// <summary>
		/// Builds the path from the category up to, but not including, the root. For example, with
		/// root R, A under R and B under A, B gives "A/B" and A gives "A".
		/// </summary>
		public static string GetFullFolderName(IDictionary<Guid, DocumentCategory> documentCategories, DocumentCategory documentCategory)
		{
			if (documentCategories == null)
				throw new ArgumentNullException(nameof(documentCategories));
			if (documentCategory == null)
				throw new ArgumentNullException(nameof(documentCategory));
			// The root has no path, and GetLine skips the null it returns here.
			if (documentCategory.Id == documentCategory.ParentId)//É a raiz.
				return null;
			DocumentCategory documentCategoryCurrent = documentCategory;
			string fullFolderName = documentCategoryCurrent.CategoryName;
			while (true)
			{
				// Throws KeyNotFoundException if a parent Id is not in the dictionary.
				DocumentCategory documentCategoryParent = documentCategories[documentCategoryCurrent.ParentId];
				if (documentCategoryParent.Id == documentCategoryParent.ParentId)
					break;
				fullFolderName = $"{documentCategoryParent.CategoryName}/{fullFolderName}";
				documentCategoryCurrent = documentCategoryParent;
			}
			return fullFolderName;
		}
	}
}
