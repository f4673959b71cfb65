using System;
using Devart.SytaTor.DataGeneration.Extentions;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.GeneralGenerator;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Views;
using Devart.SytaTor.MySql;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Devart.SytaTor.DataGeneration.MySql.Generators
{
    /// <summary>
    /// Represents the generator for a bit field.
    /// </summary>
    [DgGeneratedType("bool")]
    [DgGeneratedType("ubool")]
    [DgInfo(Name = "GeneratorNameBool", Description = "GeneratorDescriptionBool", ResourceSource = typeof(MySqlDataGeneratorSR), IsBaseGenerator = true)]
    [DgMatchPattern(Column = ".*", Table = ".*", Priority = 1)]
    [DgOptionView(typeof(BitGeneratorSettingsView), ViewModelType = typeof(BitGeneratorOptionsViewModel))]
    [DgOptionsType(typeof(BitGeneratorOptions))]
    [DgPreviewFormatter(typeof(MySqlGenerators.BooleanPreviewFormatter))]
    [Guid("5bc464a3-f1e7-4ce7-b7ca-6ab8db4ec9bd")]
    public class MySqlBoolGenerator : DataGenerator<short>
    {
        /// <summary>
        /// Holds the values still unused in unique mode. Only 0 and 1 exist, so a third value
        /// always collides.
        /// </summary>
        Stack<short> _uniqueValuesPool;
        private double _chanceOfTrue;

        /// <summary>
        /// Initializes a new instance of the MySqlBoolGenerator class.
        /// </summary>
        /// <param name="options">
        /// An object implementing the
        /// <see cref="Devart.SytaTor.DataGeneration.Interfaces.IGeneratorOptions"/> interface
        /// and containing values of the generator settings.
        /// </param>
        public MySqlBoolGenerator(IGeneratorOptions options)
            : base(options)
        {
            // The probability is read once at construction, so later changes to the options have
            // no effect on this instance.
            _chanceOfTrue = ((BitGeneratorOptions)this.Options).TrueProbability;
        }

        /// <summary>
        /// Generates the next value.
        /// </summary>
        /// <param name="context">An object implementing the <see cref="IDgContext"/> interface.</param>
        /// <returns>The next value of the specified type.</returns>
        protected override short GenerateNextRandom(IDgContext context)
        {
            if (this.IsUniqueMode)
            {
                if (_uniqueValuesPool is null)
                {
                    // Shuffling makes the order of the two unique values random, instead of always
                    // giving the same value first.
                    List<short> zerosAndOnes = new List<short> { 1, 0 };
                    ((IList<short>)zerosAndOnes).Shuffle(this.Random);
                    _uniqueValuesPool = new Stack<short>(zerosAndOnes);
                }
                // Both values have already been handed out, so no new unique value can be
                // produced.
                if (_uniqueValuesPool.Count == 0)
                    this.ThrowCollisionException();
                return _uniqueValuesPool.Pop();
            }

            // Uses <= against NextDouble, which lies in [0, 1). A probability of 1 therefore
            // always gives true, and 0 gives true only when NextDouble returns exactly 0.
            return Random.NextDouble() <= _chanceOfTrue ? (short)1 : (short)0;
        }
    }
}
