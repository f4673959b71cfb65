/*
 * Options for simple output formats, made of one flag stored in _saveResultsToSeparateFiles and
 * exposed as DefaultFlag, which defaults to true. Instances can be copied and are equal when their
 * flags match.
 */
namespace SimpleFormats
{
  using Devart.SytaTor.Documenter.Interfaces;

  internal class SimpleFormatOptions : IGenerationFormatOptions
  {
    #region Fields
    private bool _saveResultsToSeparateFiles;
    #endregion

    #region Ctors
    public SimpleFormatOptions()
    {
      SetDefaultFlag(true);
    }

    public SimpleFormatOptions(SimpleFormatOptions options)
    {
      SetDefaultFlag(options.GetDefaultFlag());
    }
    #endregion

    #region Properties
    public bool GetDefaultFlag()
    {
      return _saveResultsToSeparateFiles;
    }

    public void SetDefaultFlag(bool value)
    {
      _saveResultsToSeparateFiles = value;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Reads nothing from the source, so the flag keeps its current value.
    /// </summary>
    public void LoadFrom(object source)
    {
    }
    #endregion

    #region Equals
    public override bool Equals(object obj)
    {
      // Objects of another type are never equal.
      SimpleFormatOptions options = obj as SimpleFormatOptions;
      return options != null && GetDefaultFlag() == options.GetDefaultFlag();
    }

    #endregion

  }
}
