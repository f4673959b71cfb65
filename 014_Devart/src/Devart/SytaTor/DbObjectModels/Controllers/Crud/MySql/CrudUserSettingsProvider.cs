using Devart.Shell;

namespace Devart.SytaTor.DbObjectModels.Controllers.Crud.MySql
{
	/// <summary>
	/// Controls CRUD statements settings within options dialog
	/// </summary>
	[UserSettingsProvider(
	Feature = "Crud")]
	[UserSettingsOption(
		"CRUD", 
		Resource = typeof(Devart.SytaTor.SqlCompleteSR), 
		Order = 49, 
		Name = "CrudOptionsPage", 
		Category = "Options", 
		Description = "CrudOptionsPage")]
	[OptionsUserSettingsCategory]
	internal class CrudUserSettingsProvider : Devart.Shell.Common.UserSettingsProvider
	{
	}
}
