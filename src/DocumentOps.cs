/*
 * Keeps document records, their versions, folder links and item relations in step through
 * EntityDao and the sibling Ops classes, all sharing the caller's Access. A document's check-out
 * state lives on the Document row itself: CheckoutUserId, CheckoutDate and VersionId (the working
 * version) are set by CheckOut and cleared by CheckIn or UndoCheckOut, while LatestVersionId
 * points at the current stable version. The insert paths create the Document row first where its
 * id is needed, then the DocumentFolder link, then item relations whose RightId is the document.
 * Deletion never removes the Document row here; it drops folder links and view rows and flags the
 * item relations through ItemRelationOps.Update. The remaining members run named queries for
 * lookups, checked-out lists and search-index flags.
 */
using System;
using System.Collections.Generic;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Database;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Relation;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.ServerCluster.Document
{
    public class DocumentOps
	{
		/// <summary>
		/// Builds the short form from the full entity, copying only Id and Name.
		/// </summary>
		public static DocumentShort ReadShort(Access access, Guid documentId)
		{
			DocumentShort result = new DocumentShort();

			Document document = EntityDao<Document>.Read(access, documentId);
			result.Id = document.Id;
			result.Name = document.Name;
			return (result);
		}

		/// <summary>
		/// Creates a brand new document with one stable version, filed in documentLong.FolderShort
		/// and related through documentLong.ItemRelation; the same DocumentLong is returned with
		/// its Document.Id filled in.
		/// </summary>
		public static DocumentLong Insert(Access access, Guid userId, DocumentLong documentLong, VersionRequest verRequest)
		{
			Guid versionId;

			DateTime now = DateTime.UtcNow;

			//first insert the version
			Version version = new Version
			{
				Label = verRequest.VersionLabel,
				CreatedOn = now,
				CommentId = verRequest.CommentId,
				CheckInUserId = userId,
				Size = documentLong.Document.Size,
				BinaryFileId = verRequest.BinaryFileId,
				Status = VersionStatus.Stable
			};
			// The version is saved before the document exists, so it has no DocumentId yet; it is
			// filled in and saved again once the document id is known.
			versionId = EntityDao<Version>.Insert(access, version);

			documentLong.Document.CreatedOn = now;
			documentLong.Document.ModifiedOn = now;
			// An empty VersionId marks the document as not checked out; the new version becomes
			// the latest stable one.
			documentLong.Document.VersionId = Guid.Empty;
			documentLong.Document.LatestVersionId = versionId;
			documentLong.BinaryFileId = verRequest.BinaryFileId;
			documentLong.Document.BinaryFileId = verRequest.BinaryFileId;
			documentLong.Document.VersionCount = 1;
			Guid documentId = EntityDao<Document>.Insert(access, documentLong.Document);
			documentLong.Document.Id = documentId;
			version.DocumentId = documentId;
			EntityDao<Version>.Update(access, version);

			//link the folder and document
			DocumentFolder documentFolder = new DocumentFolder
			{
				DocumentId = documentId,
				FolderId = documentLong.FolderShort.FolderId
			};

			DocumentFolderOps.Insert(access, documentFolder);

			//link the ItemRelation to document
			foreach (var relation in documentLong.ItemRelation)
			{
				// Each relation supplied by the caller is pointed at the new document before being
				// saved, so callers set only the left side.
				relation.RightId = documentId;
			}

			ItemRelationOps.Insert(access, documentLong.ItemRelation);

			DocumentVersion docVerRelation = new DocumentVersion
			{
				DocumentId = documentId,
				VersionId = versionId
			};

			// The DocumentVersion row records the pairing separately from Version.DocumentId.
			EntityDao<DocumentVersion>.Insert(access, docVerRelation);
			return (documentLong);
		}


		/// <summary>
		/// Stamps ModifiedOn before saving; callers that write through EntityDao directly, such as
		/// CheckOut and UndoCheckOut, leave ModifiedOn unchanged.
		/// </summary>
		public static void Update(Access access, Document obj)
		{
			obj.ModifiedOn = System.DateTime.UtcNow;
			EntityDao<Document>.Update(access, obj);
		}

		/// <summary>
		/// Adds an extra folder link and relations to an already saved document. The folder link is
		/// only created when the pair is not already stored, but the relations in docLong are
		/// always inserted.
		/// </summary>
		public static void Link(Access access, DocumentLong docLong)
		{
			DocumentFolder docFolder = DocumentFolderOps.LoadByDocumentIdAndFolderId(access, docLong.Document.Id, docLong.FolderShort.FolderId);
			if (docFolder == null)
			{
				//link the folder and document
				DocumentFolder documentFolder = new DocumentFolder
				{
					DocumentId = docLong.Document.Id,
					FolderId = docLong.FolderShort.FolderId
				};

				DocumentFolderOps.Insert(access, documentFolder);
			}

			//link the ItemRelation to document
			foreach (var relation in docLong.ItemRelation)
				relation.RightId = docLong.Document.Id;

			ItemRelationOps.Insert(access, docLong.ItemRelation);
		}

		/// <summary>
		/// Moves the document's folder link from sourceFolder to docLong.FolderShort in place and
		/// hands the relation changes, with the previous owner, to ItemRelationOps.MoveSpecial.
		/// </summary>
		public static void MoveSpecial(Access access, DocumentLong docLong, Object.Entity origOwnerEntity, FolderShort sourceFolder)
		{
			DocumentFolderOps.Update(access, docLong.Document.Id, sourceFolder.FolderId, docLong.FolderShort.FolderId);

			//link the ItemRelation to document
			ItemRelationOps.MoveSpecial(access, docLong.ItemRelation, origOwnerEntity);
		}

		/// <summary>
		/// An empty Document.Id means the document is new and is saved first; a document that
		/// already has an id is only linked, keeping its stored timestamps and count. Either way a
		/// folder link and a single relation from the upload's author entity to the document are
		/// added.
		/// </summary>
		public static Guid Insert(Access access, Guid userId, DocumentLong document, FileUploadArgs fileUploadArgs)
		{
			if (document.Document.Id == Guid.Empty)
			{

				DateTime now = DateTime.UtcNow;

				document.Document.CreatedOn = now;
				document.Document.ModifiedOn = now;
				document.Document.VersionCount = 1;
				document.Document.Id = EntityDao<Document>.Insert(access, document.Document);
			}

			//link the folder and document
			DocumentFolder documentFolder = new DocumentFolder
			{
				DocumentId = document.Document.Id,
				FolderId = document.FolderShort.FolderId
			};

			DocumentFolderOps.Insert(access, documentFolder);

			ItemRelation[] relations =
			{
				new ItemRelation(fileUploadArgs.AuthorEntity.EntityType,
					fileUploadArgs.AuthorEntity.Id, ItemType.Document,
					document.Document.Id)
			};

			ItemRelationOps.Insert(access, relations);
			return (document.Document.Id);
		}

		/// <summary>
		/// Files a new document under a path of folder names below document.FolderShort, creating
		/// each missing level. For example, with names {"Reports","2024"} where "reports" exists
		/// under the start folder and "2024" does not, the first level reuses the stored "reports"
		/// folder and the second is created beneath it.
		/// </summary>
		public static Guid Insert(Access access, DocumentLong document, string[] folderNames, Object.Entity entity)
		{
			//loop and check if we at the folder level we want to insert into
			//if not then we need to create it
			Guid currentParentId = document.FolderShort.FolderId;
			string fName = document.FolderShort.Name;
			foreach(string folderName in folderNames)
			{
				var existingFolders = FolderOps.FoldersFromParentId(access, currentParentId);
				bool fFound = false;
				Guid fId = Guid.Empty;
				foreach(var folder in existingFolders)
				{
					// Matching ignores case; the loop does not stop on a match, so when several
					// children match, the last one listed wins.
					if( string.Compare( folder.Name, folderName, System.StringComparison.OrdinalIgnoreCase ) == 0 )
					{
						fFound = true;
						fId = folder.FolderId;
						// The folder's stored spelling is kept, so FolderShort shows "reports"
						// rather than the requested "Reports".
						fName = folder.Name;
					}
				}

				//we need to create a new folder last one
				if(fFound)
					currentParentId = fId;
				else
				{
					var folder = new Folder
					{
						Name = folderName,
						ParentId = currentParentId
					};

					// The new folder's id becomes the parent for the next name, so each later
					// level is created inside the one just made.
					currentParentId = FolderOps.Insert(access, folder, entity);
					fName = folderName;
				}
			}

			//fix the document long to point to the new folder
			document.FolderShort = new FolderShort { FolderId = currentParentId, Name = fName };

			//now insert the document
			DateTime now = DateTime.UtcNow;

			document.Document.CreatedOn = now;
			document.Document.ModifiedOn = now;
			document.Document.VersionCount = 1;
			// With an empty folderNames array the document goes straight into the starting folder.
			document.Document.Id = EntityDao<Document>.Insert(access, document.Document);

			//link the folder and document
			DocumentFolder documentFolder = new DocumentFolder
			{
				DocumentId = document.Document.Id,
				FolderId = document.FolderShort.FolderId
			};

			DocumentFolderOps.Insert(access, documentFolder);

			return (document.Document.Id);
		}

		/// <summary>
		/// Repoints every document filed under srcFolderId to dstFolderId, one
		/// DocumentFolderOps.Update per loaded row.
		/// </summary>
		public static void Move(Access access, Guid srcFolderId, Guid dstFolderId)
		{
			string query = Queries.Folder.LoadAllByFolderId;
			Parameters parameters = new Parameters();
			parameters.Add(Tags.ParentId, srcFolderId);
			parameters.Add("srcParentId", srcFolderId);
			var items = EntityDao<DocumentFolder>.LoadAll(access, query, parameters);

			foreach(var item in items)
			{
				item.FolderId = dstFolderId;
				DocumentFolderOps.Update(access, item.DocumentId, srcFolderId, dstFolderId);
			}
		}

		/// <summary>
		/// Ends a check-out by the same user and returns the id of the working version, which
		/// becomes LatestVersionId.
		/// </summary>
		public static Guid CheckIn(Access access, Guid userId, VersionRequest versionRequest)
		{
			//Read Document
			Document document = EntityDao<Document>.Read(access, versionRequest.DocumentId);
			if (document.CheckoutUserId != userId)
			{
				throw new System.ApplicationException("Document is not checked out by this user");
			}

			//save the version
			Guid versionId = document.VersionId;

			// With a new version, the working version takes the request's label and comment and
			// VersionCount grows by one. Otherwise the previous latest version is marked Replaced
			// and the working version inherits its label and comment, so the count stays the same.
			if (versionRequest.CreateNewVersion)
			{
				//update version to reflect the changes of the uploaded file
				Version version = EntityDao<Version>.Read(access, document.VersionId);
				version.Label = versionRequest.VersionLabel;
				version.CreatedOn = DateTime.UtcNow;
				version.CommentId = versionRequest.CommentId;
				// Size comes from the document, which the user-checked Update overload below
				// refreshes while the document is checked out.
				version.Size = document.Size;
				version.Status = VersionStatus.Stable;
				EntityDao<Version>.Update(access, version);

				document.VersionCount++;
			}
			else
			{
				//modify latest version metadata to reflect the current checkin action
				Version latestVersion = EntityDao<Version>.Read(access, document.LatestVersionId);
				latestVersion.Status = VersionStatus.Replaced;
				EntityDao<Version>.Update(access, latestVersion);

				//modify version to reflect the current state
				Version version = EntityDao<Version>.Read(access, document.VersionId);
				version.Label = latestVersion.Label;
				version.CreatedOn = DateTime.UtcNow;
				version.CommentId = latestVersion.CommentId;
				version.Size = document.Size;
				version.Status = VersionStatus.Stable;
				EntityDao<Version>.Update(access, version);
			}

			//remove the checkout stamps
			document.CheckoutUserId = Guid.Empty;
			document.CheckoutDate = DateTime.MinValue;
			// Clearing VersionId and CheckoutDate is what later code, such as CheckOut and
			// UndoCheckOut, reads as "not checked out".
			document.VersionId = Guid.Empty;
			document.LatestVersionId = versionId;

			Update(access, document);

			return (versionId);
		}

		/// <summary>
		/// Abandons a check-out: the working version is kept but labelled and marked Rejected, and
		/// LatestVersionId is left pointing at the last stable version.
		/// </summary>
		public static void UndoCheckOut(Access access, Guid userId, Guid documentId)
		{
			//Read Document
			Document document = EntityDao<Document>.Read(access, documentId);
			// Only the user who checked the document out may undo it; CheckoutDate marks a document
			// that is checked out.
			if (document.CheckoutDate == DateTime.MinValue || document.CheckoutUserId != userId)
			{
				throw new System.ApplicationException("Document is not checked out by this user");
			}

			//modify version to reflect the rejected file
			Version version = EntityDao<Version>.Read(access, document.VersionId);
			version.Label = "Rejected";
			version.CommentId = Guid.Empty;
			version.Status = VersionStatus.Rejected;
			EntityDao<Version>.Update(access, version);

			//remove the checkout stamps
			document.CheckoutUserId = Guid.Empty;
			document.CheckoutDate = DateTime.MinValue;
			document.VersionId = Guid.Empty;

			EntityDao<Document>.Update(access, document);
		}

		/// <summary>
		/// Only Size is taken from the incoming document; every other field keeps its stored value.
		/// The caller must hold the check-out, otherwise an ApplicationException is thrown.
		/// </summary>
		public static void Update(Access access, Guid userId, Document document)
		{
			//Read Document
			Document documentOld = EntityDao<Document>.Read(access, document.Id);
			if (documentOld.CheckoutUserId != userId)
			{
				throw new System.ApplicationException("Document cannot be updated unless checked out by the current user");
			}

			documentOld.Size = document.Size;
			Update(access, documentOld);
		}

		/// <summary>
		/// Loads the document and fills TaskId from a separate query, so callers get the linked
		/// task along with the row.
		/// </summary>
		public static Document Read(Access access, Guid documentId)
		{
			Document document = EntityDao<Document>.Read(access, documentId);

			string query = Queries.Document.LoadDocumentTaskQuery;
			Parameters parameters = new Parameters();

			parameters.Add(Tags.DocumentId, document.Id);
			document.TaskId = EntityDao.Load<Guid>(access, query, parameters);

			return (document);
		}

		/// <summary>
		/// Picks which version's binary file to return. For example, a user who has the document
		/// checked out and passes an empty versionId gets the working version's file, while any
		/// other user gets the LatestVersionId file; a non-empty versionId is used as given.
		/// </summary>
		public static DocumentLong Read(Access access, Guid userId, Guid documentId, Guid versionId)
		{
			DocumentLong document = new DocumentLong();

			Document dataDocument = Read(access, documentId);
			//this is the holder of binaryFileId
			Guid versionHolderId;

			//if versionId is Empty, then it means we read the latest version;
			//else it means we read the selected versionId
			if (versionId != Guid.Empty)
			{
				//a specific versionId is specified and must be read
				versionHolderId = versionId;
			}
			else
			{
				//if latest version is not known
				if (dataDocument.VersionId != Guid.Empty && dataDocument.CheckoutUserId == userId)
				{
					//if this document is checked out and the current user is the same user who checked it out
					//then the versionId is the latestVersionId
					versionHolderId = dataDocument.VersionId;
				}
				else
				{
					//this document is not checked out by this user
					//it can be checked out by another user or not checked out
					versionHolderId = dataDocument.LatestVersionId;
				}
			}
			var version = EntityDao<Version>.Read(access, versionHolderId);

			document.BinaryFileId = version.BinaryFileId;
			//get the item relations
			document.ItemRelation = ItemRelationOps.LoadAll(access, ItemType.Document, documentId);

			document.Document = dataDocument;

			return (document);
		}

		/// <summary>
		/// Saves the new name through Update, so ModifiedOn is refreshed too.
		/// </summary>
		public static void Rename(Access access, Guid userId, Guid documentId, string newName)
		{
			Document document = EntityDao<Document>.Read(access, documentId);
			document.Name = newName;
			Update(access, document);
		}

		/// <summary>
		/// Passes true to ItemRelationOps.Update for the document's relations; folder links,
		/// versions and the document row are not touched here.
		/// </summary>
		public static void Delete(Access access, Guid documentId)
		{
			ItemRelationOps.Update(access, ItemType.Document, documentId, true);
		}
		public static DocumentFolder FindDocumentFolder(Access access, Guid documentId, Guid folderId)
		{
			return DocumentFolderOps.LoadByDocumentIdAndFolderId(access, documentId, folderId);
		}

		public static void Delete(Access access, Guid userId, Guid documentId)
		{
			//we need to just delete the item relations
			//we keep everything else for history
			ItemRelationOps.Update(access, ItemType.Document, documentId, true);
		}

		/// <summary>
		/// Returns every folder link of the document; an empty list means it is filed nowhere.
		/// </summary>
		public static IList<DocumentFolder> FindDocumentLink(Access access, Guid documentId)
		{
			Parameters parameters = new Parameters();
			string query = Queries.Folder.FindDocumentLinkQuery;
			parameters.Add(Tags.DocumentId, documentId);

			return (EntityDao<DocumentFolder>.LoadAll(access, query, parameters));
		}

		/// <summary>
		/// Removes the document from one folder and clears its view rows, each reset run before its
		/// delete with a fresh Parameters set.
		/// </summary>
		public static void Delete(Access access, Guid userId, Guid documentId, Guid folderId)
		{
			//title document link was specified
			//delete/reset documentFolder table
			DocumentFolderOps.Delete(access, documentId, folderId);

			//remove the view entry
			string deleteView = Queries.DocumentView.DocumentReset;
			Parameters parameters = new Parameters();
			parameters.Add(Tags.DocumentId, documentId);
			access.ExecuteCommand(deleteView, parameters);
			deleteView = Queries.DocumentView.DocumentDelete;
			parameters = new Parameters();
			parameters.Add(Tags.DocumentId, documentId);
			access.ExecuteCommand(deleteView, parameters);

			//remove the document view entries
			deleteView = Queries.DocumentView.DocumentRelationReset;
			parameters = new Parameters();
			parameters.Add(Tags.DocumentId, documentId);
			access.ExecuteCommand(deleteView, parameters);
			deleteView = Queries.DocumentView.DocumentRelationDelete;
			parameters = new Parameters();
			parameters.Add(Tags.DocumentId, documentId);
			access.ExecuteCommand(deleteView, parameters);

			//If no more links, delete itemrelation too
			if (FindDocumentLink(access, documentId).Count == 0)
			{
				//this document is not linked anymore, so remove the user->document link
				//delete ItemRelation
				ItemRelationOps.Update(access, ItemType.Document, documentId, true);
			}

		}


		public static void Move(Access access, Guid userId, Guid documentId, Guid srcFolderId, Guid dstFolderId)
		{
			MoveDocument(access, documentId, srcFolderId, dstFolderId);
		}

		/// <summary>
		/// Moves by deleting the source link and inserting a new one, so no link is left when the
		/// source and destination differ.
		/// </summary>
		public static void MoveDocument(Access access, Guid documentId, Guid srcFolderId, Guid dstFolderId)
		{
			DocumentFolderOps.Delete(access, documentId, srcFolderId);
			DocumentFolderOps.Insert(access, new DocumentFolder { DocumentId = documentId, FolderId = dstFolderId });
		}

		/// <summary>
		/// Starts a check-out: a new Working version is created and recorded as the document's
		/// VersionId with the user and time. A document whose CheckoutDate is already set is
		/// refused.
		/// </summary>
		public static Document CheckOut(Access access, Guid userId, Guid binaryFileId, Document document)
		{
			Document documentOut = Read(access, document.Id);
			if (documentOut.CheckoutDate != DateTime.MinValue)
			{
				throw new System.ApplicationException("Document is already checked out");
			}

			DateTime now = DateTime.UtcNow;


			//save new version
			Version version = new Version
			{
				DocumentId = documentOut.Id,
				Label = "CheckOut",
				CreatedOn = now,
				CommentId = Guid.Empty,
				CheckInUserId = userId,
				Size = documentOut.Size,
				BinaryFileId = binaryFileId,
				Status = VersionStatus.Working
			};
			// The working version points at the binary file supplied for the check-out, and the
			// document's Size is copied as its starting size.
			Guid versionId = EntityDao<Version>.Insert(access, version);

			//update document to reflect to new version status
			documentOut.CheckoutUserId = userId;
			documentOut.CheckoutDate = now;
			documentOut.VersionId = versionId;
			EntityDao<Document>.Update(access, documentOut);

			//create Document<->version relation object
			DocumentVersion docVerRelation = new DocumentVersion
			{
				DocumentId = documentOut.Id,
				VersionId = versionId
			};

			EntityDao<DocumentVersion>.Insert(access, docVerRelation);
			return (documentOut);
		}

		/// <summary>
		/// Both lookups by binary file use the same query and differ only in the type the row is
		/// loaded into.
		/// </summary>
		public static DocumentShort ReadDocumentShortByBinaryFileId(Access access, Guid binaryFileId)
		{
			string query = Queries.Document.ReadDocumentByBinaryFileId;
			Parameters parameters = new Parameters();

			parameters.Add(Tags.BinaryFileId, binaryFileId);
			return (EntityDao.Load<DocumentShort>(access, query, parameters));
		}

		public static Document ReadDocumentByBinaryFileId(Access access, Guid binaryFileId)
		{
			string query = Queries.Document.ReadDocumentByBinaryFileId;
			Parameters parameters = new Parameters();

			parameters.Add(Tags.BinaryFileId, binaryFileId);
			return (EntityDao<Document>.Load(access, query, parameters));
		}

		/// <summary>
		/// Creates a new document with a first stable version through the VersionRequest Insert,
		/// then deletes the single relation described by oldRelation; the new DocumentLong is
		/// returned.
		/// </summary>
		public static DocumentLong MoveSpecial(Access access, Guid userId, DocumentLong docLong, ItemRelation oldRelation, VersionRequest verRequest)
		{
			var docL = Insert(access, userId, docLong, verRequest);

			//delete the old relation
			ItemRelationOps.Delete(access, oldRelation.LeftType, oldRelation.LeftId,
											oldRelation.RightType, oldRelation.RightId);

			return (docL);
		}


		/// <summary>
		/// Flags the document with index update method Y for later indexing.
		/// </summary>
		public static void UpdateIndexField(Access access, Guid id)
		{
			string query = Queries.Document.UpdateIndexFieldQuery;
			Parameters parameters = new Parameters();

			parameters.Add(Tags.DocumentId, id);
			parameters.Add(Tags.DBIndexUpdate, DBIndexUpdateMethod.Y.ToString());

			access.ExecuteCommand(query, parameters);
		}

		public static IList<DocumentIndex> GetDocumentsForIndex(Access access, DBIndexUpdateMethod indexUpdate)
		{
			// Times the load under a label built from the method, for example "Y Document Index".
			using (new MeasureExecutionTime($"{indexUpdate} Document Index"))
			{
				Parameters parameters = new Parameters();
				string query = Queries.Document.DocumentIndexItemLoadByIndexUpdateQuery;

				parameters.Add(Tags.DBIndexUpdate, indexUpdate.ToString());

				return EntityDao.LoadAll<DocumentIndex>(access, query, parameters);
			}
		}

		public static IList<Guid> GetAllRequireIndexDocumentIdsQuery(Access access)
		{
			string query = Queries.Document.GetAllRequireIndexDocumentIdsQuery;
			Parameters parameters = new Parameters();

			parameters.Add(Tags.DBIndexUpdate, DBIndexUpdateMethod.Y.ToString());
			parameters.Add(Tags.DBIndexUpdate, DBIndexUpdateMethod.I.ToString());

			return EntityDao.LoadAll<Guid>(access, query, parameters);
		}

		public static Guid GetFirstVersionId(Access access, Guid documentId)
		{
			Parameters parameters = new Parameters();
			string query = Queries.Document.GetFirstVersionIdQuery;

			parameters.Add(Tags.DocumentId, documentId);

			return EntityDao.Load<Guid>(access, query, parameters);
		}

		public static void SetReIndexFlag(Access access, Guid id)
		{
			string query = Queries.Document.SetReIndexFlagQuery;
			Parameters parameters = new Parameters();

			parameters.Add(Tags.DocumentId, id);

			access.ExecuteCommand(query, parameters);
		}

		/// <summary>
		/// Returns the user's checked-out documents, each with its item relations.
		/// </summary>
		public static IList<DocumentLong> LoadAllCheckedOut(Access access, Guid userId)
		{
			string query = Queries.Document.LoadAllCheckedOutDocumentByUserIdQuery;
			Parameters parameters = new Parameters();

			parameters.Add(Tags.UserId, userId);
			var documents = EntityDao.LoadAll<Document>(access, query, parameters);

			//load all the document item relations and then assign them to their respective documents
			query = Queries.Document.LoadAllCheckOutDocumentRelationByUserIdQuery;
			var itemRelations = EntityDao.LoadAll<ItemRelation>(access, query, parameters);
			// Relations are grouped by RightId, the document side. For example, two relations with
			// RightId D1 and one with D2 give D1 a list of two and D2 a list of one.
			IDictionary<Guid, IList<ItemRelation>> irDictionary = new Dictionary<Guid, IList<ItemRelation>>();
			foreach(var item in itemRelations)
			{
				IList<ItemRelation> irList;
				if(irDictionary.TryGetValue(item.RightId, out irList))
				{
					irList.Add(item);
				}
				else
				{
					irDictionary.Add(item.RightId, new List<ItemRelation>{item});
				}
			}

			IList<DocumentLong> retList = new List<DocumentLong>();
			foreach(var doc in documents)
			{
				DocumentLong docL = new DocumentLong { Document = doc };
				IList<ItemRelation> irList;
				// A document with no matching relation in the dictionary is not added to the
				// result.
				if(irDictionary.TryGetValue(doc.Id, out irList))
				{
					docL.ItemRelation = irList;
					retList.Add(docL);
				}
			}

			return retList;
		}
		
	}

	/// <summary>
	/// Adds no members to EntityDao&lt;DocumentFolder&gt;; it only gives that DAO type a named
	/// class.
	/// </summary>
	public class DocumentFolderBase : EntityDao<DocumentFolder>
	{
	}
}
