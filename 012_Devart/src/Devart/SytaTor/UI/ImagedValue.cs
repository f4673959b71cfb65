namespace Devart.SytaTor.UI
{
	/// <summary>
	/// A grid value shown as text behind an image of the image library; it displays as its text.
	/// </summary>
	public class ImagedValue
	{
		public ImagedValue (int imageId, string value)
		{
			ImageID = imageId;
			Value = value;
		}

		public int ImageID { get; }

		public string Value { get; }

		public override string ToString ()
		{
			return Value;
		}
	}
}
