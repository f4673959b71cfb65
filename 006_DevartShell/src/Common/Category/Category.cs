/*
 * An immutable category record with an id, a name, a shape and a color, each fixed by the
 * constructor and exposed read-only.
 */
using System;
using System.Drawing;

namespace Devart.Shell.Common.Category
{
	public class Category : ICategory
	{
		public Category (Guid id, string name, CategoryShape shape, Color color)
		{
			Id = id;
			Name = name;
			Shape = shape;
			Color = color;
		}

		public Guid Id { get; }

		public string Name { get; }

		public CategoryShape Shape { get; }

		public Color Color { get; }
	}
}
