/*
 * Marker that combines an execution listener with IDisposable and adds no members of its own.
 */
using System;

namespace Devart.SytaTor.ExecutionListener.Interfaces
{
	public interface IExecutionWarningsManager : IExecutionListener, IDisposable
	{
	}
}
