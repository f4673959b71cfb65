using System;

namespace Devart.SytaTor.FindInvalidObjects.Interfaces
{
	/// <summary>
	/// Adds an event so each broken object is reported as soon as it is found.
	/// </summary>
	public interface IFindInvalidObjectProgress : Devart.SytaTor.Repository.IProgress
	{
		event EventHandler<Devart.Shell.EventArgs<Models.InvalidObjectModel>> InvalidObjectFound;
	}
}
