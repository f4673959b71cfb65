namespace Devart.Shell.Common.OptionGroup
{
	/// <summary>
	/// Named values an object saves itself to and loads itself from.
	/// </summary>
	public interface IObjectStorage
	{
		object this[string name] { get; set; }
	}
}
