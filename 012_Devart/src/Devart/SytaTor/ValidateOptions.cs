/*
 * Defines combinable bit flags for checking object names. Several members are aliases that share a
 * bit: WithBackQuotes and NormalizeQuote both equal Quote, 1.
 */
using System;

namespace Devart.SytaTor
{
	/// <summary>
	/// How an object name is checked, quoted or unquoted.
	/// </summary>
	[Flags]
	public enum ValidateOptions
	{
		None = 0,
		Default = None,
		Quote = 1,
		WithBackQuotes = Quote,
		NormalizeQuote = Quote,
		RemoveQuotes = 2,
		RemoveSquare = 4,
		Trim = 8,
		/// <summary>
		/// Input is an alias of Trim, so Input | Trim is still 8.
		/// </summary>
		Input = Trim,
		ValidateSafe = 16,
		ValidateObject = 32,
		ObjectName = ValidateObject,
		ValidateSubScheme = 64,
		ValidateSubObject = 128,
		Db = 256,
		Database = Db,
		Schema = 512,
		OwnerObject = 1024,
		AddSinglePrefix = 2048,
		DefaultQualification = 4096,
		LeaveOnlyRequired = 8192,
		CaseInsensitive = 16384,
		MatchCase = 32768,
		ValidateCaseSensitive = MatchCase,
		ValidateLength = 65536
	}
}
