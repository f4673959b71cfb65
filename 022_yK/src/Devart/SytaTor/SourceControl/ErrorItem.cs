/*
 * Holds one error report as an IError. The category, description, text span and optional code
 * fragment are fixed at construction, while the provider, moniker, location and caption can be
 * changed later. Line and Column are read from the span's Top and Left, and Caption starts out
 * equal to the location.
 */
using System;
using System.Collections.Generic;
using Devart.Shell;

namespace Devart.SytaTor.SourceControl
{
  internal class ErrorItem : IError
  {
    private readonly ErrorCategory _category;
    private IErrorProvider _errorProvider;
    private readonly string _description;
    private string _location;
    private string _moniker;
    private readonly TextSpan _span;
    private readonly string _fragment;
    /// <summary>
    /// The field is readonly but the list is not: it starts empty with capacity zero, and callers
    /// add markers through the Markers property.
    /// </summary>
    private readonly List<ITextMarker> _markers = new List<ITextMarker>(0);
    private string _caption;

    public ErrorItem(IErrorProvider errorProvider, ErrorCategory category, string description, string moniker, string location, TextSpan span, string fragment = null)
    {
      ErrorProvider = errorProvider;
      _category = category;
      _description = description;
      Moniker = moniker;
      Location = location;
      Caption = location;
      _span = span;
      // The fragment stays null when the optional argument is omitted.
      _fragment = fragment;
    }

    public ErrorCategory Category
    {
      get { return _category; }
    }

    public int Column
    {
      get { return Span.Left; }
    }

    public IErrorProvider ErrorProvider
    {
      get { return _errorProvider; }
      set { _errorProvider = value; }
    }

    public string Description
    {
      get { return _description; }
    }

    public int Line
    {
      get { return Span.Top; }
    }

    public string Location
    {
      get { return _location; }
      set { _location = value; }
    }

    public string Moniker
    {
      get { return _moniker; }
      set { _moniker = value; }
    }

    public Guid EditorFactoryId
    {
      get { return Guid.Empty; }
      // The setter discards the value, so EditorFactoryId always reads Guid.Empty.
      set { return; }
    }

    public TextSpan Span
    {
      get { return _span; }
    }

    public string Fragment
    {
      get { return _fragment; }
    }

    public List<ITextMarker> Markers
    {
      get { return _markers; }
    }

    public string Caption
    {
      get { return _caption; }
      set { _caption = value; }
    }
  }
}
