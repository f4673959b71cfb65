/*
 * Supplies MySQL-specific preview formatters and data generators to a generation framework that
 * reads their attributes. The formatters turn stored values into preview text. A numeric flag
 * becomes True or False, and a byte array becomes the decimal string of the unsigned 64-bit number
 * that BitValueConverter builds from it. Each generator class ties MySQL type names to a base
 * generator through DgGeneratedType and ranks itself with a DgMatchPattern priority. It may also
 * name an options type and a view, and most classes only forward their options to the base
 * constructor. The datetime and timestamp generators add their own logic: they redraw values that
 * do not exist in the local time zone, and they build shuffled boundary lists from the configured
 * min and max date parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Devart.SytaTor;
using Devart.SytaTor.DataGeneration.Extentions;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.Views;
using Devart.SytaTor.MySql;


namespace MySqlGenerators
{
    /// <summary>
    /// Excluded from automatic registration by DgRegisterIgnore, like the other formatters here.
    /// </summary>
    [DgRegisterIgnore()]
    internal class BooleanPreviewFormatter : IDgPreviewFormatter
    {
        #region IDgPreviewFormatter Members

        /// <summary>
        /// A null argument is not DBNull, so Convert.ToInt32 turns it into 0 and the result is
        /// "False". Examples: 1 gives "True", while 0 and 2 both give "False".
        /// </summary>
        public object Format(object arg)
        {
            // The DBNull test must come before the conversion, because Convert.ToInt32 throws on
            // DBNull.
            if (arg is System.DBNull)
            {
                return arg;
            }

            // Any numeric value equal to 1 shows as True and everything else as False; DBNull is
            // passed through unchanged.
            return (Convert.ToInt32(arg) == 1).ToString();
        }

        #endregion
    }

    /// <summary>
    /// Shows a bit value as a decimal number. The byte array goes to BitValueConverter.ToUInt64,
    /// and that unsigned result is printed with ToString.
    /// </summary>
    [DgRegisterIgnore()]
    internal class BinaryPreviewFormatter1 : IDgPreviewFormatter
    {
        #region IDgPreviewFormatter Members

        /// <summary>
        /// The return value is a string for real values but the untouched argument for DBNull or
        /// null, which is why the method returns object.
        /// </summary>
        public object Format(object arg)
        {
            // Both DBNull and null are returned as they are; formatters 2 to 7 check only DBNull
            // and pass a null argument on.
            if (Convert.IsDBNull(arg) || arg == null)
            {
                // Returning the argument itself keeps DBNull as DBNull instead of turning it into
                // text.
                return arg;
            }

            // A non-byte[] argument reaches the converter as null through the "as" cast.
            return BitValueConverter.ToUInt64(arg as byte[]).ToString();
        }

        #endregion
    }

    /// <summary>
    /// Converts the same way as formatter 1, with only the DBNull guard in front of the conversion.
    /// </summary>
    [DgRegisterIgnore()]
    internal class BinaryPreviewFormatter2 : IDgPreviewFormatter
    {
        #region IDgPreviewFormatter Members

        public object Format(object arg)
        {
            if (arg is System.DBNull)
            {
                return arg;
            }

            // The as cast gives null for a null argument as well, so the converter receives null
            // in that case.
            return BitValueConverter.ToUInt64(arg as byte[]).ToString();
        }

        #endregion
    }

    /// <summary>
    /// Its Format body matches formatter 2 line for line.
    /// </summary>
    [DgRegisterIgnore()]
    internal class BinaryPreviewFormatter3 : IDgPreviewFormatter
    {
        #region IDgPreviewFormatter Members

        public object Format(object arg)
        {
            if (arg is System.DBNull)
            {
                return arg;
            }

            return BitValueConverter.ToUInt64(arg as byte[]).ToString();
        }

        #endregion
    }

    /// <summary>
    /// Same body as formatters 2 and 3: a DBNull guard, then the conversion to an unsigned 64-bit
    /// number and its string.
    /// </summary>
    [DgRegisterIgnore()]
    internal class BinaryPreviewFormatter4 : IDgPreviewFormatter
    {
        #region IDgPreviewFormatter Members

        public object Format(object arg)
        {
            if (arg is System.DBNull)
            {
                return arg;
            }

            return BitValueConverter.ToUInt64(arg as byte[]).ToString();
        }

        #endregion
    }

    /// <summary>
    /// Identical in behaviour to formatters 2 to 4.
    /// </summary>
    [DgRegisterIgnore()]
    internal class BinaryPreviewFormatter5 : IDgPreviewFormatter
    {
        #region IDgPreviewFormatter Members

        public object Format(object arg)
        {
            if (arg is System.DBNull)
            {
                return arg;
            }
            return BitValueConverter.ToUInt64(arg as byte[]).ToString();
        }

        #endregion
    }

    /// <summary>
    /// Identical in behaviour to formatters 2 to 5.
    /// </summary>
    [DgRegisterIgnore()]
    internal class BinaryPreviewFormatter6 : IDgPreviewFormatter
    {
        #region IDgPreviewFormatter Members

        public object Format(object arg)
        {
            if (arg is System.DBNull)
            {
                return arg;
            }

            return BitValueConverter.ToUInt64(arg as byte[]).ToString();
        }

        #endregion
    }

    /// <summary>
    /// Identical in behaviour to formatters 2 to 6.
    /// </summary>
    [DgRegisterIgnore()]
    internal class BinaryPreviewFormatter7 : IDgPreviewFormatter
    {
        #region IDgPreviewFormatter Members

        public object Format(object arg)
        {
            if (arg is System.DBNull)
            {
                return arg;
            }

            return BitValueConverter.ToUInt64(arg as byte[]).ToString();
        }

        #endregion
    }

    /// <summary>
    /// Like formatter 1, it checks for both DBNull and null before converting.
    /// </summary>
    [DgRegisterIgnore()]
    internal class BinaryPreviewFormatter8 : IDgPreviewFormatter
    {
        #region IDgPreviewFormatter Members

        public object Format(object arg)
        {
            if (Convert.IsDBNull(arg) || arg == null)
            {
                return arg;
            }

            return BitValueConverter.ToUInt64(arg as byte[]).ToString();
        }

        #endregion
    }
}

namespace Devart.SytaTor.DataGeneration.Generators.MySql
{
    /// <summary>
    /// Carries only a Guid, with no DgGeneratedType or DgMatchPattern, so this class names no MySQL
    /// column type. All generation comes from CUSIPGenerator.
    /// </summary>
    [
        Guid("df0f56de-efbb-4584-ab5e-4d31f9b1e530"),
    ]
    public class MySqlCUSIPGenerator : CUSIPGenerator
    {
        /// <summary>
        /// Passes the options straight to the base class; nothing MySQL-specific is set up.
        /// </summary>
        public MySqlCUSIPGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }

    /// <summary>
    /// Priority 1 with patterns matching any table and column lets this generator be chosen for
    /// every date column.
    /// </summary>
    [
        Guid("cc0a6deb-3802-46dc-a0f1-87e9dc4d3a89"),
        DgGeneratedType("date"),
        DgMatchPattern(Priority = 1, Table = ".*", Column = ".*"),
        DgOptionsType(typeof(MySqlDateGeneratorOptions)),
        DgOptionView(typeof(DateTimeGeneratorSettingsView), ViewModelType = typeof(DateTimeOptionsViewModel))
    ]
    public class MySqlDateGenerator : DateGenerator
    {
        /// <summary>
        /// DgOptionsType names MySqlDateGeneratorOptions for this class, but the constructor does
        /// not check the type of what it receives.
        /// </summary>
        public MySqlDateGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }

    /// <summary>
    /// DgInfo here takes its name and description keys from DataGeneratorSR, while several of the
    /// MySQL-only generators below use MySqlDataGeneratorSR.
    /// </summary>
    [
        Guid("273f908e-30e8-49d7-aacd-daac2e664015"),
        DgInfo(Name = "GeneratorNameDateTime", Description = "GeneratorDescriptionDateTime", ResourceSource = typeof(DataGeneratorSR), IsBaseGenerator = true),
        DgGeneratedType("datetime"),
        DgMatchPattern(Priority = 1, Table = ".*", Column = ".*"),
        DgOptionsType(typeof(MySqlDateTimeGeneratorOptions)),
        DgOptionView(typeof(DateTimeGeneratorSettingsView), ViewModelType = typeof(DateTimeOptionsViewModel))
    ]
    public class MySqlDateTimeGenerator : DateGeneratorBase<object>
    {
        public MySqlDateTimeGenerator(IGeneratorOptions options)
            : base(options)
        {
        }

        /// <summary>
        /// Kept as a field, yet only GenerateNextRandom reads or writes it in this class.
        /// </summary>
        int invalidTimeCount;

        /// <summary>
        /// Draws dates from NextDate until one is a real local time. Example: if the first draw
        /// falls in a skipped hour and the second does not, the counter ends at 1 and the second
        /// value is returned.
        /// </summary>
        protected override object GenerateNextRandom(IDgContext context)
        {
            DateTime result;
            // The counter is reset on each call, so the limit of 1000 applies to one value, not to
            // the whole run.
            invalidTimeCount = 0;
            // The loop sets this flag on every pass before the while test, so its starting value
            // never decides the outcome.
            bool isInvalidTime = false;

            do
            {
                // NextDate returns object rather than DateTime, so DBNull has to be tested before
                // converting.
                var randomValue = this.NextDate(context);
                if (randomValue is DBNull)
                {
                    // A DBNull draw ends the method at once and is not counted as invalid.
                    return randomValue;
                }

                // Convert.ToDateTime unboxes or converts the drawn value; it throws if the value
                // cannot be read as a date.
                result = Convert.ToDateTime(randomValue);
                // Local times that fall in a daylight-saving gap do not exist, so they are
                // redrawn.
                isInvalidTime = TimeZoneInfo.Local.IsInvalidTime(result);

                if (isInvalidTime)
                {
                    // Only invalid draws raise the counter; a valid draw ends the loop without
                    // touching it.
                    invalidTimeCount++;
                }

                // Stops after 1000 invalid draws, so a range made only of skipped local times
                // cannot loop forever.
                if (invalidTimeCount >= 1000)
                {
                    // The loop has no other exit in this case, so the method ends here only if
                    // ThrowCollisionException throws.
                    this.ThrowCollisionException();
                }

            } while (isInvalidTime);

            // The DateTime is boxed into object to match the generator's object type parameter.
            return result;
        }

        /// <summary>
        /// Builds the obligatory boundary set from the min and max dates, each split into year
        /// through millisecond, then casts it to object and shuffles it.
        /// </summary>
        protected override List<object> GenerateObligatoryBoundaryValues()
        {
            // The cast throws InvalidCastException if Options is not a
            // MySqlDateTimeGeneratorOptions.
            var options = (MySqlDateTimeGeneratorOptions) this.Options;
            // minDateTime and maxDateTime come from the base class; IsRandomizeTime is passed as
            // the last argument to the helper.
            var boundaryDateTimes = DateTimeRandomHelper.GenerateBoundaryDateTimeCombinations(this.minDateTime.Year, this.minDateTime.Month,
                this.minDateTime.Day, this.minDateTime.Hour, this.minDateTime.Minute,
                this.minDateTime.Second, this.minDateTime.Millisecond,
                this.maxDateTime.Year, this.maxDateTime.Month,
                this.maxDateTime.Day, this.maxDateTime.Hour, this.maxDateTime.Minute,
                this.maxDateTime.Second, this.maxDateTime.Millisecond, options.IsRandomizeTime);
            // The lambda assigns only to its parameter, so the list items keep their seconds and
            // milliseconds.
            boundaryDateTimes.ForEach(v => v = v.SetSeconds(0).SetMilliseconds(0));
            // Cast<object> boxes each DateTime so the list matches the List<object> return type.
            var result = boundaryDateTimes.Cast<object>().ToList();
            // Shuffled with the generator's own Random, so the order repeats for the same seed.
            result.Shuffle(this.Random);
            // ToList builds a new list on each call, so callers never share one list between
            // calls.
            return result;
        }

        /// <summary>
        /// Supplies the near-boundary values that are added beside the obligatory ones; the two
        /// lists are built independently.
        /// </summary>
        protected override List<object> GenerateSupplementalBoundaryValues()
        {
            // As above, this cast throws if the options are of another type.
            var options = (MySqlDateTimeGeneratorOptions) this.Options;
            // Near-boundary values come from the same min/max parts as the obligatory set, with
            // the same IsRandomizeTime switch.
            var boundaryDateTimes = DateTimeRandomHelper.GenerateNearBoundaryDateTimeCombinations(this.minDateTime.Year,
                this.minDateTime.Month, this.minDateTime.Day, this.minDateTime.Hour,
                this.minDateTime.Minute,
                this.minDateTime.Second, this.minDateTime.Millisecond,
                this.maxDateTime.Year, this.maxDateTime.Month,
                this.maxDateTime.Day, this.maxDateTime.Hour, this.maxDateTime.Minute,
                this.maxDateTime.Second, this.maxDateTime.Millisecond, options.IsRandomizeTime);

            boundaryDateTimes.ForEach(v => v = v.SetSeconds(0).SetMilliseconds(0));
            var result = boundaryDateTimes.Cast<object>().ToList();
            result.Shuffle(this.Random);
            // Each call shuffles with the same Random instance, whose state moves on, so repeated
            // calls can return different orders.
            return result;
        }
    }

    /// <summary>
    /// Names four MySQL spellings of the decimal type and carries no DgOptionsType, unlike the
    /// double and float generators.
    /// </summary>
    [
        Guid("8ceb7ff1-e1cd-4c69-aa76-16f2cedaebc0"),
        DgGeneratedType("decimal"),
        DgGeneratedType("dec"),
        DgGeneratedType("numeric"),
        DgGeneratedType("fixed"),
        DgMatchPattern(Priority = 1, Table = ".*", Column = ".*")
    ]
    public class MySqlDecimalGenerator : DecimalGenerator
    {
        /// <summary>
        /// All decimal generation is left to DecimalGenerator.
        /// </summary>
        public MySqlDecimalGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }

    /// <summary>
    /// MySQL double maps to FloatGenerator here, while MySQL float maps to RealGenerator below.
    /// </summary>
    [
        Guid("a7c566fe-9bb1-4cbe-99f0-0633b670b29c"),
        DgInfo(Name = "GeneratorNameDouble", Description = "GeneratorDescriptionDouble", ResourceSource = typeof(DataGeneratorSR), IsBaseGenerator = true),
        DgGeneratedType("double"),
        DgMatchPattern(Priority = 1, Table = ".*", Column = ".*"),
        DgOptionsType(typeof(MySqlDoubleGeneratorOptions))
    ]
    public class MySqlDoubleGenerator : FloatGenerator
    {
        public MySqlDoubleGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }

    /// <summary>
    /// Only a Guid attribute, as for the CUSIP wrapper; generation comes from EAN13Generator.
    /// </summary>
    [
        Guid("291985e7-283d-48e8-9ad0-dcd57ace13b1"),
    ]
    public class MySqlEAN13Generator : EAN13Generator
    {
        public MySqlEAN13Generator(IGeneratorOptions options)
            : base(options)
        {
        }
    }

    /// <summary>
    /// Priority 0 ranks it below the priority-1 generators for the same text and binary types.
    /// </summary>
    [
        Guid("2729f9fa-d10b-4e92-b326-9da6ec9a83a8"),
        DgGeneratedType("mediumtext"),
        DgGeneratedType("longtext"),
        DgGeneratedType("tinytext"),
        DgGeneratedType("mediumblob"),
        DgGeneratedType("longblob"),
        DgGeneratedType("tinyblob"),
        DgGeneratedType("text"),
        DgGeneratedType("blob"),
        DgGeneratedType("char"),
        DgGeneratedType("varchar"),
        DgGeneratedType("binary"),
        DgGeneratedType("varbinary"),
        DgMatchPattern(Priority = 0, Table = ".*", Column = ".*"),
        DgOptionsType(typeof(MySqlFilesFolderGeneratorOptions)),
    ]
    public class MySqlFilesFolderGenerator : FilesFolderGenerator
    {
        /// <summary>
        /// The options are passed on unchanged; FilesFolderGenerator does the work.
        /// </summary>
        public MySqlFilesFolderGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }

    /// <summary>
    /// Uses RealGenerator as its base with MySqlFloatGeneratorOptions as its options type.
    /// </summary>
    [
        Guid("43e99e29-2f4c-4f07-9a9b-b77233cddee9"),
        DgInfo(Name = "GeneratorNameFloat", Description = "GeneratorDescriptionFloat", ResourceSource = typeof(DataGeneratorSR), IsBaseGenerator = true),
        DgGeneratedType("float"),
        DgMatchPattern(Priority = 1, Table = ".*", Column = ".*"),
        DgOptionsType(typeof(MySqlFloatGeneratorOptions))
    ]
    public class MySqlFloatGenerator : RealGenerator
    {
        public MySqlFloatGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }

    /// <summary>
    /// Only a Guid attribute, like the CUSIP and EAN13 wrappers.
    /// </summary>
    [
        Guid("caa3bfed-0207-409e-94ac-aacffa238a73"),
    ]
    public class MySqlIMEIGenerator : IMEIGenerator
    {
        public MySqlIMEIGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }

    /// <summary>
    /// Only a Guid attribute; IMEISVGenerator does the generation.
    /// </summary>
    [
        Guid("5300cc1e-4345-4fe0-9307-98a87940c11d"),
    ]
    public class MySqlIMEISVGenerator : IMEISVGenerator
    {
        public MySqlIMEISVGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }

    /// <summary>
    /// Only a Guid attribute; IMOGenerator does the generation.
    /// </summary>
    [
        Guid("18d2368c-cb14-48f8-b16f-acb384315138"),
    ]
    public class MySqlIMOGenerator : IMOGenerator
    {
        public MySqlIMOGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }

    /// <summary>
    /// The type names int and integer share one generator over IntegralGeneratorBase&lt;int&gt;,
    /// shown with MinMaxGeneratorView.
    /// </summary>
    [
        Guid("2b2655e1-3e68-4742-9480-1cc98d883bcc"),
        DgInfo(Name = "GeneratorNameInt", Description = "GeneratorDescriptionInt", ResourceSource = typeof(DataGeneratorSR), IsBaseGenerator = true),
        DgGeneratedType("integer"),
        DgGeneratedType("int"),
        DgMatchPattern(Priority = 1, Table = ".*", Column = ".*"),
        DgOptionsType(typeof(MySqlIntegerGeneratorOptions)),
        DgOptionView(typeof(MinMaxGeneratorView))
    ]
    public class MySqlIntegerGenerator : IntegralGeneratorBase<int>
    {
        public MySqlIntegerGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }

    /// <summary>
    /// This class adds no range check of its own for mediumint; it relies on
    /// IntegralGeneratorBase&lt;int&gt; and its options type.
    /// </summary>
    [
        Guid("a8440344-e1ec-4749-aaf1-a514cce54742"),
        DgInfo(Name = "GeneratorNameMediumInt", Description = "GeneratorDescriptionMediumInt", ResourceSource = typeof(MySqlDataGeneratorSR), IsBaseGenerator = true),
        DgGeneratedType("mediumint"),
        DgMatchPattern(Priority = 1, Table = ".*", Column = ".*"),
        DgOptionsType(typeof(MySqlMediumIntegerGeneratorOptions)),
        DgOptionView(typeof(MinMaxGeneratorView))
    ]
    public class MySqlMediumIntegerGenerator : IntegralGeneratorBase<int>
    {
        public MySqlMediumIntegerGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }

    /// <summary>
    /// This shares the char and text types with the file and JSON string generators but has the
    /// higher priority, 1.
    /// </summary>
    [
        Guid("C2F90E3F-8148-4F68-9436-F61EDE7519CD"),
        DgGeneratedType("char"),
        DgGeneratedType("varchar"),
        DgGeneratedType("longtext"),
        DgGeneratedType("mediumtext"),
        DgGeneratedType("tinytext"),
        DgGeneratedType("text"),
        DgMatchPattern(Priority = 1, Table = ".*", Column = ".*"),
        DgOptionsType(typeof(MySqlRegularExpressionGeneratorOptions))
    ]
    public class MySqlStringRegularExpressionGenerator : RegularExpressionGenerator
    {
        /// <summary>
        /// All pattern-based generation comes from RegularExpressionGenerator.
        /// </summary>
        public MySqlStringRegularExpressionGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }

    /// <summary>
    /// The timestamp generator has the same draw-and-retry logic as the datetime generator but its
    /// own options type.
    /// </summary>
    [
        Guid("66967b51-ec4d-418e-a49b-fb74ef7dc06e"),
        DgInfo(Name = "GeneratorNameTimestamp", Description = "GeneratorDescriptionTimestamp", ResourceSource = typeof(MySqlDataGeneratorSR), IsBaseGenerator = true),
        DgGeneratedType("timestamp"),
        DgMatchPattern(Priority = 1, Table = ".*", Column = ".*"),
        DgOptionsType(typeof(MySqlTimestampGeneratorOptions)),
        DgOptionView(typeof(DateTimeGeneratorSettingsView), ViewModelType = typeof(DateTimeOptionsViewModel))
    ]
    public class MySqlTimestampGenerator : DateGeneratorBase<object>
    {
        public MySqlTimestampGenerator(IGeneratorOptions options)
            : base(options)
        {
            // This counter is never reset in GenerateNextRandom, so the limit of 1000 counts
            // invalid draws over the whole life of the generator, not per value.
            invalidTimeCount = 0;
        }

        /// <summary>
        /// Shared by every call on this instance; the constructor sets it to 0 once.
        /// </summary>
        int invalidTimeCount;

        /// <summary>
        /// Works like the datetime generator's loop: DBNull returns at once, invalid local times
        /// are redrawn, and the counter decides when ThrowCollisionException is called. Example:
        /// after 999 invalid draws in earlier calls, one more invalid draw reaches 1000.
        /// </summary>
        protected override object GenerateNextRandom(IDgContext context)
        {
            DateTime result;
            bool isInvalidTime = false;

            do
            {
                // DBNull must be checked on the raw object before any conversion, as in the
                // datetime generator.
                var randomValue = this.NextDate(context);
                if (randomValue is DBNull)
                {
                    return randomValue;
                }

                result = Convert.ToDateTime(randomValue);
                // Same gap check as the datetime generator: times that do not exist in the local
                // zone are drawn again.
                isInvalidTime = TimeZoneInfo.Local.IsInvalidTime(result);

                if (isInvalidTime)
                {
                    invalidTimeCount++;
                }

                // The check runs on every pass, including valid draws, once the counter has
                // reached 1000.
                if (invalidTimeCount >= 1000)
                {
                    this.ThrowCollisionException();
                }

            } while (isInvalidTime);

            // Boxed into object for the DateGeneratorBase<object> contract.
            return result;
        }

        protected override List<object> GenerateObligatoryBoundaryValues()
        {
            // The cast throws InvalidCastException if Options is not a
            // MySqlTimestampGeneratorOptions.
            var options = (MySqlTimestampGeneratorOptions) this.Options;

            // Uses the same helper and the same min and max parts as the datetime generator; only
            // the options type differs.
            var boundaryDateTimes = DateTimeRandomHelper.GenerateBoundaryDateTimeCombinations(this.minDateTime.Year, this.minDateTime.Month,
                this.minDateTime.Day, this.minDateTime.Hour, this.minDateTime.Minute,
                this.minDateTime.Second, this.minDateTime.Millisecond,
                this.maxDateTime.Year, this.maxDateTime.Month,
                this.maxDateTime.Day, this.maxDateTime.Hour, this.maxDateTime.Minute,
                this.maxDateTime.Second, this.maxDateTime.Millisecond, options.IsRandomizeTime);

            // The assignment changes only the lambda parameter; the listed values are passed on as
            // generated.
            boundaryDateTimes.ForEach(v => v = v.SetSeconds(0).SetMilliseconds(0));
            var result = boundaryDateTimes.Cast<object>().ToList();
            // The shuffle uses the generator's Random, so the order follows its seed.
            result.Shuffle(this.Random);
            return result;
        }

        protected override List<object> GenerateSupplementalBoundaryValues()
        {
            // Only IsRandomizeTime is read from these options in this method.
            var options = (MySqlTimestampGeneratorOptions) this.Options;
            // Near-boundary combinations come from the same twelve date parts and the same
            // IsRandomizeTime switch.
            var boundaryDateTimes = DateTimeRandomHelper.GenerateNearBoundaryDateTimeCombinations(this.minDateTime.Year,
                this.minDateTime.Month, this.minDateTime.Day, this.minDateTime.Hour,
                this.minDateTime.Minute,
                this.minDateTime.Second, this.minDateTime.Millisecond,
                this.maxDateTime.Year, this.maxDateTime.Month,
                this.maxDateTime.Day, this.maxDateTime.Hour, this.maxDateTime.Minute,
                this.maxDateTime.Second, this.maxDateTime.Millisecond, options.IsRandomizeTime);

            boundaryDateTimes.ForEach(v => v = v.SetSeconds(0).SetMilliseconds(0));
            var result = boundaryDateTimes.Cast<object>().ToList();
            result.Shuffle(this.Random);
            // Returns a new list on each call.
            return result;
        }
    }

    /// <summary>
    /// The unsigned decimal generator takes the udec family of type names, apart from the signed
    /// decimal generator.
    /// </summary>
    [
        Guid("d85e4f13-0d2f-4970-8fdf-77e45465fe71"),
        DgInfo(Name = "GeneratorNameUnsignedDecimal", Description = "GeneratorDescriptionUnsignedDecimal", ResourceSource = typeof(MySqlDataGeneratorSR), IsBaseGenerator = true),
        DgGeneratedType("udec"),
        DgGeneratedType("udecimal"),
        DgGeneratedType("ufixed"),
        DgGeneratedType("unumeric"),
        DgMatchPattern(Priority = 1, Table = ".*", Column = ".*")
    ]
    public class MySqlUnsignedDecimalGenerator : DecimalGenerator
    {
        public MySqlUnsignedDecimalGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }

    /// <summary>
    /// Same base class and options type as the signed double generator; the type name udouble and
    /// its DgInfo keys differ.
    /// </summary>
    [
        Guid("d245ab38-9196-4e07-a423-20ce74783ee8"),
        DgInfo(Name = "GeneratorNameUnsignedDouble", Description = "GeneratorDescriptionUnsignedDouble", ResourceSource = typeof(MySqlDataGeneratorSR), IsBaseGenerator = true),
        DgGeneratedType("udouble"),
        DgMatchPattern(Priority = 1, Table = ".*", Column = ".*"),
        DgOptionsType(typeof(MySqlDoubleGeneratorOptions))
    ]
    public class MySqlUnsignedDoubleGenerator : FloatGenerator
    {
        public MySqlUnsignedDoubleGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }

    /// <summary>
    /// Same base class and options type as the signed float generator, registered under ufloat.
    /// </summary>
    [
        Guid("9deaa034-3dc6-4e51-903e-aaee2df2c72e"),
        DgInfo(Name = "GeneratorNameUnsignedFloat", Description = "GeneratorDescriptionUnsignedFloat", ResourceSource = typeof(MySqlDataGeneratorSR), IsBaseGenerator = true),
        DgGeneratedType("ufloat"),
        DgMatchPattern(Priority = 1, Table = ".*", Column = ".*"),
        DgOptionsType(typeof(MySqlFloatGeneratorOptions))
    ]
    public class MySqlUnsignedFloatGenerator : RealGenerator
    {
        public MySqlUnsignedFloatGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }

    /// <summary>
    /// MinIntPart = 1 in the match pattern sets a lower bound on the integer part for bit columns.
    /// </summary>
    [
        Guid("317d2b06-4bed-4179-afaa-c3fefa3b71f7"),
        DgInfo(Name = "GeneratorNameBit", Description = "GeneratorDescriptionBit", ResourceSource = typeof(MySqlDataGeneratorSR), IsBaseGenerator = true),
        DgGeneratedType("bit"),
        DgMatchPattern(Priority = 1, Table = ".*", Column = ".*", MinIntPart = 1),
        DgOptionsType(typeof(MySqlBitGeneratorOptions)),
        DgOptionView(typeof(MinMaxGeneratorView))
    ]
    public class MySqlBitGenerator : IntegralGeneratorBase<long>
    {
        /// <summary>
        /// Uses IntegralGeneratorBase&lt;long&gt;, whereas the int and mediumint generators use
        /// &lt;int&gt;.
        /// </summary>
        public MySqlBitGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }

    /// <summary>
    /// Json generator for MySQL
    /// </summary>
    [
        Guid("d9f20c06-15d7-43b4-a8f9-c6b6b43ab7d9"),
        DgGeneratedType("json"),
        DgMatchPattern(Priority = 1, Table = ".*", Column = ".*"),
        DgOptionsType(typeof(MySqlJSonGeneratorOptions))
    ]
    public class MySqlJsonGenerator : JsonGenerator
    {
        /// <summary>
        /// Bound only to the MySQL json type at priority 1; generation comes from JsonGenerator.
        /// </summary>
        public MySqlJsonGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }

    /// <summary>
    /// Json string generator for MySQL
    /// </summary>
    [
        Guid("285d33f9-913b-4e38-948d-988d1c63dc5c"),
        DgGeneratedType("char"),
        DgGeneratedType("varchar"),
        DgGeneratedType("text"),
        DgGeneratedType("tinytext"),
        DgGeneratedType("mediumtext"),
        DgGeneratedType("longtext"),
        DgMatchPattern(Priority = 0, Table = ".*", Column = ".*"),
        DgOptionsType(typeof(MySqlJSonGeneratorOptions))
    ]
    public class MySqlJsonStringGenerator : JsonGenerator
    {
        /// <summary>
        /// Shares MySqlJSonGeneratorOptions with the json generator but is registered for text
        /// types at priority 0, below the regular expression generator.
        /// </summary>
        public MySqlJsonStringGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }
}
