namespace Devart.SytaTor.DbObjectModels.Controllers.Crud
{
	/// <summary>
	/// The templates of the UPDATE procedure; ReturnUpdatedRow makes it return the updated row.
	/// </summary>
	public class UpdateOptions : TemplateOptions
	{
		public bool ReturnUpdatedRow { get; set; }

		public override void SetDefaults()
		{
			base.SetDefaults();
			ReturnUpdatedRow = true;
		}
	}
}
