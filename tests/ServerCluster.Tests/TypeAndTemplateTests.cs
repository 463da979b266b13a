/*
 * Checks the round trip of document types and the lookup and deletion of templates by file
 * extension, each on a new database.
 */
using System;
using PELDEBEX.ServerCluster.Database;
using PELDEBEX.ServerCluster.Document;
using Xunit;

namespace ServerCluster.Tests
{
	public class TypeAndTemplateTests : DatabaseTest
	{
		[Fact]
		public void DocumentTypesRoundTrip()
		{
			Guid id = DocumentTypeOps.Insert(access, new DocumentType { Name = "Contract" });
			DocumentTypeOps.Update(access, new DocumentType { Id = id, Name = "Lease" });
			Assert.Equal("Lease", DocumentTypeOps.Read(access, id).Name);
			Assert.Equal(id, Assert.Single(DocumentTypeOps.ReadAll(access)).Id);
			DocumentTypeOps.Delete(access, id);
			Assert.Empty(DocumentTypeOps.ReadAll(access));
		}

		[Fact]
		public void ReadOfAnEmptyOrUnknownIdThrows()
		{
			// An empty id has its own exception, apart from a well-formed id that matches no row.
			Assert.Throws<EntityKeyNullOrEmptyException>(() => DocumentTypeOps.Read(access, Guid.Empty));
			Assert.Throws<EntityNotFoundException>(() => DocumentTypeOps.Read(access, Guid.NewGuid()));
		}

		[Fact]
		public void TemplatesAreFoundAndDeletedByExtension()
		{
			// Each template gets a new random folder id; only the extensions matter here.
			Guid id = NewTemplate(Guid.NewGuid(), "docx");
			NewTemplate(Guid.NewGuid(), "xlsx");
			Assert.Equal(id, DocumentTemplateOps.Read(access, "docx").DocumentTemplate.Id);
			DocumentTemplateOps.Delete(access, "docx");
			// With no match, Read still gives a result, whose DocumentTemplate is null.
			Assert.Null(DocumentTemplateOps.Read(access, "docx").DocumentTemplate);
			// Deleting by extension leaves templates of other extensions in place.
			Assert.NotNull(DocumentTemplateOps.Read(access, "xlsx").DocumentTemplate);
		}
	}
}
