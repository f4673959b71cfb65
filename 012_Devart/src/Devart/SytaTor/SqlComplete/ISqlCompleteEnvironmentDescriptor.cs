using System.Collections.Generic;
using System.Drawing;
using Devart.SytaTor.Copilot.Metadata;

namespace Devart.SytaTor.SqlComplete
{
	/// <summary>
	/// Where a search runs: the provider, the active scope and the scopes it may look in.
	/// </summary>
	public interface ISqlCompleteEnvironmentDescriptor
	{
		string FactoryId { get; }

		string ActiveScope { get; }

		IList<string> LegalScopes { get; }

		IDataConnectionSupport ConnectionSupport { get; }

		IDefaultNameMap GetDefaultOwners(Point pos);

		ISqlScriptState GetScriptState(Point pos);
	}
}
