using Devart.Shell;

namespace Devart.SytaTor
{
	/// <summary>
	/// A place in a script: the provider whose SQL it is, the script's id and, for a part of it, the span.
	/// </summary>
	public class ScriptLocation : ILocation
	{
		public ScriptLocation(string providerId, string id, LocationType type)
		{
			ProviderId = providerId;
			Id = id;
			Type = type;
		}

		public ScriptLocation(string providerId, string id, TextSpan span, LocationType type)
			: this(providerId, id, type)
		{
			Span = span;
		}

		public string ProviderId { get; }

		public string Id { get; }

		public LocationType Type { get; }

		/// <summary>
		/// The part of the script; null for the whole script.
		/// </summary>
		public TextSpan? Span { get; }

		/// <summary>
		/// A script is read through no connection.
		/// </summary>
		public IDataConnectionSupport ConnectionSupport
		{
			get { return null; }
		}
	}
}
