namespace PELDEBEX.ServerCluster.Document
{
	/// <summary>
	/// The arguments of a file upload.
	/// </summary>
	public class FileUploadArgs
	{
		public Object.Entity AuthorEntity { get; set; }
	}
}
