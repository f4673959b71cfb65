/*
 * The product images a caller can ask for by kind.
 */
namespace Devart.Shell
{
	public enum ProductImage
	{
		Logo,
		LogoFull,
		About,
		AboutDialog
	}
}
