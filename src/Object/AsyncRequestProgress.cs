namespace PELDEBEX.ServerCluster.Object
{
	/// <summary>
	/// One progress report of a long request.
	/// </summary>
	public class AsyncRequestProgress
	{
		public AsyncRequestStatus Status { get; private set; }
		public int Current { get; private set; }
		public int Total { get; private set; }
		public string Message { get; private set; }

		public AsyncRequestProgress(AsyncRequestStatus status, int current, int total, string message)
		{
			Status = status;
			Current = current;
			Total = total;
			Message = message;
		}
	}

	/// <summary>
	/// The kinds of progress report.
	/// </summary>
	public enum AsyncRequestStatus
	{
		Information
	}
}
