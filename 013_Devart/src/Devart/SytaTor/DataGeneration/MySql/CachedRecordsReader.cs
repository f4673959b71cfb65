/*
 * Serves records already held in a records cache through the ADO.NET IDataReader interface, one
 * record per Read call. The constructor checks the cache layout against the given column types and
 * picks one converter per column. Read advances a private index enumerator, loads the record bytes
 * from the Source side of the cache into a reused buffer, deserializes each column through the
 * serializer and passes it through that column's converter. The typed getters only convert the
 * stored current values, so they give record data only after Read has returned true. Closing or
 * disposing also disposes the cache, so the reader owns it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.Compare.Cache;
using Devart.SytaTor.DbObjects;

namespace Devart.SytaTor.DataGeneration.MySql
{
    internal sealed class CachedRecordsReader : IDataReader, IDisposable, IDataRecord
    {
        /// <summary>
        /// Yields record indexes 0 through totalRecords - 1 in order. For totalRecords 3, MoveNext
        /// returns true three times with Current 0, 1, 2, then false on every later call, because
        /// currentIndex stays at lastIndex.
        /// </summary>
        private class RecordIndexEnumerator : IEnumerator<long>, IDisposable, System.Collections.IEnumerator
        {
            private long lastIndex;

            private long currentIndex;

            public long Current
            {
                get
                {
                    return currentIndex;
                }
            }

            object System.Collections.IEnumerator.Current
            {
                get
                {
                    return currentIndex;
                }
            }

            public RecordIndexEnumerator(long totalRecords)
            {
                // Starts one before the first index so the first MoveNext lands on 0; Reset
                // restores this same state.
                currentIndex = -1L;
                lastIndex = totalRecords - 1;
            }

            public void Dispose()
            {
            }

            public bool MoveNext()
            {
                if (currentIndex == lastIndex)
                {
                    return false;
                }
                currentIndex++;
                return true;
            }

            public void Reset()
            {
                currentIndex = -1L;
            }
        }

        private IRecordsCache recordsCache;

        private IDataSerializer serializer;

        private IEnumerator<long> recordIndexes;

        private byte[] recordBuffer;

        private object[] currentValues;

        private Func<object, object>[] converters;

        private bool isClosed;

        public int Depth
        {
            get
            {
                return 0;
            }
        }

        public bool IsClosed
        {
            get
            {
                return isClosed;
            }
            private set
            {
                isClosed = value;
            }
        }

        /// <summary>
        /// One-based number of the current record: 0 before the first Read, 1 after it. It reads
        /// the enumerator, so it throws once Dispose has nulled the enumerator.
        /// </summary>
        public long CurrentRecordNumber
        {
            get
            {
                return recordIndexes.Current + 1;
            }
        }

        public int RecordsAffected
        {
            get
            {
                return 0;
            }
        }

        public int FieldCount
        {
            get
            {
                // The column count comes from the Target serialization info, the same info the
                // constructor checked against columnTypes.
                return recordsCache.GetSerializationInfo(ComparisonState.Target).ColumnsCount;
            }
        }

        public object this[string name]
        {
            get
            {
                // Only ordinal access is offered; name lookup throws, as do GetOrdinal and
                // GetName.
                throw new NotSupportedException();
            }
        }

        public object this[int i]
        {
            get
            {
                return currentValues[i];
            }
        }

        public CachedRecordsReader(IRecordsCache cache, IDataSerializer dataSerializer, long totalRecords, IDbColumnType[] columnTypes)
        {
            Argument.VerifyNotNull(cache, "cache");
            Argument.VerifyNotNull(dataSerializer, "dataSerializer");
            Argument.VerifyNotNull(columnTypes, "columnTypes");

            // The Target layout must have exactly one column type per cache column, because
            // converters are indexed by the same column positions.
            SerializationInfo info = cache.GetSerializationInfo(ComparisonState.Target);
            if (info.ColumnsCount != columnTypes.Length)
            {
                throw new InvalidOperationException("The count of cache columns doesn't match the count of column types.");
            }
            // At least one record is required, because the enumerator is built with lastIndex =
            // totalRecords - 1.
            if (totalRecords < 1)
            {
                throw new InvalidOperationException("The total records must be greater than zero.");
            }
            recordsCache = cache;
            serializer = dataSerializer;
            recordIndexes = new RecordIndexEnumerator(totalRecords);
            // One buffer, sized to the aligned record length, is reused and overwritten by every
            // Read.
            recordBuffer = new byte[info.AlignedRecordLength];
            currentValues = new object[info.ColumnsCount];
            converters = new Func<object, object>[info.ColumnsCount];
            for (int j = 0; j < columnTypes.Length; j++)
            {
                IDbColumnType dbcolumnType = columnTypes[j];
                string name = dbcolumnType.Name;
                // Names are compared case-sensitively, so only lower-case decimal and numeric get
                // ConvertDecimal. Variable-size binary columns get ReadBlob so that a blob stream
                // becomes a byte array, and every other column passes through unchanged.
                if (string.Equals(name, "decimal", StringComparison.Ordinal) || string.Equals(name, "numeric", StringComparison.Ordinal))
                {
                    converters[j] = ConvertDecimal;
                }
                else if (dbcolumnType.IsBinary && !info.Columns[j].IsFixedSize)
                {
                    converters[j] = ReadBlob;
                }
                else
                {
                    converters[j] = PassThrough;
                }
            }
        }

        public void Close()
        {
            Dispose();
        }

        public DataTable GetSchemaTable()
        {
            throw new NotSupportedException();
        }

        public bool NextResult()
        {
            throw new NotSupportedException();
        }

        public bool Read()
        {
            if (recordIndexes.MoveNext())
            {
                // Reads from the Source side of the cache. The record is copied into recordBuffer,
                // each column is deserialized by its cache column index, and the result is
                // converted by the converter chosen for position i.
                SerializationInfo info = recordsCache.GetSerializationInfo(ComparisonState.Source);
                recordsCache.ReadRecord(ComparisonState.Source, recordIndexes.Current, recordBuffer, info, null);
                CacheColumnInfo[] columns = info.Columns;
                for (int i = 0; i < columns.Length; i++)
                {
                    currentValues[i] = converters[i](serializer.Deserialize(recordsCache, recordBuffer, info, columns[i].Index));
                }
                return true;
            }
            return false;
        }

        public void Dispose()
        {
            // Guarded by IsClosed, so repeated Close or Dispose calls dispose the cache only once.
            // Afterwards the fields are null, and Read or the getters throw.
            if (!IsClosed)
            {
                recordsCache.Dispose();
                recordBuffer = null;
                currentValues = null;
                serializer = null;
                recordIndexes = null;
                converters = null;
                IsClosed = true;
            }
        }

        public bool GetBoolean(int i)
        {
            // Typed getters convert with System.Convert, so a DBNull value throws
            // InvalidCastException while a null reference yields the type's default; call IsDBNull
            // first.
            return Convert.ToBoolean(currentValues[i]);
        }

        public byte GetByte(int i)
        {
            return Convert.ToByte(currentValues[i]);
        }

        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
        {
            throw new NotSupportedException();
        }

        public char GetChar(int i)
        {
            return Convert.ToChar(currentValues[i]);
        }

        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
        {
            throw new NotSupportedException();
        }

        public IDataReader GetData(int i)
        {
            throw new NotSupportedException();
        }

        public string GetDataTypeName(int i)
        {
            throw new NotSupportedException();
        }

        public DateTime GetDateTime(int i)
        {
            return Convert.ToDateTime(currentValues[i]);
        }

        public decimal GetDecimal(int i)
        {
            return Convert.ToDecimal(currentValues[i]);
        }

        public double GetDouble(int i)
        {
            return Convert.ToDouble(currentValues[i]);
        }

        public Type GetFieldType(int i)
        {
            throw new NotSupportedException();
        }

        public float GetFloat(int i)
        {
            return Convert.ToSingle(currentValues[i]);
        }

        public Guid GetGuid(int i)
        {
            // Parses the string form, so either a stored Guid or a string in a Guid.Parse format
            // works. A null value becomes an empty string and fails to parse.
            return Guid.Parse(Convert.ToString(currentValues[i]));
        }

        public short GetInt16(int i)
        {
            return Convert.ToInt16(currentValues[i]);
        }

        public int GetInt32(int i)
        {
            return Convert.ToInt32(currentValues[i]);
        }

        public long GetInt64(int i)
        {
            return Convert.ToInt64(currentValues[i]);
        }

        public string GetName(int i)
        {
            throw new NotSupportedException();
        }

        public int GetOrdinal(string name)
        {
            throw new NotSupportedException();
        }

        public string GetString(int i)
        {
            return Convert.ToString(currentValues[i]);
        }

        public object GetValue(int i)
        {
            return currentValues[i];
        }

        /// <summary>
        /// Copies every current value starting at index 0, so values must hold at least FieldCount
        /// entries or CopyTo throws.
        /// </summary>
        public int GetValues(object[] values)
        {
            currentValues.CopyTo(values, 0);
            return currentValues.Length;
        }

        public bool IsDBNull(int i)
        {
            // A null reference counts as a database null, just as DBNull does.
            object obj = currentValues[i];
            if (obj != null)
            {
                return Convert.IsDBNull(obj);
            }
            return true;
        }

        private static object PassThrough(object value)
        {
            return value;
        }

        /// <summary>
        /// Null and DBNull pass unchanged; any other value must be a boxed decimal for the cast to
        /// succeed. A zero becomes a SqlDecimal with precision 1, scale 1 and data 0, i.e. 0.0,
        /// while non-zero values stay decimals.
        /// </summary>
        private static object ConvertDecimal(object value)
        {
            if (Convert.IsDBNull(value) || value == null)
            {
                return value;
            }
            decimal zero = decimal.Zero;
            if (zero.Equals((decimal)value))
            {
                return new SqlDecimal((byte)1, (byte)1, fPositive: true, 0, 0, 0, 0);
            }
            return value;
        }

        private static object ReadBlob(object value)
        {
            object result;
            // A blob stream is read whole into a new array sized to its Length, and it is closed
            // even when reading throws. Values that are not streams, including null and DBNull,
            // pass through.
            if (value is IBlobStream blobStream)
            {
                try
                {
                    byte[] array = new byte[blobStream.Length];
                    blobStream.Read(array, 0, array.Length);
                    result = array;
                }
                finally
                {
                    blobStream.Close();
                }
                return result;
            }
            return value;
        }
    }
}
