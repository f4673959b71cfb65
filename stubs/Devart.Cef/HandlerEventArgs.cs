// Stand-in for Devart.Cef.HandlerEventArgs (the embedded browser is not served): a page event handed to the program,
// by its name, with its parameters.
using System;

namespace Devart.Cef
{
	public class HandlerEventArgs : EventArgs
	{
		public HandlerEventArgs (string name, string[] parameters)
		{
			Name = name;
			Parameters = parameters;
		}

		public string Name { get; }

		public string[] Parameters { get; }
	}
}
