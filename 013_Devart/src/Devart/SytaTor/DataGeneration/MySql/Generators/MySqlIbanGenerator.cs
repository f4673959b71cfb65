using System;
using Devart.SytaTor.DataGeneration.Extentions;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.GeneralGenerator;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using System.Runtime.InteropServices;

namespace Devart.SytaTor.DataGeneration.MySql.Generators
{
    /// <summary>
    /// Represents the generator for an IBAN field.
    /// </summary>
    [Guid("4b41e600-4c39-4f92-8b74-d323706cbc39")]
    public class MySqlIbanGenerator : IbanGenerator
    {
        /// <summary>
        /// Initializes a new instance of the MySqlIbanGenerator class.
        /// </summary>
        /// <param name="options">
        /// An object implementing the
        /// <see cref="Devart.SytaTor.DataGeneration.Interfaces.IGeneratorOptions"/> interface
        /// and containing values of the generator settings.
        /// </param>
        public MySqlIbanGenerator(IGeneratorOptions options)
            : base(options)

        {
        }
    }
}
