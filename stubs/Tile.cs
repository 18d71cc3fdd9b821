// Stand-in for the Terraria host's Tile: one cell of the world.
namespace Terraria
{
    public struct Tile
    {
        public bool active;
        public byte type;
        public short frameX;
        public short frameY;
    }
}
