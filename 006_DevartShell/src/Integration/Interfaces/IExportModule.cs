/*
 * Contract for a module to report the types it exports.
 */
using System;
using System.Collections.Generic;

namespace Devart.Shell.Integration.Interfaces
{
	public interface IExportModule
	{
		IEnumerable<Type> GetExports();
	}
}
