using System.Collections.Generic;
using Devart.Shell.Common;

namespace Devart.SytaTor.Copilot.Metadata
{
	/// <summary>
	/// The owners (database, schema) a search takes for names given without them: a current owner
	/// and further default owners for each declaration type.
	/// </summary>
	public interface IDefaultNameMap
	{
		void Add(BitSet type, string name);

		string GetCurrentOwner(BitSet type);

		IEnumerable<KeyValuePair<BitSet, string>> GetCurrentOwners();

		IEnumerable<string> GetDefaultOwners(BitSet type);

		bool IsDefaultOwner(BitSet type, string name);

		void SetCurrentOwner(BitSet type, string value);
	}
}
