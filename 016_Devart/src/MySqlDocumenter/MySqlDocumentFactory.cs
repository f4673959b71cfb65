/*
 * Declares the MySQL documenter document factory, tied to the MySQL provider id, with its save-as
 * file filter and the ddoc extension given through class attributes.
 */
namespace MySqlDocumenter
{
    using System.Runtime.InteropServices;
    using Devart.SytaTor;
    using Devart.SytaTor.Documenter;
    using Devart.Shell;

    [Guid("D710C7F8-D88F-48F7-A8F5-E6442AD14B22"),
    DocumentFactory("D710C7F8-D88F-48F7-A8F5-E6442AD14B22", Feature = "Documenter"),
    DocumentFactoryFilter(Name = "DocumenterDocumentFileFilter", Order = 8195, Resource = typeof(DocumenterSR), Usage = FilterUsages.SaveAs),
    DocumentFactoryExtension(Extension="ddoc", Order = 1234)]
    internal class MySqlDocumentFactory : DocumentFactory
    {
        public MySqlDocumentFactory() 
            : base(Constants.MySqlProviderId)
        {
        }
    }
}
