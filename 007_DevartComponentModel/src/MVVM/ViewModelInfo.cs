using System;


namespace Devart.ComponentModel.MVVM
{
  /// <summary>
  /// Defines parameters for View Model creation.
  /// </summary>
  /// <typeparam name="T">Type of view model to create.</typeparam>
  public class ViewModelInfo<T> : IViewModelInfo
  {
    private readonly Func<object[]> paramsProvider;

    /// <summary>
    /// Initializes a new instance of the <see cref="ViewModelInfo{T}"/> class.
    /// </summary>
    /// <param name="parameters">Arguments for creating new instance of view model.</param>
    public ViewModelInfo(params object[] parameters)
    {
      // A null array leaves no provider, so ModelConstructorParameters returns null rather than an
      // empty array.
      if (parameters != null)
        paramsProvider = () => parameters;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ViewModelInfo{T}"/> class.
    /// </summary>
    /// <param name="paramsProvider">Arguments provider for creating new instance of view model.</param>
    public ViewModelInfo(Func<object[]> paramsProvider = null)
    {
      // The provider runs on every read of ModelConstructorParameters, so each read may yield
      // fresh arguments.
      this.paramsProvider = paramsProvider;
    }

    /// <summary>
    /// Gets type of view model to create.
    /// </summary>
    public Type ModelType
    {
      get { return typeof(T); }
    }

    /// <summary>
    /// Gets arguments for creating new instance of view model.
    /// </summary>
    public object[] ModelConstructorParameters
    {
      get { return paramsProvider?.Invoke(); }
    }
  }
}
