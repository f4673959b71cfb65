namespace Devart.SytaTor.Documenter.MySql.ModelBuilder
{
    using System.Collections.Generic;
    using Devart.SytaTor.DbObjects;

    /// <summary>
    /// Builds the page settings for the generated documentation. It does not use the database
    /// object.
    /// </summary>
    internal class GenerationModelBuilder : IModelBuilder
    {
        #region IModelBuilder Members

        public IDocModel Build(IDbObjectModel dbObject, IDocModel model, BuilderContext context)
        {
            // The date format is fixed to day/month/year whatever the culture, for example 5 March
            // gives "05/03/…".
            return new GenerationModel { Owner = model, EnableBreadcrumbs = true,
                                         ImageId = 154, CreatedDateFormat = "dd/MM/yyyy",
                                         Copyright =  DocumenterSR.AllRightsReserved
            };
        }

        public void BuildDependencies(IDocModel model, IDictionary<DbObjectType, IEnumerable<IDocModel>> dependencies)
        {
        }
        #endregion

    }
}
