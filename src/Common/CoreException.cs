using System;

namespace PELDEBEX.ServerCluster.Common
{
	/// <summary>
	/// An error of the program, named by its code.
	/// </summary>
	public class CoreException : Exception
	{
		public ErrorCode ErrorCode { get; private set; }

		public CoreException(ErrorCode errorCode)
			: base(errorCode.ToString())
		{
			ErrorCode = errorCode;
		}
	}

	/// <summary>
	/// The codes of CoreException.
	/// </summary>
	public enum ErrorCode
	{
		CONTAINS_FOLDERS
	}
}
