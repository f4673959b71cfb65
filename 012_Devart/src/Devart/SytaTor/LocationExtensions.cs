namespace Devart.SytaTor
{
	public static class LocationExtensions
	{
		/// <summary>
		/// The connection the models at this location were read through; null for other locations.
		/// </summary>
		public static IDataConnectionSupport FindConnectionSupport(this ILocation location)
		{
			return location?.ConnectionSupport;
		}
	}
}
