/*
 * Presenter contract for a comparison progress view: hide, pause and resume it, push progress
 * updates, and attach the shown control.
 */
using System;
using Devart.SytaTor;
using Devart.SytaTor.Controls;

namespace Devart.SytaTor.Compare
{
  public interface IComparisonProgressViewPresenter : IProgressControlPresenter
  {
    void Hide();
    void Pause();
    void Resume();

    void Progress(ComparisonProgressEventArgs e);
    void Progress(Devart.SytaTor.ProgressEventArgs e);

    void OnReady(Devart.SytaTor.Controls.ProgressControl view);
  }
}
