using System.Drawing;

namespace Terraria
{
	/// <summary>
	/// Extensions designed to speed-up the replacements of Xna framework
	/// </summary>
	public static class DrawingExt
	{
		/// <summary>
		/// Designed to replace the Vector2.Add function
		/// </summary>
		/// <param name="value1">The first PointF value to add</param>
		/// <param name="value2">The second PointF value to add</param>
		/// <returns>Sum of two PointF values</returns>
		public static PointF Add(this PointF value1, PointF value2)
		{
			// PointF is a value type, so neither input changes; a new value is filled in and
			// returned.
			PointF result = PointF.Empty;
			result.X = value1.X + value2.X;
			result.Y = value1.Y + value2.Y;
			return result;
		}

		/// <summary>
		/// Designed to replace the Vector2.Multiply function
		/// </summary>
        /// <param name="value">The source PointF value to multiply</param>
		/// <param name="scaleFactor">The scaling value to multiply the PointF value with</param>
		/// <returns>Multiplied PointF value respectively to the factor</returns>
		public static PointF Multiply(this PointF value, float scaleFactor)
		{
			PointF result = PointF.Empty;
			result.X = value.X * scaleFactor;
			result.Y = value.Y * scaleFactor;
			return result;
		}
		
		/// <summary>
		/// Designed to replace a Microsoft.Xna.Framework.Color method
		/// </summary>
		public static Color FromRgba(int r, int g, int b, int a)
		{
			// System.Drawing takes alpha first, so the arguments are reordered: FromRgba(10, 20,
			// 30, 40) gives A=40, R=10, G=20, B=30. Each value must be 0 to 255, or FromArgb
			// throws.
			return Color.FromArgb(a, r, g, b);
		}
		
		/// <summary>
		/// Designed to replace a Microsoft.Xna.Framework.Color method
		/// </summary>
		public static Color FromRgba(int r, int g, int b)
		{
			// Alpha defaults to 255, which is fully opaque.
			return FromRgba(r, g, b, 255);
		}

        /// <summary>
        /// Designed to replace a Microsoft.Xna.Framework.Rectangle.Intersects
        /// </summary>
        /// <param name="value">A Rectangle to intersect with.</param>
        /// <param name="value2">A Rectangle to intersect with.</param>
        /// <returns>true if first rectangle intersects with second rect, false otherwise</returns>
        public static bool Intersects(this Rectangle value, Rectangle value2)
        {
            // Right and bottom edges are exclusive, so rectangles that only share an edge do not
            // intersect.
            return (value2.X < (value.X + value.Width) &&
                value.X < (value2.X + value2.Width) &&
                value2.Y < (value.Y + value.Height)) &&
                value.Y < (value2.Y + value2.Height);
        }
	}
}
