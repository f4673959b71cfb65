namespace Devart.SytaTor.DbObjects
{
	public interface IDbObjectDescriberFactory
	{
		IDbObjectDescriber Create();
	}
}
