using System;
using System.IO;

namespace Terraria.Tests
{
    // The world is static: these tests run one after another, each on a cleared world.
    public class WarpPipesTests
    {
        private readonly StringWriter output = new StringWriter();

        /// <summary>
        /// Runs once for the type, before the first test, so the host tables are grown a single
        /// time while every test still gets a fresh world.
        /// </summary>
        static WarpPipesTests()
        {
            WarpPipes.OnInitialize();
        }

        public WarpPipesTests()
        {
            // Tile is a struct, so clearing resets each cell to inactive, type 0 and zero frames.
            // A netMode of 0 keeps placements from sending messages.
            Array.Clear(Main.tile);
            Main.netMode = 0;
            Console.SetOut(output);
        }

        private static bool Place(int x, int y, int style)
        {
            return WarpPipes.PlacePipes(x, y, WarpPipes.pipeSolid, style, 0);
        }

        /// <summary>
        /// Empties the tile as mining would and then calls WorldGen.SquareTileFrame, the only other
        /// step, from which the section removal the tests check follows.
        /// </summary>
        private static void Mine(int x, int y)
        {
            Main.tile[x, y].active = false;
            Main.tile[x, y].type = 0;
            WorldGen.SquareTileFrame(x, y, true);
        }

        private static char Letter(int x, int y)
        {
            Tile tile = Main.tile[x, y];
            return !tile.active ? '.' : tile.type == WarpPipes.pipeSolid ? 'S' : tile.type == WarpPipes.pipeWall ? 'W' : 'T';
        }

        private static string Column(int x, int top, int height)
        {
            string letters = "";
            for (int y = top; y < top + height; y++)
            {
                letters += Letter(x, y);
            }
            return letters;
        }

        private static string Row(int left, int y, int width)
        {
            string letters = "";
            for (int x = left; x < left + width; x++)
            {
                letters += Letter(x, y);
            }
            return letters;
        }

        /// <summary>
        /// Both ends are inclusive and each placement must succeed, so a call builds a run of
        /// adjacent sections. Style 1 is horizontal and style 2 is vertical.
        /// </summary>
        private static void PlaceHorizontalPipe(int left, int right, int y)
        {
            for (int x = left; x <= right; x++)
            {
                Assert.True(Place(x, y, 1));
            }
        }

        private static void PlaceVerticalPipe(int x, int top, int bottom)
        {
            for (int y = top; y <= bottom; y++)
            {
                Assert.True(Place(x, y, 2));
            }
        }

        [Fact]
        public void InitializeGrowsTheHostTablesAndSetsThePipeTypes()
        {
            Assert.Equal((150, 151, 152), (WarpPipes.pipeSolid, WarpPipes.pipeTap, WarpPipes.pipeWall));
            Assert.Equal((Main.maxItemTypes, Main.maxItemTypes + 1), (WarpPipes.hItemType, WarpPipes.vItemType));
            Assert.Equal(Main.maxItemTypes + 2, Main.itemName.Length);
            // Each tile array is sized for the highest type, 152, so its length is 153.
            Assert.Equal(153, Main.tileSolid.Length);
            Assert.Equal(153, Main.tileNoFail.Length);
            Assert.True(Main.tileSolid[150] && Main.tileTable[150] && Main.tileBlockLight[150]);
            Assert.True(Main.tileSolid[151] && Main.tileSolidTop[151] && Main.tileFrameImportant[151]);
            Assert.True(Main.tileFrameImportant[152] && !Main.tileSolid[152]);
            Assert.Equal(900, Main.tileShine[150]);
        }

        [Fact]
        public void HorizontalSectionIsATapAloneAndAWallBesideAnother()
        {
            // A lone horizontal section at (10, 10) fills column 10 from row 8 to 12, with solid
            // ends and three middle tiles.
            Assert.True(Place(10, 10, 1));
            Assert.Equal("STTTS", Column(10, 8, 5));
            Assert.Equal(18, Main.tile[10, 10].frameX);
            Assert.Equal(72, Main.tile[10, 12].frameY);

            Assert.True(Place(11, 10, 1));
            Assert.Equal("SWWWS", Column(11, 8, 5));
            Assert.Equal(0, Main.tile[11, 10].frameX);
            Assert.Equal(36, Main.tile[11, 10].frameY);
        }

        [Fact]
        public void PlacingOnAnOccupiedSpotAnswersFalseAndChangesNothing()
        {
            Place(10, 10, 1);
            // Client mode plus a cleared writer means any message from a refused placement would
            // show in the output.
            Main.netMode = 1;
            output.GetStringBuilder().Clear();

            Assert.False(Place(10, 11, 1));
            // A vertical section at (11, 8) would span x 10 to 13 on row 8, and (10, 8) already
            // holds the first section's top tile.
            Assert.False(Place(11, 8, 2));
            Assert.Equal("STTTS.", Column(10, 8, 6));
            Assert.Equal("...", Row(11, 8, 3));
            Assert.Equal("", output.ToString());
        }

        [Fact]
        public void VerticalSectionIsATapAloneAndAWallStackedOnAnother()
        {
            Assert.True(Place(21, 10, 2));
            Assert.Equal("STTS", Row(20, 10, 4));
            Assert.Equal(new short[] { 90, 108, 126, 144 }, new[] { Main.tile[20, 10].frameX, Main.tile[21, 10].frameX, Main.tile[22, 10].frameX, Main.tile[23, 10].frameX });
            Assert.Equal(18, Main.tile[21, 10].frameY);

            Assert.True(Place(21, 11, 2));
            Assert.Equal("SWWS", Row(20, 11, 4));
            Assert.Equal(0, Main.tile[21, 11].frameY);
        }

