using System;

namespace Devart.SytaTor.DataGeneration.Options
{
	/// <summary>
	/// A member of an ENUM column (or a combination of SET members); unchecked members are not drawn.
	/// </summary>
	[Serializable]
	public class EnumItem
	{
		public string Name { get; set; }

		public bool Checked { get; set; }

		public override string ToString()
		{
			return Name;
		}
	}
}
