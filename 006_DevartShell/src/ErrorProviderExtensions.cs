namespace Devart.Shell
{
	/// <summary>
	/// An error of a category with its description alone (no location, no data).
	/// </summary>
	public static class ErrorProviderExtensions
	{
		public static IError AddError(this IErrorProvider provider, ErrorCategory category, string description)
		{
			return provider.AddError(category, description, null, null);
		}
	}
}
