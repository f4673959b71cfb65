namespace Devart.SytaTor.SourceControl
{
	/// <summary>
	/// The controller GlobalSourceControlOptions names for its option page. The page that asks it
	/// (the SourceControlGeneralPage) is not in the build, so nothing asks it anything yet.
	/// </summary>
	public class GlobalSourceControlOptionsController
	{
	}
}
