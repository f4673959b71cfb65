using System.Globalization;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The status bar text of a comparison document: how many objects its result holds and how many of them differ.
	/// </summary>
	public class ComparisonStatusBarProvider
	{
		public string GetText(IComparisonResult result)
		{
			if (result == null)
				return string.Empty;
			int differ = 0;
			foreach (IComparisonObject obj in result.ComparisonObjects)
			{
				if (obj.State != ComparisonState.Equal)
					differ++;
			}
			return string.Format(CultureInfo.CurrentCulture, "{0} objects, {1} different", result.ComparisonObjects.Count, differ);
		}
	}
}
