// Stand-in for the Terraria host's Main: a small world and the tables that the WarpPipes mod uses.
namespace Terraria
{
    public class Main
    {
        public static int maxTilesX = 200;
        public static int maxTilesY = 100;
        public static int maxItemTypes = 300;
        public static int netMode = 0;
        /// <summary>
        /// Names stay null here; the host fills them at startup.
        /// </summary>
        public static string[] itemName = new string[maxItemTypes];
        public static Tile[,] tile = new Tile[maxTilesX, maxTilesY];

        /// <summary>
        /// These tables start all false or zero here; the host sets its own tile types at startup.
        /// </summary>
        public static int[] tileShine = new int[150];
        public static bool[] tileLighted = new bool[150];
        public static bool[] tileMergeDirt = new bool[150];
        public static bool[] tileCut = new bool[150];
        public static bool[] tileAlch = new bool[150];
        public static bool[] tileShine2 = new bool[150];
        public static bool[] tileStone = new bool[150];
        public static bool[] tilePick = new bool[150];
        public static bool[] tileAxe = new bool[150];
        public static bool[] tileHammer = new bool[150];
        public static bool[] tileWaterDeath = new bool[150];
        public static bool[] tileLavaDeath = new bool[150];
        public static bool[] tileTable = new bool[150];
        public static bool[] tileBlockLight = new bool[150];
        public static bool[] tileNoSunLight = new bool[150];
        public static bool[] tileDungeon = new bool[150];
        public static bool[] tileSolidTop = new bool[150];
        public static bool[] tileSolid = new bool[150];
        public static bool[] tileNoAttach = new bool[150];
        public static bool[] tileNoFail = new bool[150];
        public static bool[] tileFrameImportant = new bool[150];

        // There is no sound device here: the sound is not played.
        public static void PlaySound(int type, int x, int y, int style)
        {
        }
    }
}
