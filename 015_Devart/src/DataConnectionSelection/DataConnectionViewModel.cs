using System;
using System.Data.Common;
using System.Drawing;
using Devart.SytaTor;
using Devart.ComponentModel.MVVM;

namespace DataConnectionSelection
{
  /// <summary>
  /// One row of the connection picker: the connection, whether it is included, its name and its
  /// open state (Status, StatusImage) as UpdateStatus last read it.
  /// </summary>
  internal class DataConnectionViewModel : ViewModelBase
  {
    private bool included;
    private string status;
    private Image statusImage;

    private DataConnectionViewModel(IDataConnection connection)
    {
      Connection = connection;
    }

    public IDataConnection Connection { get; private set; }

    public bool Included
    {
      get { return included; }
      set
      {
        if (included == value)
          return;
        included = value;
        // A connection that is not open (one kept from an earlier run) is opened when it is picked, as the host
        // opens its connections; a failure shows as its status.
        if (value && !IsNotSupported && !IsOpen)
        {
          try
          {
            Connection.ConnectionSupport.Open();
            UpdateStatus(this);
          }
          catch (Exception exception) when (exception is DbException || exception is InvalidOperationException)
          {
            Status = exception.Message;
          }
        }
        RaisePropertyChanged();
      }
    }

    /// <summary>
    /// The connection's picture (a blank placeholder: images by id are not shipped).
    /// </summary>
    public Image Image
    {
      get { return null; }
    }

    /// <summary>
    /// The picture of the connection's hint (a blank placeholder, as Image).
    /// </summary>
    public Image TooltipImage
    {
      get { return null; }
    }

    public string Name
    {
      get { return Connection.Name; }
    }

    public bool IsOpen
    {
      get { return Connection.ConnectionSupport != null && Connection.ConnectionSupport.IsOpen; }
    }

    /// <summary>
    /// A connection without a connection support of its own cannot be described, so it cannot be
    /// included.
    /// </summary>
    public bool IsNotSupported
    {
      get { return Connection.ConnectionSupport == null; }
    }

    public string Status
    {
      get { return status; }
      private set
      {
        status = value;
        RaisePropertyChanged();
      }
    }

    public Image StatusImage
    {
      get { return statusImage; }
      private set
      {
        statusImage = value;
        RaisePropertyChanged();
      }
    }

    public static DataConnectionViewModel FromDataConnection(IDataConnection connection)
    {
      var item = new DataConnectionViewModel(connection);
      UpdateStatus(item);
      return item;
    }

    /// <summary>
    /// Reads the connection's open state again into Status.
    /// </summary>
    public static void UpdateStatus(DataConnectionViewModel connection)
    {
      connection.Status = connection.IsOpen ? "Connected" : string.Empty;
      connection.StatusImage = null;
    }
  }
}
