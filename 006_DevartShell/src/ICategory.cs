using System;

namespace Devart.Shell
{
	/// <summary>
	/// A connection category (Production, Sandbox...): the rules and colours of its connections follow it.
	/// </summary>
	public interface ICategory
	{
		Guid Id { get; }

		string Name { get; }
	}
}
