/*
 * Registers a document factory for ".dgen" data generator files, passing the MySqlProviderId
 * constant to the base DocumentFactory; the attributes supply its GUID, extension order and file
 * filter.
 */
using System.Runtime.InteropServices;

using Devart.SytaTor.DataGeneration;
using Devart.Shell;


[DocumentFactory("09051F3E-172F-4DB8-8488-C014A2F875AE", Feature = "DataGenerator")]
[DocumentFactoryExtension(Extension = "dgen", Order = 233)]
[DocumentFactoryFilter(Name = "DocumentDataGeneratorFileFilter", Order = 8 * 1024, Usage = FilterUsages.File, Resource = typeof(Devart.SytaTor.DataGeneratorSR))]
[Guid("09051F3E-172F-4DB8-8488-C014A2F875AE")]
class DgDocumentFactory : Devart.SytaTor.DataGeneration.DocumentFactory
{
    public DgDocumentFactory()
        : base(Devart.SytaTor.Constants.MySqlProviderId)
    {
    }
}
