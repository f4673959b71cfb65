/*
 * Exposes a fixed number of records held in a records cache as a forward-only IDataReader. Each
 * Read advances a private index enumerator from 0 to records−1, asks the cache to read that record
 * into one reused byte buffer, deserializes every column and passes it through a per-column
 * conversion chosen in the constructor, and stores the results in rowData. The typed getters only
 * convert values already in rowData, so they are meaningful only after a Read that returned true.
 * The reader disposes the cache on Close or Dispose, and schema and name lookups throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Devart;
using Devart.SytaTor;
using Devart.SytaTor.Compare.Cache;

namespace App.Cache.Reading
{
  internal sealed class CachedRecordReader : IDataReader
  {
    /// <summary>
    /// The reader disposes this cache when it is closed, so the caller hands ownership of it to the
    /// reader.
    /// </summary>
    private IRecordsCache cache;
    private IDataSerializer dataSerializer;
    private IEnumerator<long> recordsEnumerator;

    /// <summary>
    /// Sized to the aligned record length and reused for every record, so Read allocates no new
    /// buffer per row.
    /// </summary>
    private byte[] buffer;
    /// <summary>
    /// Holds the converted values of the current row only; each Read replaces every entry, and
    /// getters index it directly, so an out-of-range column throws IndexOutOfRangeException.
    /// </summary>
    private object[] rowData;
    /// <summary>
    /// One conversion per column, picked once from the column type so that Read makes no type
    /// checks per row.
    /// </summary>
    private Func<object, object>[] conversions;
    private bool isClosed;

    public CachedRecordReader(IRecordsCache cache, IDataSerializer dataSerializer, long records, IDbColumnType[] columnTypes)
    {
      Guard.ArgumentNotNull(cache, "cache");
      Guard.ArgumentNotNull(dataSerializer, "dataSerializer");
      Guard.ArgumentNotNull(columnTypes, "columnTypes");

      // Conversions are indexed both by cache column position and by column type position, so the
      // two counts must agree.
      if (cache.ColumnsInfo.ColumnsCount != columnTypes.Length)
        throw new InvalidOperationException("The count of cache columns doesn't match the count of column types.");

      // At least one record is required, because the enumerator yields the indices 0 to records−1.
      if (records < 1)
        throw new InvalidOperationException("The total records must be greater than zero.");

      this.cache = cache;
      this.dataSerializer = dataSerializer;
      this.recordsEnumerator = new RecordIndexEnumerator(records);

      SerializationInfo recordInfo = this.cache.ColumnsInfo;
      this.buffer = new byte[recordInfo.AlignedRecordLength];
      this.rowData = new object[recordInfo.ColumnsCount];

      this.conversions = new Func<object, object>[recordInfo.ColumnsCount];

      for (int i = 0; i < columnTypes.Length; i++)
      {
        IDbColumnType columnType = columnTypes[i];
        string upperCaseTypeName = columnType.Name;

        // The match is ordinal and case-sensitive, so only the exact names decimal and numeric get
        // the zero handling; the binary branch applies only to cache columns that are not fixed
        // size.
        if (string.Equals(upperCaseTypeName, "decimal", StringComparison.Ordinal) || string.Equals(upperCaseTypeName, "numeric", StringComparison.Ordinal))
        {
          conversions[i] = IgnoreValueContainingZeroInDecimal;
        }
        else if (columnType.IsBinary && (!recordInfo.Columns[i].IsFixedSize))
        {
          conversions[i] = ReadStreamData;
        }
        else
        {
          conversions[i] = Ignore;
        }
      }
    }

    public void Close()
    {
      Dispose();
    }

    public int Depth
    {
      get { return 0; }
    }

    public DataTable GetSchemaTable()
    {
      throw new NotSupportedException();
    }

    public bool IsClosed
    {
      get { return this.isClosed; }
      private set { this.isClosed = value; }
    }

    public bool NextResult()
    {
      throw new NotSupportedException();
    }

    public bool Read()
    {
      // Once the enumerator passes the last index it keeps returning false, so a Read after the
      // end stays false and rowData still holds the last row.
      if (this.recordsEnumerator.MoveNext())
      {
        SerializationInfo recordInfo = this.cache.ColumnsInfo;
        this.cache.ReadRecord(ComparisonState.Right, this.recordsEnumerator.Current, this.buffer, recordInfo);

        CacheColumnInfo[] columns = recordInfo.Columns;
        for (int i = 0; i < columns.Length; i++)
        {
          // Deserialization uses the column's own Index within the record, while the converted
          // result is stored at position i.
          rowData[i] = conversions[i](this.dataSerializer.Deserialize(this.cache, this.buffer, recordInfo, columns[i].Index));
        }

        return true;
      }

      return false;
    }

    /// <summary>
    /// Turns the zero-based index into a one-based number: before the first Read this gives 0,
    /// after the first record it gives 1, and after the end it stays at the record count.
    /// </summary>
    public long CurrentRecordNumber()
    {
      return this.recordsEnumerator.Current + 1;
    }

    public int RecordsAffected
    {
      get { return 0; }
    }

    /// <summary>
    /// IsClosed makes repeated Close or Dispose calls do nothing, so the cache is disposed only
    /// once; after this, getters that read rowData throw NullReferenceException.
    /// </summary>
    public void Dispose()
    {
      if (IsClosed)
        return;

      this.cache.Dispose();
      this.buffer = null;
      this.rowData = null;
      this.dataSerializer = null;
      this.recordsEnumerator = null;
      this.IsClosed = true;
      this.conversions = null;
    }

    public int FieldCount
    {
      get { return this.cache.ColumnsInfo.ColumnsCount; }
    }

    public bool GetBoolean(int i)
    {
      return Convert.ToBoolean(this.rowData[i]);
    }

    public byte GetByte(int i)
    {
      return Convert.ToByte(this.rowData[i]);
    }

    public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
    {
      throw new NotSupportedException();
    }

    public char GetChar(int i)
    {
      return Convert.ToChar(this.rowData[i]);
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
      return Convert.ToDateTime(this.rowData[i]);
    }

    public decimal GetDecimal(int i)
    {
      return Convert.ToDecimal(this.rowData[i]);
    }

    public double GetDouble(int i)
    {
      return Convert.ToDouble(this.rowData[i]);
    }

    public Type GetFieldType(int i)
    {
      throw new NotSupportedException();
    }

    public float GetFloat(int i)
    {
      return Convert.ToSingle(this.rowData[i]);
    }

    /// <summary>
    /// The value is formatted as a string and then parsed, so a Guid or its text form works and any
    /// other text throws FormatException.
    /// </summary>
    public Guid GetGuid(int i)
    {
      return Guid.Parse(Convert.ToString(this.rowData[i]));
    }

    public short GetInt16(int i)
    {
      return Convert.ToInt16(this.rowData[i]);
    }

    public int GetInt32(int i)
    {
      return Convert.ToInt32(this.rowData[i]);
    }

    public long GetInt64(int i)
    {
      return Convert.ToInt64(this.rowData[i]);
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
      return Convert.ToString(this.rowData[i]);
    }

    public object GetValue(int i)
    {
      return this.rowData[i];
    }

    /// <summary>
    /// Copies the whole row starting at index 0, so values must hold at least FieldCount entries or
    /// Array.CopyTo throws; the return value is always the column count.
    /// </summary>
    public int GetValues(object[] values)
    {
      this.rowData.CopyTo(values, 0);
      return this.rowData.Length;
    }

    /// <summary>
    /// Both a null reference and DBNull.Value count as a database null.
    /// </summary>
    public bool IsDBNull(int i)
    {
      object value = this.rowData[i];
      return value == null || Convert.IsDBNull(value);
    }

    public object this[string columnName]
    {
      get { throw new NotSupportedException(); }
    }

    public object this[int columnIndex]
    {
      get { return this.rowData[columnIndex]; }
    }

#pragma warning disable 612
    private static object Ignore(object value)
    {
      return value;
    }

    /// <summary>
    /// Replaces a decimal zero with a SqlDecimal of precision 1, scale 1 and all data words zero,
    /// which is 0.0, while null and DBNull pass through unchanged. The unboxing cast needs a boxed
    /// decimal, so a value of any other type throws InvalidCastException.
    /// </summary>
    private static object IgnoreValueContainingZeroInDecimal(object value)
    {
      if (Convert.IsDBNull(value) || value == null)
        return value;

      decimal zero = decimal.Zero;
      if (zero.Equals((decimal)value))
        return new System.Data.SqlTypes.SqlDecimal(1, 1, true, 0, 0, 0, 0);
      return value;
    }

    /// <summary>
    /// Turns a blob stream into a byte array sized to its Length with a single Read call, and
    /// closes the stream even if reading throws; values that are not streams, null included, are
    /// returned unchanged.
    /// </summary>
    private static object ReadStreamData(object value)
    {
      IBlobStream binaryStream = value as IBlobStream;
      if (binaryStream == null)
        return value;

      try
      {
        byte[] buffer = new byte[binaryStream.Length];
        binaryStream.Read(buffer, 0, buffer.Length);
        return buffer;
      }
      finally
      {
        binaryStream.Close();
      }
    }
#pragma warning restore 612

    /// <summary>
    /// Yields record indices from 0 to endRow−1 without holding a collection: for endRow 3,
    /// MoveNext returns true for 0, 1 and 2, then false, while Current stays at 2. Its members are
    /// implemented explicitly, so they can be reached only through the interface-typed field.
    /// </summary>
    private class RecordIndexEnumerator : IEnumerator<long>
    {
      private long maxValue;
      private long currentValue;

      public RecordIndexEnumerator(long endRow)
      {
        this.currentValue = -1;
        this.maxValue = endRow - 1;
      }

      long IEnumerator<long>.Current
      {
        get { return this.currentValue; }
      }

      void IDisposable.Dispose()
      {
      }

      object System.Collections.IEnumerator.Current
      {
        get { return this.currentValue; }
      }

      bool System.Collections.IEnumerator.MoveNext()
      {
        if (this.currentValue == this.maxValue)
          return false;

        this.currentValue++;
        return true;
      }

      void System.Collections.IEnumerator.Reset()
      {
        this.currentValue = -1;
      }
    }
  }
}
