using System.Collections.Generic;
using System.Drawing;
using Devart.SytaTor.SqlComplete.Core.Search;

namespace Devart.SytaTor.LanguageService
{
	/// <summary>
	/// The text around a position that a search is made for: the qualified name typed so far and where it stands.
	/// </summary>
	public interface ISyntaxContext
	{
		List<CriteriaInfo> SearchCriteria { get; }

		Point DisplayStart { get; }

		Point Start { get; }

		Point End { get; }

		Point Position { get; }

		bool Contains(Point pos);
	}
}
