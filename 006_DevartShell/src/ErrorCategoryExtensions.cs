namespace Devart.Shell
{
	public static class ErrorCategoryExtensions
	{
		/// <summary>
		/// True for the categories the error list counts as errors.
		/// </summary>
		public static bool IsError (this ErrorCategory category)
		{
			return category == ErrorCategory.Error || category == ErrorCategory.Critical || category == ErrorCategory.Fatal || category == ErrorCategory.UnrecoverableError;
		}
	}
}
