namespace Devart.Shell
{
	/// <summary>
	/// The properties of an analytics event that carries one value.
	/// </summary>
	public class TrackedValue<T>
	{
		public TrackedValue (T value)
		{
			Value = value;
		}

		public T Value { get; }
	}
}
