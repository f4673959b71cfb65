/*
 * Declares the document factory for MySQL data generator documents. Its attributes bind it to the
 * "dgen" extension, to a save-dialog filter named from DataGeneratorSR, and to the DataGenerator
 * feature under one GUID. The constructor only passes the MySQL provider id to the base factory.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Devart.SytaTor;
using Devart.SytaTor.DataGeneration;
using Devart.Shell;

namespace DocumentFactories {
	[DocumentFactoryFilterAttribute(Name = "DocumentDataGeneratorFileFilter", Resource = typeof(DataGeneratorSR), Order = 8192, Usage = FilterUsages.AsSaveLookInFilter)]
	[DocumentFactoryExtensionAttribute(Extension = "dgen", Order = 233)]
	[DocumentFactoryAttribute("09051F3E-172F-4DB8-8488-C014A2F875AE", Feature = "DataGenerator"), Guid("09051F3E-172F-4DB8-8488-C014A2F875AE")]
	class MySqlDataGeneratorDocumentFactory : DocumentFactory {
		[MethodImpl(MethodImplOptions.NoInlining)]
		public MySqlDataGeneratorDocumentFactory() : base(Devart.SytaTor.Constants.MySqlProviderId) {
		}
	}
}
