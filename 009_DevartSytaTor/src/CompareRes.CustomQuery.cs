/*
 * Supplies fixed English captions for the custom queries and objects mapping dialogs and their
 * controls, with ampersands marking Windows Forms access keys.
 */
namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the objects and custom queries mapping dialog.
	/// </summary>
	public static partial class CompareRes
	{
		public static string CustomQueriesMappingForm_this_Text
		{
			get { return "Custom Queries Mapping"; }
		}

		public static string CustomQueriesMappingForm_thisShort_Text
		{
			get { return "Objects Mapping"; }
		}

		public static string CustomQueriesMappingForm_btMap_Text
		{
			get { return "&Map"; }
		}

		public static string CustomQueriesMappingForm_btValidate_Text
		{
			get { return "&Validate"; }
		}

		public static string CustomQueryEditControl_lbName_Text
		{
			get { return "&Name:"; }
		}

		public static string CustomQueryMappingControl_chkUseSameQuery_Text
		{
			get { return "&Use the same query for the target"; }
		}

		public static string CustomQueryMappingControl_rbSourceDataObject_Properties_Caption
		{
			get { return "&Table or View"; }
		}

		public static string CustomQueryMappingControl_rbSourceQuery_Properties_Caption
		{
			get { return "&Query"; }
		}

		/// <summary>
		/// Target captions put the ampersand on a different letter than their source twins,
		/// &amp;Table and &amp;Query against Ta&amp;ble and Qu&amp;ery. T, Q, B and E therefore
		/// stay distinct access keys when both sides show together.
		/// </summary>
		public static string CustomQueryMappingControl_rbTargetDataObject_Properties_Caption
		{
			get { return "Ta&ble or View"; }
		}

		public static string CustomQueryMappingControl_rbTargetQuery_Properties_Caption
		{
			get { return "Qu&ery"; }
		}

		public static string DataObjectsViewControl_chkShowUnmappedOnly_Properties_Caption
		{
			get { return "&Hide mapped objects"; }
		}
	}
}
