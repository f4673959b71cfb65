/*
 * Wizard page with no behaviour of its own. The constructor only passes the wizard to the
 * WizardPage base, so everything the page does comes from that base class.
 */
using System.Windows.Forms;
using Devart.SytaTor.Commons.Data.SchemaMapping;
using Devart.SytaTor.Commons.Messaging;
using Devart.SytaTor.Compare;
using Devart.SytaTor.DataCompareTools;
using Devart.SytaTor.DataEditor.Controls;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.Utils;
using Devart.Shell;
using Devart.Shell.Docking.Controls;
using Devart.Shell.Wizards;
using SchemaComparisonSR = Devart.SytaTor.DbObjects.CompareSR;

namespace Devart.SytaTor.Wizards
{
    public class SchemaComparisonSchemaMappingPage : WizardPage
    {
        public SchemaComparisonSchemaMappingPage(IWizard wizard)
            : base(wizard)
        {
        }
    }
}
