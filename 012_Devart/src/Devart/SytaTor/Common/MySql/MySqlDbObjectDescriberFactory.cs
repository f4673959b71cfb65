/*
 * Each Create returns a fresh MySqlDbObjectDescriber, so no describer state is shared between
 * callers.
 */
using Devart.SytaTor.DbObjects;

namespace Devart.SytaTor.Common.MySql
{
	public class MySqlDbObjectDescriberFactory : IDbObjectDescriberFactory
	{
		public IDbObjectDescriber Create()
		{
			return new MySqlDbObjectDescriber();
		}
	}
}
