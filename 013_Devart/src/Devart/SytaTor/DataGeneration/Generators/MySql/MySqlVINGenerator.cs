/*
 * Apart from the fixed GUID, the subclass declares no column types, match pattern or options type.
 */
using System;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Core.Common;
using Devart.SytaTor.DataGeneration.Generators.Base;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Generators.MySql
{
    /// <summary>
    /// MySQL registration of the VIN generator.
    /// </summary>
    [Guid("e0bf0cfd-af3e-4b72-aea5-09e5bdef7884")]
    public class MySqlVINGenerator : VINGenerator
    {
        /// <summary>
        /// The options are forwarded unchanged, so all generation is inherited from VINGenerator.
        /// </summary>
        public MySqlVINGenerator(IGeneratorOptions options)
            : base(options) {}
    }
}
