/*
 * Immutable description of a product, holding its identifier, name, Edition and Version, set once
 * by the constructor with no validation and read through get-only properties.
 */
using System;

namespace Devart.ComponentModel
{
  public class ProductInfo
  {
    private readonly string _id;
    private readonly string _name;
    private readonly Edition _edition;
    private readonly Version _version;

    public ProductInfo(string id, string name, Edition edition, Version version)
    {
      _id = id;
      _name = name;
      _edition = edition;
      _version = version;
    }

    public string Id
    {
      get { return _id; }
    }

    public string Name
    {
      get { return _name; }
    }

    public Edition Edition
    {
      get { return _edition; }
    }

    public Version Version
    {
      get { return _version; }
    }
  }
}
