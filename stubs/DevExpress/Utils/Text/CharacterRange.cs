// Stand-in for DevExpress.Utils.Text.CharacterRange (DevExpress WinForms is not served): a part of a text by its start
// and length.
namespace DevExpress.Utils.Text
{
	public struct CharacterRange
	{
		public CharacterRange(int first, int length)
		{
			First = first;
			Length = length;
		}

		public int First { get; }

		public int Length { get; }
	}
}
