using System.Collections.Generic;

namespace Devart.SytaTor.DbObjects
{
	public interface IDbTable : IDbObject
	{
		IList<IDbObject> Triggers { get; }
	}
}
