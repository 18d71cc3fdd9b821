/*
 * Checks the DrawingExt helpers on System.Drawing points, colours and rectangles.
 */
using System.Drawing;

namespace Terraria.Tests
{
    public class DrawingExtTests
    {
        [Fact]
        public void HelpersReplaceTheXnaOperations()
        {
            Assert.Equal(new PointF(4f, 7f), new PointF(1f, 2f).Add(new PointF(3f, 5f)));
            Assert.Equal(new PointF(3f, -6f), new PointF(1.5f, -3f).Multiply(2f));
            // Color.FromArgb takes alpha first, so FromRgba must put alpha 40 last.
            Assert.Equal(Color.FromArgb(40, 10, 20, 30), DrawingExt.FromRgba(10, 20, 30, 40));
            Assert.Equal(255, DrawingExt.FromRgba(10, 20, 30).A);
            Rectangle box = new Rectangle(0, 0, 10, 10);
            // The first rectangle spans 0 to 9. One that overlaps by a cell intersects it, and one
            // that only touches at x or y 10 does not.
            Assert.True(box.Intersects(new Rectangle(9, 9, 5, 5)));
            Assert.False(box.Intersects(new Rectangle(10, 0, 5, 5)));
            Assert.False(box.Intersects(new Rectangle(0, 10, 5, 5)));
        }
    }
}
