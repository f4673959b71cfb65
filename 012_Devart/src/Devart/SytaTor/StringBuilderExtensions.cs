using System.Text;

namespace Devart.SytaTor
{
	public static class StringBuilderExtensions
	{
		/// <summary>
		/// Appends the text only when the condition holds.
		/// </summary>
		public static StringBuilder Append(this StringBuilder builder, string text, bool condition)
		{
			return condition ? builder.Append(text) : builder;
		}
	}
}
