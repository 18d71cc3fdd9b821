// Does the host's part for the WarpPipes mod: starts it, places pipes, mines tiles and shows the world.
// Arguments are triples: "h X Y" and "v X Y" place a section, "mine X Y" mines a tile.
using System;
using Terraria;

WarpPipes.OnInitialize();
for (int a = 0; a + 2 < args.Length; a += 3)
{
    int x = int.Parse(args[a + 1]);
    int y = int.Parse(args[a + 2]);
    if (args[a] == "mine")
    {
        Main.tile[x, y].active = false;
        Main.tile[x, y].type = 0;
        WorldGen.SquareTileFrame(x, y, true);
    }
    else
    {
        int style = args[a] == "h" ? 1 : args[a] == "v" ? 2 : 0;
        Console.WriteLine(args[a] + " " + x + " " + y + ": " + WarpPipes.PlacePipes(x, y, WarpPipes.pipeSolid, style, 0));
    }
}

int left = Main.maxTilesX, top = Main.maxTilesY, right = -1, bottom = -1;
for (int i = 0; i < Main.maxTilesX; i++)
{
    for (int j = 0; j < Main.maxTilesY; j++)
    {
        if (Main.tile[i, j].active)
        {
            left = Math.Min(left, i);
            right = Math.Max(right, i);
            top = Math.Min(top, j);
            bottom = Math.Max(bottom, j);
        }
    }
}
if (right < 0)
{
    Console.WriteLine("no active tiles");
    return;
}
Console.WriteLine("top-left tile: " + left + ", " + top);
for (int j = top; j <= bottom; j++)
{
    string row = "";
    for (int i = left; i <= right; i++)
    {
        Tile tile = Main.tile[i, j];
        row += !tile.active ? '.' : tile.type == WarpPipes.pipeSolid ? 'S' : tile.type == WarpPipes.pipeWall ? 'W' : 'T';
    }
    Console.WriteLine(row);
}
