/*
 * Writes and reads a static-data table's script in the scripts folder, and converts database rows
 * into the value types that reading produces. Writing leaves the INSERT text to the DML generator.
 * Reading runs a private cursor-based Reader over the file: it skips statements that are not
 * INSERTs, checks that every INSERT names the same columns, and reorders each row into the first
 * INSERT's column order. Normalize sends each database value through the generator's literal and
 * back through the same Reader, so both sides compare in the same terms.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.SourceControl.Actions.Logic
{
    /// <summary>
    /// A static-data table's rows in a scripts folder: "Data\&lt;table&gt;.sql", one INSERT a row in key order
    /// (as the scripts-folder verb writes data). Read back, a row's values are what its literals say: NULL, a
    /// number (Int64, Decimal or Double), a string, a binary X'..' value; the database's rows are compared in
    /// the same terms (Normalize), so a row reads equal to the row it was written from.
    /// </summary>
    internal static class StaticDataScript
    {
        public const string FolderName = "Data";

        /// <summary>
        /// UTF-8 without a byte order mark.
        /// </summary>
        private static readonly Encoding ScriptEncoding = new UTF8Encoding(false);

        /// <summary>
        /// Multiline lets ^ match at each line start; because . stops at a line break, the greedy
        /// group runs to the line's last closing parenthesis.
        /// </summary>
        private static readonly Regex PrimaryKey = new Regex(@"^\s*PRIMARY KEY\s*\((.*)\)", RegexOptions.IgnoreCase | RegexOptions.Multiline);

        /// <summary>
        /// Example: table t under root r gives r\Data\ followed by t as escaped by
        /// ScriptFolderUtils.EscapeFileName, plus .sql.
        /// </summary>
        public static string GetFilePath(string root, string tableName)
        {
            return Path.Combine(root, FolderName, ScriptFolderUtils.EscapeFileName(tableName) + ".sql");
        }

        /// <summary>
        /// The tables the folder holds data scripts of.
        /// </summary>
        public static IEnumerable<string> GetTableNames(string root)
        {
            string folder = Path.Combine(root, FolderName);
            // A folder that does not exist yields no names rather than an error.
            if (!Directory.Exists(folder))
                return new string[0];
            // File names are unescaped back to table names and sorted ordinally, so the order is
            // stable.
            return Directory.GetFiles(folder, ScriptFolderUtils.ScriptFolderFilter).Select(f => ScriptFolderUtils.UnescapeFileName(Path.GetFileNameWithoutExtension(f))).OrderBy(n => n, StringComparer.Ordinal).ToList();
        }

        /// <summary>
        /// The key columns a table's script names in its PRIMARY KEY line; empty when it has none.
        /// </summary>
        public static IList<string> GetKeyColumns(string createTable)
        {
            // A null script is treated as having no PRIMARY KEY line.
            Match match = createTable == null ? Match.Empty : PrimaryKey.Match(createTable);
            if (!match.Success)
                return new string[0];
            // Example: "PRIMARY KEY (`a`,`b`(10))," captures "`a`,`b`(10)"; splitting and trimming
            // give "a" and "b", with the trailing prefix length removed and doubled backticks
            // undone.
            return match.Groups[1].Value.Split(',').Select(c => Regex.Replace(c.Trim(), @"\(\d+\)$", string.Empty).Trim('`').Replace("``", "`")).ToList();
        }

        public static void Write(string path, TableRecords records, IDmlGenerator generator)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Rows are written in the order records.Rows holds them, one generated INSERT each,
            // and the file is overwritten.
            File.WriteAllText(path, generator.FormatScript(records.Rows.Select(row => generator.GetInsertStatement(records.TableName, records.Columns, row))), ScriptEncoding);
        }

        /// <summary>
        /// The database's rows in the terms a data script reads back in.
        /// </summary>
        public static TableRecords Normalize(TableRecords records, IDmlGenerator generator)
        {
            TableRecords normalized = new TableRecords(records.TableName, records.Columns, records.KeyColumns);
            foreach (object[] row in records.Rows)
                normalized.Rows.Add(row.Select(value => new Reader(generator.FormatLiteral(value)).ReadValue()).ToArray());
            return normalized;
        }

        /// <summary>
        /// The rows of the script's INSERT statements into the table (statements of other kinds are passed over);
        /// the columns are those of the first INSERT.
        /// </summary>
        public static TableRecords Read(string path, string tableName, IList<string> keyColumns)
        {
            Reader reader = new Reader(File.ReadAllText(path));
            // Created from the first INSERT, whose columns fix the order of every row.
            TableRecords records = null;
            while (reader.SkipToInsert())
            {
                // The table name is read only to move past it.
                reader.ReadName();
                List<string> columns = reader.ReadColumns();
                if (records == null)
                    records = new TableRecords(tableName, columns, keyColumns);
                // order[j] is where this INSERT holds the first INSERT's column j. Example: a
                // first INSERT of (a,b) and a later one of (b,a) give order [1,0], so values (2,1)
                // are stored as (1,2).
                int[] order = records.Columns.Select(c => columns.FindIndex(n => string.Equals(n, c, StringComparison.OrdinalIgnoreCase))).ToArray();
                // A column the first INSERT lacks gives -1; the count check also catches extra
                // columns.
                if (order.Contains(-1) || columns.Count != records.Columns.Count)
                    throw new FormatException(path + ": every INSERT of a data script names the same columns.");
                // Enumerating every row also moves the reader past the statement's semicolon.
                foreach (object[] values in reader.ReadRows())
                {
                    if (values.Length != columns.Count)
                        throw new FormatException(path + ": a row has " + values.Length + " values for " + columns.Count + " columns.");
                    records.Rows.Add(order.Select(i => values[i]).ToArray());
                }
            }
            // A script with no INSERT gives a table with no columns and no rows.
            return records ?? new TableRecords(tableName, new List<string>(), keyColumns);
        }

        /// <summary>
        /// The script's text as MySQL reads it: quoted names and strings (with backslash escapes and doubled quotes),
        /// comments, literals.
        /// </summary>
        private sealed class Reader
        {
            private readonly string text;
            /// <summary>
            /// Offset of the next unread character; every method starts here and leaves it just
            /// past what it consumed.
            /// </summary>
            private int position;

            public Reader(string text)
            {
                this.text = text;
            }

            /// <summary>
            /// Moves past the next "INSERT [INTO]" that starts a statement; false at the end.
            /// </summary>
            public bool SkipToInsert()
            {
                // Each pass either stops at an INSERT statement or skips one whole other
                // statement. INSERT must be a whole word, so INSERTED does not match, and INTO is
                // optional.
                while (true)
                {
                    SkipBlanks();
                    if (position >= text.Length)
                        return false;
                    string word = PeekWord();
                    if (string.Equals(word, "INSERT", StringComparison.OrdinalIgnoreCase))
                    {
                        position += word.Length;
                        SkipBlanks();
                        if (string.Equals(PeekWord(), "INTO", StringComparison.OrdinalIgnoreCase))
                            position += 4;
                        return true;
                    }
                    SkipStatement();
                }
            }

            /// <summary>
            /// For a qualified name such as `db`.`t`, each part replaces the one before, so only t
            /// is returned.
            /// </summary>
            public string ReadName()
            {
                string name = ReadIdentifier();
                SkipBlanks();
                while (position < text.Length && text[position] == '.')
                {
                    position++;
                    name = ReadIdentifier();
                    SkipBlanks();
                }
                return name;
            }

            /// <summary>
            /// Both VALUES and VALUE are accepted after the column list; anything else throws.
            /// </summary>
            public List<string> ReadColumns()
            {
                Expect('(');
                List<string> columns = new List<string>();
                do
                {
                    columns.Add(ReadIdentifier());
                    SkipBlanks();
                }
                while (TryRead(','));
                Expect(')');
                SkipBlanks();
                string word = PeekWord();
                if (!string.Equals(word, "VALUES", StringComparison.OrdinalIgnoreCase) && !string.Equals(word, "VALUE", StringComparison.OrdinalIgnoreCase))
                    throw Error("VALUES");
                position += word.Length;
                return columns;
            }

            /// <summary>
            /// An iterator: position moves only as rows are enumerated, and the closing semicolon
            /// check runs only after the last row has been taken. Example: (1,'a'),(2,'b'); yields
            /// two arrays.
            /// </summary>
            public IEnumerable<object[]> ReadRows()
            {
                do
                {
                    Expect('(');
                    List<object> values = new List<object>();
                    do
                        values.Add(ReadValue());
                    while (TryRead(','));
                    Expect(')');
                    yield return values.ToArray();
                }
                while (TryRead(','));
                SkipBlanks();
                if (position < text.Length && text[position] != ';')
                    throw Error("';'");
                // At the end of the text this steps one past it, which later length checks still
                // treat as the end.
                position++;
            }

            public object ReadValue()
            {
                SkipBlanks();
                if (position >= text.Length)
                    throw Error("a value");
                char c = text[position];
                // Double-quoted values are strings too and follow the same escape rules.
                if (c == '\'' || c == '"')
                    return ReadQuoted();
                if ((c == 'X' || c == 'x') && position + 1 < text.Length && text[position + 1] == '\'')
                {
                    // Example: X'0aFF' skips the X, reads 0aFF as quoted text and gives bytes 0x0A
                    // and 0xFF; an odd last digit is left out.
                    position++;
                    string hex = ReadQuoted();
                    byte[] bytes = new byte[hex.Length / 2];
                    for (int i = 0; i < bytes.Length; i++)
                        bytes[i] = byte.Parse(hex.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                    return bytes;
                }
                if (char.IsLetter(c))
                {
                    string word = PeekWord();
                    position += word.Length;
                    switch (word.ToUpperInvariant())
                    {
                        case "NULL":
                            return null;
                        // TRUE and FALSE become 1 and 0 as Int64, equal to the integer literals 1
                        // and 0.
                        case "TRUE":
                            return 1L;
                        case "FALSE":
                            return 0L;
                    }
                    throw Error("a value");
                }
                int start = position;
                if (c == '-' || c == '+')
                    position++;
                // A sign is taken only after e or E, so 1e-3 is one number while 1-3 stops at the
                // minus.
                while (position < text.Length && (char.IsDigit(text[position]) || text[position] == '.' || text[position] == 'e' || text[position] == 'E'
                    || ((text[position] == '-' || text[position] == '+') && (text[position - 1] == 'e' || text[position - 1] == 'E'))))
                    position++;
                string number = text.Substring(start, position - start);
                // Example: -12 gives Int64, 1.5 gives Decimal, 1e3 gives Double 1000, and
                // 99999999999999999999, too big for Int64, falls through to Decimal; an empty
                // number throws.
                if (number.IndexOfAny(new[] { 'e', 'E' }) >= 0)
                    return double.Parse(number, CultureInfo.InvariantCulture);
                if (number.IndexOf('.') < 0 && long.TryParse(number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out long integer))
                    return integer;
                if (decimal.TryParse(number, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal exact))
                    return exact;
                throw Error("a value");
            }

            /// <summary>
            /// Backtick names go through ReadQuoted without backslash escapes; bare names are whole
            /// words of letters, digits, _ and $.
            /// </summary>
            private string ReadIdentifier()
            {
                SkipBlanks();
                if (position < text.Length && text[position] == '`')
                    return ReadQuoted();
                string word = PeekWord();
                if (word.Length == 0)
                    throw Error("a name");
                position += word.Length;
                return word;
            }

            private string ReadQuoted()
            {
                // The opening quote is consumed, and the same character closes the value.
                char quote = text[position++];
                StringBuilder value = new StringBuilder();
                while (true)
                {
                    if (position >= text.Length)
                        throw Error(quote.ToString());
                    char c = text[position++];
                    if (c == quote)
                    {
                        // A doubled quote stands for one literal quote, so 'it''s' reads as it's.
                        if (position < text.Length && text[position] == quote)
                        {
                            value.Append(quote);
                            position++;
                            continue;
                        }
                        return value.ToString();
                    }
                    // \Z gives character 0x1A, and an unknown escape keeps its character, so \\
                    // gives one backslash and \' a quote. A backslash as the last character is
                    // appended, and the unterminated value then throws.
                    if (c == '\\' && quote != '`' && position < text.Length)
                    {
                        char escaped = text[position++];
                        switch (escaped)
                        {
                            case '0': value.Append('\0'); break;
                            case 'n': value.Append('\n'); break;
                            case 'r': value.Append('\r'); break;
                            case 't': value.Append('\t'); break;
                            case 'b': value.Append('\b'); break;
                            case 'Z': value.Append('\u001a'); break;
                            default: value.Append(escaped); break;
                        }
                        continue;
                    }
                    value.Append(c);
                }
            }

            /// <summary>
            /// Does not move position, and returns an empty string when the next character cannot
            /// start a word.
            /// </summary>
            private string PeekWord()
            {
                int end = position;
                while (end < text.Length && (char.IsLetterOrDigit(text[end]) || text[end] == '_' || text[end] == '$'))
                    end++;
                return text.Substring(position, end - position);
            }

            /// <summary>
            /// Moves past the statement that starts here (to its semicolon, or a DELIMITER line's end).
            /// </summary>
            private void SkipStatement()
            {
                // A DELIMITER line ends at its line break, not at a semicolon, so it is skipped
                // line by line.
                if (string.Equals(PeekWord(), "DELIMITER", StringComparison.OrdinalIgnoreCase))
                {
                    int end = text.IndexOf('\n', position);
                    position = end < 0 ? text.Length : end + 1;
                    return;
                }
                while (position < text.Length && text[position] != ';')
                {
                    char c = text[position];
                    // Quoted text is skipped whole, so a semicolon inside a string or name does
                    // not end the statement; the blanks skip does the same for comments.
                    if (c == '\'' || c == '"' || c == '`')
                        ReadQuoted();
                    else
                    {
                        position++;
                        SkipBlanks();
                    }
                }
                position++;
            }

            private void SkipBlanks()
            {
                while (position < text.Length)
                {
                    // -- starts a comment only when whitespace follows it, as MySQL requires; #
                    // always starts one, and both run to the end of the line.
                    if (char.IsWhiteSpace(text[position]))
                        position++;
                    else if (text[position] == '#' || (text[position] == '-' && position + 2 < text.Length && text[position + 1] == '-' && char.IsWhiteSpace(text[position + 2])))
                    {
                        int end = text.IndexOf('\n', position);
                        position = end < 0 ? text.Length : end + 1;
                    }
                    else if (text[position] == '/' && position + 1 < text.Length && text[position + 1] == '*')
                    {
                        int end = text.IndexOf("*/", position + 2, StringComparison.Ordinal);
                        position = end < 0 ? text.Length : end + 2;
                    }
                    else
                        return;
                }
            }

            private bool TryRead(char c)
            {
                // Blanks and comments are skipped before the character is tested, so callers need
                // not skip them first.
                SkipBlanks();
                if (position < text.Length && text[position] == c)
                {
                    position++;
                    return true;
                }
                return false;
            }

            private void Expect(char c)
            {
                if (!TryRead(c))
                    throw Error("'" + c + "'");
            }

            private FormatException Error(string expected)
            {
                // The message gives what was expected and the character offset where reading
                // stopped.
                return new FormatException("A data script: " + expected + " expected at character " + position + ".");
            }
        }
    }
}
