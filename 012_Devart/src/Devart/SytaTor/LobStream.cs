using System.IO;

namespace Devart.SytaTor
{
	/// <summary>
	/// A cell's large value kept as bytes and opened as a stream when the viewer reads it.
	/// </summary>
	public class LobStream
	{
		/// <summary>
		/// The text a grid cell shows in place of a large value.
		/// </summary>
		public const string DataString = "(DATA)";

		private readonly byte[] data;

		public LobStream(byte[] data, bool isBinary)
		{
			this.data = data ?? new byte[0];
			IsBinary = isBinary;
		}

		public bool IsBinary { get; }

		public Stream OpenStream()
		{
			return new MemoryStream(data, false);
		}

		public override string ToString()
		{
			return DataString;
		}
	}
}
