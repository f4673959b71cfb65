using System;
using System.Collections.Generic;

namespace Devart.Shell.Core.Collections
{
	/// <summary>
	/// A text as its lines. Text joins them with line feeds; setting it splits at CR LF, LF or CR.
	/// </summary>
	public class StringListEx : List<string>
	{
		public string Text
		{
			get { return string.Join("\n", this); }
			set
			{
				Clear();
				AddRange((value ?? string.Empty).Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None));
			}
		}
	}
}
