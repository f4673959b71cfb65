namespace Devart.SytaTor.DbObjectModels.Controllers.Crud.MySql
{
	using System.ComponentModel;
	using Devart.Shell;

	/// <summary>
	/// Controls CRUD statements settings within options dialog
	/// </summary>
	[OptionPage(
		Id = "CRUD",
		Order = 1,
		Category = "CRUD",
		Name = "General",
		Resource = typeof(GlossaryRes))]
	[CrudOptionPageCategory(Parent = "GenerateScript")]
	[GenerateScriptOptionPageCategory]
	public class MySqlCrudOptionsPage : CrudOptionsPage
	{
	}
}
