namespace Devart.SytaTor.SqlComplete.Core.Search
{
	/// <summary>
	/// One name of the qualified name a search follows ("actor" of actor.).
	/// </summary>
	public class CriteriaInfo
	{
		public CriteriaInfo(string name, MemberModifier modifier)
		{
			Name = name;
			Modifier = modifier;
		}

		public string Name { get; }

		public MemberModifier Modifier { get; }
	}
}
