using System;
using System.Collections.Generic;
using System.IO;
using PELDEBEX.ServerCluster.Database;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Relation;
using SqlServer;
using Xunit;

// Access.Factory and Access.ConnectionString are set once for the whole program, so the tests,
// each on a database of its own, run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ServerCluster.Tests
{
	/// <summary>
	/// Gives each test a new database file on the SQL Server stand-in, made from the schema, with
	/// an open Access, as a calling program sets them up.
	/// </summary>
	public abstract class DatabaseTest : IDisposable
	{
		private readonly string file = Path.Combine(Path.GetTempPath(), $"ServerCluster-{Guid.NewGuid()}.db");
		protected readonly Access access;
		protected readonly Guid userId = Guid.NewGuid();

		protected DatabaseTest()
		{
			Access.Factory = SqlServerFactory.Instance;
			Access.ConnectionString = $"Data Source={file};Pooling=False";
			access = Access.NewAccess("Test");
			access.ExecuteCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Database", "ServerCluster.sql")), null);
		}

		public void Dispose()
		{
			access.Dispose();
			File.Delete(file);
		}

		protected static Parameters With(params object[] namesAndValues)
		{
			Parameters parameters = new Parameters();
			for (int i = 0; i < namesAndValues.Length; i += 2)
				parameters.Add((string)namesAndValues[i], namesAndValues[i + 1]);
			return parameters;
		}

		protected long Count(string query, params object[] namesAndValues)
		{
			return EntityDao.Load<long>(access, query, With(namesAndValues));
		}

		/// <summary>
		/// A category root "Documents" with the children "Contracts" (with "Signed") and "Invoices".
		/// </summary>
		protected DocumentCategory NewCategories()
		{
			DocumentCategory root = DocumentCategoryOps.InsertRoot(access, new DocumentCategory { CategoryName = "Documents" });
			Guid contracts = EntityDao<DocumentCategory>.Insert(access, new DocumentCategory { ParentId = root.Id, CategoryName = "Contracts" });
			EntityDao<DocumentCategory>.Insert(access, new DocumentCategory { ParentId = contracts, CategoryName = "Signed" });
			EntityDao<DocumentCategory>.Insert(access, new DocumentCategory { ParentId = root.Id, CategoryName = "Invoices" });
			return root;
		}

		/// <summary>
		/// A root folder "Document" of the entity, as any owner but a workgroup gets it.
		/// </summary>
		protected Guid NewRoot(Entity entity)
		{
			return FolderOps.InsertRootFolder(access, new Entity(EntityType.User, Guid.NewGuid()), entity);
		}

		protected Guid NewFolder(Entity entity, Guid parentId, string name)
		{
			return FolderOps.Insert(access, new Folder { ParentId = parentId, Name = name }, entity);
		}

		/// <summary>
		/// Inserts a document with its first version into the folder, related to the owner.
		/// </summary>
		protected DocumentLong NewDocument(Guid folderId, Entity owner, Guid docTemplateId = default, Guid binaryFileId = default)
		{
			DocumentLong documentLong = new DocumentLong
			{
				Document = new Document { Name = "Lease.pdf", Size = 100, DocTemplateId = docTemplateId },
				FolderShort = new FolderShort { FolderId = folderId },
				ItemRelation = new List<ItemRelation> { new ItemRelation(owner.EntityType, owner.Id, ItemType.Document, Guid.Empty) }
			};
			return DocumentOps.Insert(access, userId, documentLong, new VersionRequest { VersionLabel = "1.0", BinaryFileId = binaryFileId });
		}

		/// <summary>
		/// A template whose folder is the given one; FindDocumentLink sees only links to it.
		/// </summary>
		protected Guid NewTemplate(Guid folderId, string extension = "pdf")
		{
			return EntityDao<DocumentTemplate>.Insert(access, new DocumentTemplate { Name = extension, Extension = extension, FolderId = folderId });
		}
	}
}
