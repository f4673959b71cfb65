/*
 * Declares the document factory for MySQL schema comparison documents. It is bound to the .scomp
 * extension and an open-dialog file filter and is enabled by the SchemaComparer feature. It passes
 * the MySQL provider id to ComparisonDocumentFactory<SchemaComparisonObject> and adds no behavior
 * of its own.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Devart.SytaTor.Compare;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Integration.Interfaces;

namespace Devart.SytaTor.Compare.UI.MySql
{
    [Guid("607691B4-73F3-4D19-A638-EA6566D94B62")]
	[DocumentFactoryExtension(Extension = "scomp", Order = 1232)]
	[DocumentFactoryFilter(Name = "ScompFileFilter", Resource = typeof(SytaTor.CompareSR), Order = 4105, Usage=Devart.Shell.FilterUsages.OpenDialog)]
	[DocumentFactory("607691B4-73F3-4D19-A638-EA6566D94B62", Feature = "SchemaComparer")]
    class MySqlSchemaComparisonDocumentFactory : Devart.SytaTor.Compare.UI.ComparisonDocumentFactory<Devart.SytaTor.Compare.SchemaComparisonObject>
	{
		public MySqlSchemaComparisonDocumentFactory()
			: base(Devart.SytaTor.Constants.MySqlProviderId)
		{ 
		}
	}
}
