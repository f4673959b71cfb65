/*
 * Subclasses ISMNGenerator for MySQL and declares no column types, match pattern or options type,
 * only a fixed GUID.
 */
using System;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Core.Common;
using Devart.SytaTor.DataGeneration.Core.Generators;
using Devart.SytaTor.DataGeneration.Generators.Base;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Generators.MySql
{
    [Guid("b1f9ceca-af45-4970-a94a-b8293b3ada0e")]
    public class MySqlISMNGenerator : ISMNGenerator
    {
        /// <summary>
        /// Passes the options to the base constructor without checking or changing them.
        /// </summary>
        public MySqlISMNGenerator(IGeneratorOptions options)
            : base(options) { }
    }
}
