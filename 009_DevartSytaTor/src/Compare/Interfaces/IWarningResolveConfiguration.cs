using System.Collections.Generic;

namespace Devart.SytaTor.Compare.Interfaces
{
	/// <summary>
	/// The ways a warning may be resolved and the one chosen.
	/// </summary>
	public interface IWarningResolveConfiguration
	{
		ResolvingType ResolvingType { get; }

		IEnumerable<ResolvingType> GetResolvingTypes();

		void SetResolvingTypeById(int id);

		/// <summary>
		/// What is wrong with the choice (a custom value it needs and lacks), or empty.
		/// </summary>
		string CheckValid();
	}
}
