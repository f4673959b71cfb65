namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// Where script text comes from when it is not a server: the provider that parses it, an id and its kind.
	/// </summary>
	public class ScriptLocation : ILocation
	{
		public ScriptLocation(string providerId, string id, LocationType type)
		{
			ProviderId = providerId;
			Id = id;
			Type = type;
		}

		/// <summary>
		/// A part of the script: the span given.
		/// </summary>
		public ScriptLocation(string providerId, string id, Devart.Shell.TextSpan span, LocationType type)
			: this(providerId, id, type)
		{
			Span = span;
		}

		/// <summary>
		/// The part of the script; null for the whole script.
		/// </summary>
		public Devart.Shell.TextSpan? Span { get; }

		public string ProviderId { get; }

		public string Id { get; }

		public LocationType Type { get; }

		/// <summary>
		/// Script text is read without a server.
		/// </summary>
		public IDataConnectionSupport ConnectionSupport
		{
			get { return null; }
		}

		/// <summary>
		/// The script's id names its document.
		/// </summary>
		public string Moniker
		{
			get { return Id; }
		}

		public Devart.Shell.TextSpan TextSpan
		{
			get { return Span ?? Devart.Shell.TextSpan.Empty; }
		}
	}
}
