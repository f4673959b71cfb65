/*
 * Declares the document factory for MySQL data comparison documents. It is bound to the .dcomp
 * extension and an open-dialog file filter and is enabled by the DataComparer feature. It passes
 * the MySQL provider id to ComparisonDocumentFactory<DataComparisonObject> and adds no behavior of
 * its own.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Devart.SytaTor.Compare;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Integration.Interfaces;

namespace Devart.SytaTor.Compare.UI.MySql
{
	[GuidAttribute("A77F8CE3-6705-4312-9814-C45CE6CBDBF6")]
	[DocumentFactoryExtension(Extension = "dcomp", Order = 1231)]
	[DocumentFactoryFilter(Name = "DcompFileFilter", Resource = typeof(SytaTor.CompareSR), Order = 4104, Usage=Devart.Shell.FilterUsages.OpenDialog)]
	[DocumentFactory("A77F8CE3-6705-4312-9814-C45CE6CBDBF6", Feature = "DataComparer")]
	class MySqlDataComparisonDocumentFactory : Devart.SytaTor.Compare.UI.ComparisonDocumentFactory<Devart.SytaTor.Compare.DataComparisonObject>
	{
		public MySqlDataComparisonDocumentFactory()
			: base(Devart.SytaTor.Constants.MySqlProviderId)
		{ 
		}
	}
}
