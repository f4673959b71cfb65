namespace Devart.Shell.Studio
{
	/// <summary>
	/// What a studio shell starts with: the product and the command line, as a shell's.
	/// </summary>
	public class StudioInitParameters : ShellInitParameters
	{
		public StudioInitParameters (IProductInfo productInfo)
			: base(productInfo)
		{
		}
	}
}
