namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Makes the side-by-side text comparison controls (TextCompareControl) of the comparison documents. Their editors show
	/// plain text, so the language service is not needed for them.
	/// </summary>
	public class TextCompareService : ITextCompareService
	{
		public ITextCompareControl CreateControl(ILanguageService languageService)
		{
			return new TextCompareControl();
		}
	}
}
