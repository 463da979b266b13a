namespace PELDEBEX.ServerCluster.Document
{
	/// <summary>
	/// A document template, wrapped.
	/// </summary>
	public class DocumentTemplateLong
	{
		public DocumentTemplate DocumentTemplate { get; set; }
	}
}
