/*
 * Subclasses UPCGenerator for MySQL and contributes a fixed GUID, with no type, match or options
 * attributes.
 */
using System;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Core.Common;
using Devart.SytaTor.DataGeneration.Core.Generators;
using Devart.SytaTor.DataGeneration.Generators.Base;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Generators.MySql
{
    [Guid("eae8bfd0-c8fe-40e1-9169-ac7aa4cb06de")]
    public class MySqlUPCGenerator : UPCGenerator
    {
        /// <summary>
        /// UPCGenerator receives the options unchanged and produces all values.
        /// </summary>
        public MySqlUPCGenerator(IGeneratorOptions options)
            : base(options) { }
    }
}
