/*
 * Adds a ShowTableSize flag to the database explorer options. The view model reads and writes the
 * flag under the key "ShowTableSize" before handing off to the base class. The option group
 * declares that key with a default of false.
 */
using Devart.Shell;

namespace Devart.SytaTor.ObjectExplorer.Options
{
	public class MySqlExplorerOptionsViewModel : DbExplorerOptionsViewModel
	{
		private bool showTableSize;

		public bool ShowTableSize
		{
			get
			{
				return showTableSize;
			}
			set
			{
				SetPropertyValue<bool>(ref showTableSize, value, null, "ShowTableSize");
			}
		}

		public override void LoadFrom(IOptionGroup options)
		{
			ShowTableSize = SytaTorUtils.GetOptionValue<bool>(options, "ShowTableSize", false);
			base.LoadFrom(options);
		}

		public override void SaveTo(IOptionGroup options)
		{
			options.SetValue("ShowTableSize", ShowTableSize);
			base.SaveTo(options);
		}
	}

	[OptionGroup(Name = "DbExplorer", Feature = "DatabaseExplorer")]
	public sealed class MySqlExplorerOptionGroup : DbExplorerOptionGroup
	{
		public MySqlExplorerOptionGroup()
		{
			// Uses the same false default that LoadFrom passes when reading the key.
			AddOption("ShowTableSize", false);
		}
	}
}
