/*
 * Draws a random PNG picture and returns its encoded bytes. Width and height are drawn separately
 * between the clamped size bounds. The picture is cleared to one colour, and then one to four
 * filled ellipses or rectangles are painted over it. The bitmap, graphics and brushes are disposed
 * by using blocks before the method returns.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// PNG pictures for the blob columns of images: a background and a few ellipses and rectangles of random colours.
	/// </summary>
	[DgGeneratedType("blob")]
	[DgGeneratedType("mediumblob")]
	[DgGeneratedType("longblob")]
	[DgMatchPattern(Table = ".*", Column = ".*(image|picture|photo|logo|avatar|icon).*", Priority = 2)]
	[DgOptionsType(typeof(ImageGeneratorOptions))]
	public class ImageGenerator : DataGenerator<byte[]>
	{
		public ImageGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		protected override byte[] GenerateNextRandom(IDgContext context)
		{
			ImageGeneratorOptions options = (ImageGeneratorOptions)Options;
			// Sizes start at 1 because a bitmap needs a positive width and height; a MaxSize below
			// the minimum is raised to it.
			int min = System.Math.Max(1, options.MinSize);
			int max = System.Math.Max(min, options.MaxSize);
			int width = Random.Next(min, max + 1);
			int height = Random.Next(min, max + 1);
			using (Bitmap bitmap = new Bitmap(width, height))
			{
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					graphics.Clear(NextColor());
					for (int i = Random.Next(1, 5); i > 0; i--)
					{
						// Shapes start inside the picture but may run past its edges, where the
						// drawing is clipped.
						Rectangle bounds = new Rectangle(Random.Next(width), Random.Next(height), Random.Next(1, width + 1), Random.Next(1, height + 1));
						using (Brush brush = new SolidBrush(NextColor()))
						{
							if (Random.Next(2) == 0)
								graphics.FillEllipse(brush, bounds);
							else
								graphics.FillRectangle(brush, bounds);
						}
					}
				}
				using (MemoryStream stream = new MemoryStream())
				{
					bitmap.Save(stream, ImageFormat.Png);
					return stream.ToArray();
				}
			}
		}

		private Color NextColor()
		{
			// Alpha stays at 255, so every colour is opaque.
			return Color.FromArgb(Random.Next(256), Random.Next(256), Random.Next(256));
		}
	}
}
