namespace Devart.Shell.Common.Utils
{
	/// <summary>
	/// What FileUtils.ValidatePath found wrong with a path, or Valid.
	/// </summary>
	public enum ValidatePathResult
	{
		Valid,
		PathIsEmpty,
		InvalidFileNameChars,
		InvalidCharactersInDirectory
	}
}
