namespace Devart.SytaTor.Copilot.History
{

	/// <summary>
	/// An object containing additional information about the chat message
	/// </summary>
	public class HistoryMessageData
	{
		/// <summary>
		/// Creates and returns a new instance of the HistoryMessageData class
		/// </summary>
		/// <param name="type">Message type</param>
		/// <param name="data">Message data</param>
		public HistoryMessageData(string type, object data = null)
		{
			// Data may stay null; the database-side mapper keeps whatever object is passed here.
			Data = data;
			Type = type;
		}

		/// <summary>
		/// Parameterless so the BSON mapper can build the object and fill the internal setters.
		/// </summary>
		internal HistoryMessageData()
		{
			// do nothing. This constructor used from DB engine
		}

		/// <summary>
		/// Describes some data related to a Copilot prompt.
		/// </summary>
		public object Data {
			get;
			internal set;
		}

		/// <summary>
		/// Describes the type of additional information that is available within <see cref="Data"/>.
		/// </summary>
		public string Type {
			get;
			internal set;
		}
	}
}