        [Fact]
        public void VerticalSectionOpensTheTopAndBottomOfAHorizontalPipe()
        {
            PlaceHorizontalPipe(10, 14, 10);

            // Row 7 lies just above the pipe's top row 8. The new section and the stretch of row 8
            // it covers therefore both read as wall.
            Assert.True(Place(12, 7, 2));
            Assert.Equal("SWWS", Row(11, 7, 4));
            Assert.Equal("SWWS", Row(11, 8, 4));
            Assert.Equal(36, Main.tile[12, 8].frameY);

            Assert.True(Place(12, 13, 2));
            Assert.Equal("SWWS", Row(11, 12, 4));
            Assert.Equal(54, Main.tile[12, 12].frameY);
        }

        [Fact]
        public void HorizontalSectionOpensTheSideOfAVerticalPipe()
        {
            PlaceVerticalPipe(21, 7, 12);

            // The vertical pipe spans x 20 to 23. A horizontal section at column 24 touches its
            // edge column 23, which turns to wall over rows 8 to 12.
            Assert.True(Place(24, 10, 1));
            Assert.Equal("SWWWS", Column(23, 8, 5));
            Assert.Equal(54, Main.tile[23, 10].frameX);
            Assert.Equal("SWWWS", Column(24, 8, 5));
        }

        [Fact]
        public void PipeGrowingAgainstAnotherOpensAJunction()
        {
            PlaceVerticalPipe(12, 6, 7);
            PlaceHorizontalPipe(10, 14, 10);
            Assert.Equal("SWWS", Row(11, 8, 4));

            Place(26, 10, 1);
            Place(25, 10, 1);
            // The vertical pipe at x 22 covers columns 21 to 24, so column 24 is its edge beside
            // the horizontal section already at 25.
            PlaceVerticalPipe(22, 7, 12);
            Assert.Equal("SWWWS", Column(24, 8, 5));
            Assert.Equal(54, Main.tile[24, 10].frameX);
        }

        [Fact]
        public void MiningATileBreaksTheSectionAndDropsItsItem()
        {
            Place(10, 10, 1);
            Place(21, 10, 2);

            // Mining any tile removes the whole section. Each expected drop position is 16 times
            // the x and y given to Place, not to Mine: 10 × 16 = 160 and 21 × 16 = 336.
            Mine(10, 11);
            Assert.Equal(".....", Column(10, 8, 5));
            Assert.Contains("item " + WarpPipes.hItemType + " x1 dropped at 160, 160", output.ToString());

            Mine(23, 10);
            Assert.Equal("....", Row(20, 10, 4));
            Assert.Contains("item " + WarpPipes.vItemType + " x1 dropped at 336, 160", output.ToString());
        }

        [Fact]
        public void BreakingAVerticalSectionClosesTheJunctionItOpened()
        {
            PlaceHorizontalPipe(10, 15, 10);
            Place(12, 7, 2);
            Place(12, 13, 2);

            Mine(15, 9);
            Assert.Equal(36, Main.tile[12, 8].frameY);

            Mine(12, 7);
            Mine(13, 13);
            Assert.Equal("........", Row(11, 7, 4) + Row(11, 13, 4));
            Assert.Equal("SSSS", Row(11, 8, 4));
            Assert.Equal("SSSS", Row(11, 12, 4));
            // Frame 72 at (12, 12) matches what a lone horizontal section shows at its bottom
            // tile.
            Assert.Equal(new short[] { 0, 0, 0, 72 }, new[] { Main.tile[12, 8].frameX, Main.tile[12, 8].frameY, Main.tile[12, 12].frameX, Main.tile[12, 12].frameY });
        }

        [Fact]
        public void BreakingEitherSideOfASideJunctionClosesIt()
        {
            PlaceVerticalPipe(21, 7, 13);
            Place(24, 10, 1);

            Mine(21, 13);
            Assert.Equal(54, Main.tile[23, 12].frameX);

            Mine(24, 9);
            Assert.Equal(".....", Column(24, 8, 5));
            Assert.Equal("SSSSS", Column(23, 8, 5));
            // A frameX of 144 is what a lone vertical section shows at its right tile.
            Assert.Equal(144, Main.tile[23, 10].frameX);

            Place(24, 10, 1);
            Mine(21, 10);
            // Only row 10 of column 23 belonged to the mined section. That tile clears, and the
            // rest of the edge closes back to solid.
            Assert.Equal("SS.SS", Column(23, 8, 5));
            Assert.Equal(144, Main.tile[23, 9].frameX);
        }

        [Fact]
        public void ClientPlacementTellsTheServer()
        {
            Place(10, 10, 1);
            Assert.Equal("", output.ToString());

            Main.netMode = 1;
            Place(11, 10, 1);
            Place(21, 10, 2);
            // Each line holds type 17, then 1, the x and y given to Place, the solid type 150 and
            // the style. The first placement, made in netMode 0, sends nothing.
            Assert.Equal("message 17: 1, 11, 10, 150, 1" + Environment.NewLine + "message 17: 1, 21, 10, 150, 2" + Environment.NewLine, output.ToString());
        }
    }
}
