/*
 * Wraps ISBNGenerator in a MySQL-specific subclass whose only additions are this type and a fixed
 * GUID.
 */
using System;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Core.Common;
using Devart.SytaTor.DataGeneration.Core.Generators;
using Devart.SytaTor.DataGeneration.Generators.Base;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Generators.MySql
{
    [Guid("429da718-278b-43c1-b01c-910bd571a51f")]
    public class MySqlISBNGenerator : ISBNGenerator
    {
        /// <summary>
        /// Options pass to the base unchanged, so all generation is inherited.
        /// </summary>
        public MySqlISBNGenerator(IGeneratorOptions options)
            : base(options) { }
    }
}
