/*
 * A MySQL XML generator that inherits all generation from XmlGenerator. Its attributes offer it
 * only for the four text types (text, tinytext, mediumtext and longtext) under '.*' table and
 * column patterns at priority 0. It declares no options type or option view attribute of its own.
 */
using System;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Exceptions;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Generators.General;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Views;
using Devart.SytaTor.Repository;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.MySql.Options;

namespace Devart.SytaTor.DataGeneration.Generators.MySql
{

    [Guid("0B099B98-5C4E-4FBE-993C-684A1B21BA70")]
    [DgGeneratedType("text")]
    [DgGeneratedType("tinytext")]
    [DgGeneratedType("mediumtext")]
    [DgGeneratedType("longtext")]
    [DgMatchPattern(Table = ".*", Column = ".*", Priority = 0)]
    public class MySqlXmlGenerator : XmlGenerator
    {
        public MySqlXmlGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }
}
