/*
 * Generic base for comparison wizards that binds each wizard to one DatabaseComparison type and
 * passes its IoC container on to SytaTorWizard.
 */
using Devart.Shell;
using Devart.SytaTor.Wizards;

namespace Devart.SytaTor.Compare.Wizards
{
    using Controls;
    using SytaTor = Devart.SytaTor;

    public abstract class ComparisonWizard<TComparison> : SytaTorWizard
        where TComparison : DatabaseComparison
    {
        protected ComparisonWizard(IIocContainer container) : base(container)
        {

        }
    }
}
