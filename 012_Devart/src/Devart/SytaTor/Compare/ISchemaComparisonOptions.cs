namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Named options of script generation.
	/// </summary>
	public interface ISchemaComparisonOptions
	{
		bool IsOptionSupported(string name);

		void SetValue(string name, object value);

		object GetValue(string name);
	}
}
