/*
 * Runs one pass over the library against a database file: it deletes any earlier file, points
 * Access at it, runs the schema script, then chains the category, folder and document calls. Each
 * call uses ids or objects that an earlier step returned. All of them share the one Access opened
 * here, so they run on a single connection that closes when the using block ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PELDEBEX.ServerCluster.Database;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Relation;
using SqlServer;
using Version = PELDEBEX.ServerCluster.Document.Version;

namespace Example
{
	/// <summary>
	/// A caller of the library: it sets the database once, on the SQL Server stand-in, then keeps
	/// categories, a workgroup's folders and a document with its versions, printing each result.
	/// </summary>
	public class Program
	{
		public static void Main()
		{
			string file = Path.Combine(AppContext.BaseDirectory, "example.db");
			// File.Delete does nothing when the file is absent, and deleting it first leaves no
			// rows or tables from an earlier run.
			File.Delete(file);
			// Factory and ConnectionString are static and are read by the Access constructor, so
			// both must be set before NewAccess.
			Access.Factory = SqlServerFactory.Instance;
			Access.ConnectionString = $"Data Source={file}";
			using (Access access = Access.NewAccess("Example"))
			{
				// The whole script goes through as one command text with no parameters.
				access.ExecuteCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Database", "ServerCluster.sql")), null);

				DocumentCategory root = DocumentCategoryOps.InsertRoot(access, new DocumentCategory { CategoryName = "Documents" });
				foreach (string name in new[] { "Contracts", "Invoices" })
					EntityDao<DocumentCategory>.Insert(access, new DocumentCategory { ParentId = root.Id, CategoryName = name });
				Console.WriteLine($"Categories: {String.Join(", ", DocumentCategoryOps.ReadAll(access).Select(c => c.CategoryName))}");

				Guid workgroupId = Guid.NewGuid();
				Guid contactId = Guid.NewGuid();
				Parameters parameters = new Parameters();
				parameters.Add("Id", workgroupId);
				parameters.Add("ContactId", contactId);
				// The names are given bare, and CreateCommand adds '@' so that they match @Id and
				// @ContactId.
				access.ExecuteCommand("INSERT INTO Workgroup (Id, ContactId) VALUES (@Id, @ContactId)", parameters);
				Entity workgroup = new Entity(EntityType.Workgroup, workgroupId);
				FolderOps.InsertRootFolder(access, new Entity(EntityType.Workgroup, contactId), workgroup);
				FolderShort rootFolder = FolderOps.FolderRoot(access, workgroup);
				IList<FolderShort> folders = FolderOps.FoldersFromParentId(access, rootFolder.FolderId);
				// The doubled braces print literal braces, so a root R with children A and B
				// prints R/{A, B}.
				Console.WriteLine($"Workgroup folders: {rootFolder.Name}/{{{String.Join(", ", folders.Select(f => f.Name))}}}");

				Guid userId = Guid.NewGuid();
				// First throws when no child folder is named Contracts.
				DocumentLong documentLong = new DocumentLong
				{
					Document = new Document { Name = "Lease.pdf", Size = 1024 },
					FolderShort = folders.First(f => f.Name == "Contracts"),
					ItemRelation = new List<ItemRelation> { new ItemRelation(EntityType.Workgroup, workgroupId, ItemType.Document, Guid.Empty) }
				};
				DocumentOps.Insert(access, userId, documentLong, new VersionRequest { VersionLabel = "1.0", BinaryFileId = Guid.NewGuid() });
				Guid documentId = documentLong.Document.Id;
				Console.WriteLine($"Inserted {DocumentOps.ReadShort(access, documentId).Name} into {documentLong.FolderShort.Name}");

				Document document = DocumentOps.CheckOut(access, userId, Guid.NewGuid(), documentLong.Document);
				Console.WriteLine($"Checked out by {document.CheckoutUserId}, working version {document.VersionId}");
				DocumentOps.CheckIn(access, userId, new VersionRequest { DocumentId = documentId, VersionLabel = "2.0", CreateNewVersion = true });
				Console.WriteLine($"Checked in: {DocumentOps.Read(access, documentId).VersionCount} versions");

				// The using alias makes Version the document version rather than System.Version,
				// although both namespaces are imported.
				foreach (Version version in DocumentVersionOps.VersionsFromDocumentId(access, documentId))
					Console.WriteLine($"  version {version.Id}: binary file {version.BinaryFileId}, {version.Size} bytes");
			}
		}
	}
}
