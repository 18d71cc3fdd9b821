// Stand-in for the Terraria host's Item: a dropped item is written as one line.
using System;

namespace Terraria
{
    public class Item
    {
        private static int dropped;

        public static int NewItem(int X, int Y, int Width, int Height, int Type, int Stack, bool noBroadcast, int pfix)
        {
            Console.WriteLine("item " + Type + " x" + Stack + " dropped at " + X + ", " + Y);
            return dropped++;
        }
    }
}
