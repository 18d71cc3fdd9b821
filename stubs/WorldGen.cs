// Stand-in for the Terraria host's WorldGen: the tile checks and the framing that reach the WarpPipes mod.
namespace Terraria
{
    public class WorldGen
    {
        public static bool destroyObject;

        /// <summary>
        /// ignoreStyle is unused, so any active tile fails the check; the host lets some small
        /// plants be replaced.
        /// </summary>
        public static bool EmptyTileCheck(int startX, int endX, int startY, int endY, int ignoreStyle)
        {
            for (int i = startX; i <= endX; i++)
            {
                for (int j = startY; j <= endY; j++)
                {
                    if (Main.tile[i, j].active)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public static void SquareTileFrame(int i, int j, bool resetFrame)
        {
            for (int x = i - 1; x <= i + 1; x++)
            {
                for (int y = j - 1; y <= j + 1; y++)
                {
                    if (Main.tile[x, y].active)
                    {
                        WarpPipes.OnTileFrameH(Main.tile[x, y].type, x, y);
                    }
                }
            }
        }
    }
}
