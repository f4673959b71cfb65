/*
 * Holds options for generating MySQL geometry collection values, adding a member count range to
 * the shared geometry options it inherits. The container constructor starts the range at its full
 * allowed span, and validation checks the six child geometry options before it checks this range.
 * Assign turns off the parent's forwarding of Unique to the child options, so a collection can be
 * unique without each child geometry being unique.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Devart.ComponentModel.Runtime;
using Devart.SytaTor.MySql;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
    [Serializable]
    public class MySqlGeometryCollectionGeneratorOptions : MySqlGeometryGeneratorOptions
    {
        public MySqlGeometryCollectionGeneratorOptions()
        {
        }

        public MySqlGeometryCollectionGeneratorOptions(Devart.Shell.IIocContainer container, DgColumn column) : base(container, column)
        {
            // Starts with the full allowed span of 2 to 10 members, so a freshly built instance
            // passes the range checks below.
            this.MinSpatialObjectsCount = MinAllowedSpatialObjectsCount;
            this.MaxSpatialObjectsCount = MaxAllowedSpatialObjectsCount;
        }

        public short MinSpatialObjectsCount { get; set; }

        [XmlIgnore] public short MinAllowedSpatialObjectsCount => 2;

        public short MaxSpatialObjectsCount { get; set; }

        [XmlIgnore] public short MaxAllowedSpatialObjectsCount => 10;		

        protected sealed override List<ValidationResult> GetValidateResults()
        {
            var validationResultsList = base.GetValidateResults();
            // The base method validates the six child options first, so any error there is
            // returned before the count range is checked.
            if (validationResultsList is { Count: > 0 })
            {
                //Validation inner types:
                return validationResultsList;
            }

            validationResultsList ??= [];

            // Only the first failing check adds an error and returns. A null return means every
            // check passed, matching the base class convention.
            if (MinSpatialObjectsCount < MinAllowedSpatialObjectsCount)
            {
                validationResultsList.Add(ValidationResult.CreateError(
                    string.Format(MySqlDataGeneratorSR.ValidationMinPointCannotBeLessThanMinAllowed,
                        MinAllowedSpatialObjectsCount)));
                return validationResultsList;
            }

            if (MaxSpatialObjectsCount > MaxAllowedSpatialObjectsCount)
            {
                validationResultsList.Add(ValidationResult.CreateError(
                    string.Format(MySqlDataGeneratorSR.ValidationMaxPointCannotBeMoreThanMaxAllowed,
                        MaxAllowedSpatialObjectsCount)));
                return validationResultsList;
            }

            // Reached only when both bounds are inside 2..10. For example, Min 8 and Max 5 pass
            // both bound checks but fail here.
            if (MinSpatialObjectsCount > MaxSpatialObjectsCount)
            {
                validationResultsList.Add(
                    ValidationResult.CreateError(string.Format(MySqlDataGeneratorSR.ValidationMinPointLessOrEqualToMaxPoint)));
                return validationResultsList;
            }

            return null;
        }

        public override void Assign(DgColumn column, DgSettings settings)
        {
            base.Assign(column, settings);
            // This runs after base.Assign, which sets the flag to true, so it overrides that. From
            // now on, setting Unique on a collection stays on this object only.
            this.duplicateUniqueModeForInternalGenerators = false;
        }
    }
}
