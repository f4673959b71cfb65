namespace Devart.SytaTor.DbObjectModels.Controllers.Crud
{
	/// <summary>
	/// Checks a statement's templates: false when one is empty or does not compile; the errors go to errorProvider.
	/// </summary>
	public interface ITemplateValidator
	{
		bool Validate(TemplateOptions options, ITemplateErrorProvider errorProvider);
	}
}
