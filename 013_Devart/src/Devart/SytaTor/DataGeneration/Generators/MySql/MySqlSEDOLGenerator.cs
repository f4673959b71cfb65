/*
 * Adds a MySQL-specific subclass of SEDOLGenerator that carries only a fixed GUID.
 */
using System;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Core.Common;
using Devart.SytaTor.DataGeneration.Core.Generators;
using Devart.SytaTor.DataGeneration.Generators.Base;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Generators.MySql
{
    [Guid("c0d7dbd0-0537-4425-9980-e29198075f95")]
    public class MySqlSEDOLGenerator : SEDOLGenerator
    {
        /// <summary>
        /// The options go to SEDOLGenerator as given, and no values are produced in this class.
        /// </summary>
        public MySqlSEDOLGenerator(IGeneratorOptions options)
            : base(options) { }
    }
}
