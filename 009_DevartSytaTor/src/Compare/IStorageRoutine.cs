using System;
using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A job between two storages: a comparison or a synchronization.
	/// </summary>
	public interface IStorageRoutine : IDisposable
	{
		IMetadataProvider SourceProvider { get; set; }

		IMetadataProvider TargetProvider { get; set; }

		IOptionGroup Options { get; set; }

		IErrorProvider ErrorProvider { get; set; }

		bool UpdateStatusBar { get; set; }
	}
}
