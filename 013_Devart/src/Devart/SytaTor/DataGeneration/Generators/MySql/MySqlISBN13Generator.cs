/*
 * Gives the inherited ISBN13Generator a MySQL-specific type with its own fixed GUID, and adds no
 * other behavior or attributes.
 */
using System;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Core.Common;
using Devart.SytaTor.DataGeneration.Core.Generators;
using Devart.SytaTor.DataGeneration.Generators.Base;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Generators.MySql
{
    [Guid("546d6256-26ea-4f25-9895-f9fc31979045")]
    public class MySqlISBN13Generator : ISBN13Generator
    {
        /// <summary>
        /// Hands the options straight to ISBN13Generator, which does all the generation.
        /// </summary>
        public MySqlISBN13Generator(IGeneratorOptions options)
            : base(options) { }
    }
}
