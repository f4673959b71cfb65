using System;

namespace Devart.ComponentModel.MVVM
{
  /// <summary>
  /// What a view needs to create its view model: the type and its constructor arguments.
  /// </summary>
  public interface IViewModelInfo
  {
    Type ModelType { get; }

    object[] ModelConstructorParameters { get; }
  }
}
