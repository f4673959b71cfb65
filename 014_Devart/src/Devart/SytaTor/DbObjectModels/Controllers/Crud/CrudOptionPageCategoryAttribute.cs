using Devart.Shell;

namespace Devart.SytaTor.DbObjectModels.Controllers.Crud
{
	/// <summary>
	/// The Options dialog's "CRUD" node.
	/// </summary>
	public sealed class CrudOptionPageCategoryAttribute : OptionPageCategoryAttribute
	{
		public CrudOptionPageCategoryAttribute()
			: base("CRUD")
		{
		}
	}
}
