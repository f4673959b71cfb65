/*
 * Evaluation and auto-activation settings, read as properties and changed by setters, with Load,
 * Save and Reset.
 */
namespace Licensing.Options
{
	interface ILicenseOptions
	{
		bool CanEvaluate { get; }
		bool IsAutoActivation { get; }
		void SetAutoActivation(bool value);
		void SetEvaluationAllowed(bool value);
		void Save();
		void Reset();
		void Load();
	}
}
