/*
 * Extends IResult with whether manual activation is possible and an activation error code.
 */
using Devart.ComponentModel.Runtime;

namespace Licensing.ActivationResults
{
	interface IActivationResult : IResult
	{
		bool CanActivateManually { get; }
		App.Activation.ErrorCode ErrorCode { get; }
	}
}
