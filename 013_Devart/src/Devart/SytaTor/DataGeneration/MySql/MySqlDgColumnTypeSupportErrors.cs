/*
 * A MySQL subclass of DgColumnTypeSupportErrors that adds no members or behavior.
 */
using Devart.SytaTor.DataGeneration;
namespace Devart.SytaTor.DataGeneration.MySql
{
	internal class MySqlDgColumnTypeSupportErrors : DgColumnTypeSupportErrors
	{
		public MySqlDgColumnTypeSupportErrors()
		{
		}
	}
}
