namespace Devart.SytaTor.DataGeneration.Interfaces
{
	/// <summary>
	/// The fraction of a second (in milliseconds) of time values.
	/// </summary>
	public interface ITimeFractionOptions
	{
		decimal MinFraction { get; set; }

		decimal MaxFraction { get; set; }

		decimal MinAllowedFraction { get; }

		decimal MaxAllowedFraction { get; }

		bool IsRandomizeFraction { get; set; }
	}
}
