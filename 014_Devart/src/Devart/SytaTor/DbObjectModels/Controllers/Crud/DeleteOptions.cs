namespace Devart.SytaTor.DbObjectModels.Controllers.Crud
{
	/// <summary>
	/// The templates of the DELETE procedure.
	/// </summary>
	public class DeleteOptions : TemplateOptions
	{
	}
}
