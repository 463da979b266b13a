/*
 * Gives DocumentTemplate the database operations inherited from EntityDao.
 */
using PELDEBEX.ServerCluster.Database;

namespace PELDEBEX.ServerCluster.Document
{
	public class DocumentTemplateBase : EntityDao<DocumentTemplate>
	{
	}
}
