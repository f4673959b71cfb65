using System;

namespace Devart.SytaTor
{
	/// <summary>
	/// A database provider of the program (MySQL), known by its id.
	/// </summary>
	public interface IDatabaseProvider
	{
		Guid Guid { get; }
	}
}
