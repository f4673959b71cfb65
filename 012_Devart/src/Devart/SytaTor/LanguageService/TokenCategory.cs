using System;

namespace Devart.SytaTor.LanguageService
{
	/// <summary>
	/// What a token type is; a keyword may belong to several categories (a statement keyword is also a keyword).
	/// </summary>
	[Flags]
	public enum TokenCategory
	{
		None = 0,
		Keyword = 1,
		Statement = 2,
		Type = 4,
		System = 8,
		NonReserved = 16,
		Identifier = 32,
		QuotedIdent = 64,
		String = 128,
		Number = 256,
		Comment = 512,
		Operator = 1024,
		Delimiter = 2048,
		Variable = 4096
	}
}
