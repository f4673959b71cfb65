using System.Collections.Generic;

namespace Devart.SytaTor.DbObjects
{
	public interface IDbTable : IDbObject, IDbColumnsContainer
	{
		IList<IDbObject> Triggers { get; }
	}
}
