namespace Devart.Shell.Common.OptionGroup
{
	/// <summary>
	/// An object that saves its state to a storage and loads it back.
	/// </summary>
	public interface IStorableObject
	{
		void Load(IObjectStorage storage);

		void Save(IObjectStorage storage, bool forceSave);
	}
}
