using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;

namespace yK
{
	/// <summary>
	/// Base for the messages that carry an item list.
	/// </summary>
	internal abstract class uFN : sFs
	{
		public IEnumerable<km> BFH()
		{
			return items;
		}

		protected void pFW(IEnumerable<km> value)
		{
			items = value;
		}

		private IEnumerable<km> items;
	}
}
