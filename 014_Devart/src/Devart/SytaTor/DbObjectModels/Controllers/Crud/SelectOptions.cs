namespace Devart.SytaTor.DbObjectModels.Controllers.Crud
{
	/// <summary>
	/// The templates of the SELECT procedure; ReturnAllData makes it return all rows when a key argument is NULL.
	/// </summary>
	public class SelectOptions : TemplateOptions
	{
		public bool ReturnAllData { get; set; }

		public override void SetDefaults()
		{
			base.SetDefaults();
			ReturnAllData = false;
		}
	}
}
