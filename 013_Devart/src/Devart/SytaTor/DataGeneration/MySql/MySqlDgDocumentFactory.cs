/*
 * Registers the MySQL document factory for data generation files with the .dgen extension and ties
 * it to the MySQL provider through Constants.MySqlProviderId. All creation behavior is inherited
 * from DataGeneration.DocumentFactory.
 */
using System;
using Devart.SytaTor.Data;
using Devart.SytaTor.DataGeneration.Serialization;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.Utils;
using Devart.Shell;
using Devart.Shell.Integration.Interfaces;
using Devart.Shell.UI;
using Devart.SytaTor.Utils.Serialization;
using Devart.SytaTor.DataGeneration.Utils;
using Devart.SytaTor.MySql.Design;
using System.Runtime.InteropServices;

namespace Devart.SytaTor.DataGeneration.MySql
{
    /// <summary>
    /// The Guid attribute and the DocumentFactory attribute carry the same identifier string, so
    /// changing one without the other makes them disagree.
    /// </summary>
    [Guid("09051F3E-172F-4DB8-8488-C014A2F875AE")]
    [DocumentFactoryFilter(Usage = FilterUsages.SaveBrowseDialog, Resource = typeof(DataGeneratorSR), Name = "DocumentDataGeneratorFileFilter", Order = 8192)]
    [DocumentFactoryExtension(Order = 233, Extension = "dgen")]
    [DocumentFactory("09051F3E-172F-4DB8-8488-C014A2F875AE", Feature = "DataGenerator")]
    internal class MySqlDgDocumentFactory : DataGeneration.DocumentFactory
    {
        public MySqlDgDocumentFactory() : base(Constants.MySqlProviderId) { }
    }
}
