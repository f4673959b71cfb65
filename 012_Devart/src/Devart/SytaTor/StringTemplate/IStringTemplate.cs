using System.Collections.Generic;

namespace Devart.SytaTor.StringTemplate
{
	/// <summary>
	/// Fills a StringTemplate text: expressions between the two delimiter characters are replaced
	/// with the named parameters (#NAME#, #if(flag)#...#else#...#endif#).
	/// </summary>
	public interface IStringTemplate
	{
		string Format(string template, IEnumerable<KeyValuePair<string, object>> parameters, char delimiterStart, char delimiterStop);
	}
}
