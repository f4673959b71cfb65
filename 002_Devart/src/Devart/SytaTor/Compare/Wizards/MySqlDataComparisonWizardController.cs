using Devart.SytaTor.Compare.Wizards;
using Devart.SytaTor.Utils;
using Devart.Shell;
using Devart.SytaTor.Common.MySql;

namespace Devart.SytaTor.Compare.Wizards
{
	/// <summary>
	/// Data comparison controller for MySQL; it adds nothing to the base behaviour.
	/// </summary>
	public class MySqlDataComparisonWizardController : DataComparisonWizardController
	{
		public MySqlDataComparisonWizardController(Devart.Shell.IIocContainer container)
			: base(container)
		{
		}
	}
}
