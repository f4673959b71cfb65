using System;

namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// A reader could not tie a row to its model (the owning model is missing).
	/// </summary>
	public class BindServerModelsException : Exception
	{
		public BindServerModelsException()
			: base("The server model to bind the reference to is missing.")
		{
		}
	}
}
