using System;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Extentions;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.GeneralGenerator;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.MySql.Generators
{
    /// <summary>
    /// Represents the generator for an ISIN field.
    /// </summary>
    [Guid("fb78b5e1-6a83-43aa-8ffd-3114297b843d")]
    public class MySqlISINGenerator : ISINGenerator
    {
        /// <summary>
        /// Initializes a new instance of the MySqlISINGenerator class.
        /// </summary>
        /// <param name="options">
        /// An object implementing the
        /// <see cref="Devart.SytaTor.DataGeneration.Interfaces.IGeneratorOptions"/> interface
        /// and containing values of the generator settings.
        /// </param>
        public MySqlISINGenerator(IGeneratorOptions options)
            : base(options)

        {
        }
    }
}
