using System.Collections.Generic;

namespace Devart.Shell
{
	/// <summary>
	/// The MEF exports of the program.
	/// </summary>
	public interface IMefService
	{
		IEnumerable<IExportDefinition> GetExports<T>();
	}
}
