/*
 * Exposes ISSN13Generator under a MySQL type. Unlike the text generators in this folder, it lists
 * no DgGeneratedType entries.
 */
using System;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Core.Common;
using Devart.SytaTor.DataGeneration.Core.Generators;
using Devart.SytaTor.DataGeneration.Generators.Base;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Generators.MySql
{
    [Guid("b5d86ae9-d7bc-4d64-8d6d-ae4f35f22b51")]
    public class MySqlISSN13Generator : ISSN13Generator
    {
        /// <summary>
        /// ISSN13Generator does all the work, using the options given here.
        /// </summary>
        public MySqlISSN13Generator(IGeneratorOptions options)
            : base(options) { }
    }
}
