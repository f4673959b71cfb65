/*
 * Describes one invalid database object found by the search: its id, full name and name parts,
 * type, object model and errors. The source text is not stored on the object; it lives in the
 * TextCache passed in, keyed by the object itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Devart.SytaTor.DbObjectModels;

namespace Devart.SytaTor.FindInvalidObjects.Models
{
	public class InvalidObjectModel
	{
		private readonly TextCache _cache;

		private int _id;
		private string _name;
		private readonly NameValueCollection _fullNameParts;
		private string _type;
		private IDbObjectModel _dbObjectModel;
		private List<InvalidObjectError> _errors;

		public InvalidObjectModel(TextCache cache)
		{
			_cache = cache;
			// Errors starts as an empty list rather than null, although the setter can replace it.
			Errors = new List<InvalidObjectError>(0);
			_fullNameParts = new NameValueCollection(QualifierCapacity);
		}

		private const int QualifierCapacity = 3;

		public int Id
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}

		public string FullName
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		public NameValueCollection FullNameParts
		{
			get
			{
				return _fullNameParts;
			}
		}

		public string Type
		{
			get
			{
				return _type;
			}
			set
			{
				_type = value;
			}
		}

		public IDbObjectModel DbObjectModel
		{
			get
			{
				return _dbObjectModel;
			}
			set
			{
				_dbObjectModel = value;
			}
		}

		/// <summary>
		/// Each read and write goes to the cache given to the constructor, and this object keeps no
		/// copy of the text.
		/// </summary>
		public string SourceText
		{
			get
			{
				return _cache.GetObjectText(this);
			}
			set
			{
				_cache.AddObject(this, value);
			}
		}

		public List<InvalidObjectError> Errors
		{
			get
			{
				return _errors;
			}
			set
			{
				_errors = value;
			}
		}
	}
}
