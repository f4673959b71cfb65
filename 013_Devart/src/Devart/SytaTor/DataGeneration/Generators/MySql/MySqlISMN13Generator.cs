/*
 * Registers ISMN13Generator as a MySQL type. The subclass adds a fixed GUID and nothing else.
 */
using System;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Core.Common;
using Devart.SytaTor.DataGeneration.Core.Generators;
using Devart.SytaTor.DataGeneration.Generators.Base;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Generators.MySql
{
    [Guid("33153e96-ecb2-4cd3-9e69-1fdef91e2c28")]
    public class MySqlISMN13Generator : ISMN13Generator
    {
        /// <summary>
        /// Forwards the options as given, so ISMN13Generator keeps full control of the output.
        /// </summary>
        public MySqlISMN13Generator(IGeneratorOptions options)
            : base(options) { }
    }
}
