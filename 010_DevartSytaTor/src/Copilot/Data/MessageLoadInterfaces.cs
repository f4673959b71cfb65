/*
 * Contracts for reporting message-load progress as text and exposing the loaded result.
 */
namespace Devart.SytaTor.Copilot.Data {
    public interface IMessageLoadProgress {
        void SetProgress(string progress);
    }

    public interface IMessageLoadResult {
        string Result { get; }
    }
}
