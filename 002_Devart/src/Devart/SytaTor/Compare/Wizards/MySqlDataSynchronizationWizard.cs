using Devart;
using Devart.Shell;
using Devart.SytaTor;
using System;
using Devart.SytaTor.Compare;
using System.ComponentModel;
using Devart.SytaTor.Compare.Wizards;
using MySqlComparisonWizards;

namespace Devart.SytaTor.Compare.Wizards
{
#region MySqlDataSynchronizationWizard

	/// <summary>
	/// Represents the wizard that guides the user through the stages of performing the comparison.
	/// </summary>
	public class MySqlDataSynchronizationWizard : DataSynchronizationWizard
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MySqlDataSynchronizationWizard"/> class.
		/// </summary>
		/// <param name="container">Container.</param>
		public MySqlDataSynchronizationWizard(IIocContainer container) 
            : base(container)
		{
        }
        #endregion

        #region Overrides

		/// <summary>
		/// Saving to the command line is offered only when the data comparer command-line feature
		/// is available.
		/// </summary>
		protected override bool AllowSaveToCommandLine => ServiceManager.Features.IsAvailable("DataComparerCommandLine");

        /// <summary>
        /// Uses the shared output page; only the options page is MySQL-specific.
        /// </summary>
        protected override Type OutputPage
        {
            get { return typeof(DataSynchronizationOutputPage); }
        }

		protected override Type OptionsPage => typeof(MySqlDataSynchronizationOptionsPage);

		#endregion
    }
}
