/*
 * Chooses what generated output holds: ObjectsOnly or ObjectsAndData.
 */
namespace Devart.SytaTor
{
	public enum GenerateContentType
	{
		ObjectsOnly,
		ObjectsAndData
	}
}
