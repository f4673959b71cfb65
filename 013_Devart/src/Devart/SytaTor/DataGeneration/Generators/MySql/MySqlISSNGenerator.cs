/*
 * Provides a MySQL-named subclass of ISSNGenerator whose only metadata of its own is the GUID
 * below.
 */
using System;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Core.Common;
using Devart.SytaTor.DataGeneration.Core.Generators;
using Devart.SytaTor.DataGeneration.Generators.Base;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Generators.MySql
{
    /// <summary>
    /// Reading typeof(MySqlISSNGenerator).GUID returns this value, whatever the class is named.
    /// </summary>
    [Guid("3f3f7d52-bc9d-4e77-b8df-06de2dcd2ca5")]
    public class MySqlISSNGenerator : ISSNGenerator
    {
        public MySqlISSNGenerator(IGeneratorOptions options)
            : base(options) { }
    }
}
