namespace Devart.SytaTor
{
	/// <summary>
	/// How a navigation ended; Message says why where it failed.
	/// </summary>
	public class NavigationResult
	{
		public NavigationResult(NavigationStatus status)
			: this(status, null)
		{
		}

		public NavigationResult(NavigationStatus status, string message)
		{
			Status = status;
			Message = message;
		}

		public NavigationStatus Status { get; }

		public string Message { get; }
	}
}
