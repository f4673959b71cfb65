using System;

namespace Devart.SytaTor
{
	public static class DbObjectTypeExtensions
	{
		/// <summary>
		/// How many single kinds the kind joins: 1 for Table, 2 for Table | View.
		/// </summary>
		public static int Count(this DbObjectType type)
		{
			return type == null ? 0 : type.ToString().Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Length;
		}
	}
}
