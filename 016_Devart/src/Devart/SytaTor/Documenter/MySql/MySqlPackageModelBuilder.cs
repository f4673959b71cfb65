/*
 * Turns the routines declared in a MySQL package into documentation models. BuildRoutines selects
 * the package members that are functions or procedures and calls BuildRoutine for each one, which
 * creates a Procedure or Function model owned by the given parent.
 */
using System.Collections.Generic;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Documenter;

namespace Devart.SytaTor.Documenter.MySql
{
    internal class MySqlPackageModelBuilder
    {
        public IDocModel BuildRoutine(MySqlPackageModel packageModel, MySqlPackageRoutineDeclarationModel objectMember, IDocModel parent)
        {
            // Any type other than Procedure is labelled Function, and the same label names the
            // model and fills its Type property.
            string text = (DbObjectType.FromString(objectMember.Type.ToString()) == DbObjectType.Procedure) ? "Procedure" : "Function";
            DocModel docModel = new DocModel(text);
            // The Name property must already exist on a new DocModel; here it is filled in and
            // made visible rather than added.
            Property property = (Property)docModel.GetProperty("Name");
            property.Value = objectMember.Name;
            property.Visible = true;
            docModel.Id = objectMember.UID;
            docModel.Owner = parent;
            docModel.AddProperty(new IncludableProperty("Type", text, PresentationType.Text, DocumenterSR.PropertyNameType));
            return docModel;
        }

        public IncludableList<IDocModel> BuildRoutines(MySqlPackageModel packageModel, IDocModel parent)
        {
            IList<IDbObjectModel> membersByMask = packageModel.Members.GetMembersByMask(DbObjectType.Function | DbObjectType.Procedure);
            IncludableList<IDocModel> includableList = new IncludableList<IDocModel>(membersByMask.Count);
            if (membersByMask != null && membersByMask.Count > 0)
            {
                // Each member the mask matches must be a MySqlPackageRoutineDeclarationModel, or
                // the cast in the loop throws. When nothing matches, the result is an empty list.
                foreach (MySqlPackageRoutineDeclarationModel item in membersByMask)
                {
                    includableList.Add(BuildRoutine(packageModel, item, parent));
                }
            }
            return includableList;
        }
    }
}
