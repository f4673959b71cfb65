namespace Devart.SytaTor.DataGeneration.Core.Settings
{
	/// <summary>
	/// Options of a column that may take NULLs: the share of NULLs, 0..100.
	/// </summary>
	public interface INullableOptions
	{
		int NullsPercentage { get; set; }
	}
}
