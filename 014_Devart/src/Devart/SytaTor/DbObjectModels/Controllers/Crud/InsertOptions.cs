namespace Devart.SytaTor.DbObjectModels.Controllers.Crud
{
	/// <summary>
	/// The templates of the INSERT procedure; ReturnInsertedRow makes it return the inserted row.
	/// </summary>
	public class InsertOptions : TemplateOptions
	{
		public bool ReturnInsertedRow { get; set; }

		public override void SetDefaults()
		{
			base.SetDefaults();
			ReturnInsertedRow = true;
		}
	}
}
