/*
 * Adds pipe tiles to the world. OnInitialize registers three new tile types and two item types and
 * enlarges the shared tile property arrays; PlacePipes then builds either a five-tall column piece
 * (placepipeH) or a four-wide row piece (placepipeV) from those tiles. Each cell's role is stored
 * in its frameX/frameY pair, in steps of 18, and every routine decodes that pair to find the first
 * cell of the piece the tile belongs to. When a new piece lands beside another,
 * OpenpipeHcheck/OpenpipeVcheck and mergepipeH/mergepipeV rewrite the neighbouring end caps into
 * joined frames. OnTileFrameH/OnTileFrameV clear a piece that has lost a cell and drop its item,
 * calling OnDeMerge first so resetmerge can restore any caps that were joined to it. All state
 * lives in static fields and Main.tile, and WorldGen.destroyObject is raised during removal so the
 * frame handlers do nothing while it is set.
 */
namespace Terraria
{
    /// <summary>
    /// Deriving from Main lets the class use Main's static tile grid, world size and property
    /// arrays without qualification. Every member is static, so there is one shared set of pipe
    /// state for the whole world.
    /// </summary>
    class WarpPipes : Main
    {
        public static bool transport;

        public static bool[,] skip = new bool[maxTilesX, maxTilesY];
        public static float maxCornersX = 3f;
        public static float maxCornerY = 2f;
        public static float maxSpeedXLeft = 5f;
        public static float maxStepLeft = 0.3f;
        public static float maxSpeedXRight = 5f;
        public static float maxStepRight = 0.3f;
        public static float maxSpeedY = 15f;
        public static float maxStep = 0.8f;
        public static float maxSpeedJump = 15f;
        /// <summary>
        /// Tile type ids. pipeSolid marks the end cells of a piece, pipeWall the middle cells of a
        /// piece placed next to another pipe, and pipeTap the middle cells of a piece placed alone.
        /// They hold 0, 1 and 2 until OnInitialize adds 150, giving 150, 151 and 152, and every
        /// comparison with a tile's type casts them to byte.
        /// </summary>
        public static int pipeSolid = 0;
        public static int pipeTap = 1;
        public static int pipeWall = 2;
        /// <summary>
        /// Item ids dropped when a column piece (hItemType) or a row piece (vItemType) is broken.
        /// OnInitialize shifts them to maxItemTypes and maxItemTypes + 1.
        /// </summary>
        public static int hItemType = 0;
        public static int vItemType = 1;

        /// <summary>
        /// Must run exactly once, before any other member is used. Each call adds the offsets
        /// again, so a second call would shift every id a second time.
        /// </summary>
        public static void OnInitialize()
        {
            hItemType += maxItemTypes;
            vItemType += maxItemTypes;
            pipeSolid += 150;
            pipeTap += 150;
            pipeWall += 150;

            // The property arrays are replaced by new ones: itemName gains two entries, one per
            // pipe item, and each tile array gains three, one per pipe tile type. The flags below
            // are written by tile id into these new arrays, so each array must be long enough to
            // hold index pipeWall.
            itemName = new string[itemName.Length + 2];
            tileLighted = new bool[tileLighted.Length + 3];
            tileMergeDirt = new bool[tileMergeDirt.Length + 3];
            tileCut = new bool[tileCut.Length + 3];
            tileAlch = new bool[tileAlch.Length + 3];
            tileShine = new int[tileShine.Length + 3];
            tileShine2 = new bool[tileShine2.Length + 3];
            tileStone = new bool[tileStone.Length + 3];
            tilePick = new bool[tilePick.Length + 3];
            tileAxe = new bool[tileAxe.Length + 3];
            tileHammer = new bool[tileHammer.Length + 3];
            tileWaterDeath = new bool[tileWaterDeath.Length + 3];
            tileLavaDeath = new bool[tileLavaDeath.Length + 3];
            tileTable = new bool[tileTable.Length + 3];
            tileBlockLight = new bool[tileBlockLight.Length + 3];
            tileNoSunLight = new bool[tileNoSunLight.Length + 3];
            tileDungeon = new bool[tileDungeon.Length + 3];
            tileSolidTop = new bool[tileSolidTop.Length + 3];
            tileSolid = new bool[tileSolid.Length + 3];
            tileNoAttach = new bool[tileNoAttach.Length + 3];
            tileNoFail = new bool[tileNoFail.Length + 3];
            tileFrameImportant = new bool[tileFrameImportant.Length + 3];

            // Of the flags set here, pipeWall receives only tileFrameImportant. The solid, table,
            // light-blocking and shine flags go to pipeSolid and pipeTap.
            tileFrameImportant[pipeWall] = true;

            tileTable[pipeSolid] = true;
            tileSolid[pipeSolid] = true;
            tileBlockLight[pipeSolid] = true;
            tileFrameImportant[pipeSolid] = true;
            tileShine[pipeSolid] = 900;

            // pipeTap gets the same flags as pipeSolid plus tileSolidTop.
            tileSolid[pipeTap] = true;
            tileTable[pipeTap] = true;
            tileSolidTop[pipeTap] = true;
            tileBlockLight[pipeTap] = true;
            tileFrameImportant[pipeTap] = true;
            tileShine[pipeTap] = 900;
        }

        /// <summary>
        /// Works on a tile of any of the three pipe types. Unless a removal is already in progress,
        /// it checks that the five-tall column piece holding the tile is complete. If any cell is
        /// missing, the whole column is cleared and one hItemType item is dropped. Tiles whose
        /// frame belongs to a row piece are handed to OnTileFrameV instead, so this can serve as
        /// the entry point for both shapes.
        /// </summary>
        public static void OnTileFrameH(int type, int i, int j)
        {
            if (type == pipeWall || type == pipeSolid || type == pipeTap)
            {
                // While destroyObject is true, nothing here runs. That is how calls that arrive
                // during a removal are ignored.
                if (!WorldGen.destroyObject)
                {

                    int frameX, frameY;
                    int top = j;
                    int width = i;
                    bool broken = false;
                    frameX = Main.tile[i, j].frameX;
                    frameY = Main.tile[i, j].frameY;

                    // frameY 0 or 18 with frameX 90, 108, 126 or 144 is a cell of a row piece;
                    // placepipeV writes exactly these frames. The row handler takes over and this
                    // method does nothing more.
                    if (frameY == 0 || frameY == 18)
                    {
                        if (frameX == 90)
                        {
                            OnTileFrameV(type, width, j);
                            return;
                        }
                        if (frameX == 108)
                        {
                            OnTileFrameV(type, width, j);
                            return;
                        }
                        if (frameX == 126)
                        {
                            OnTileFrameV(type, width, j);
                            return;
                        }
                        if (frameX == 144)
                        {
                            OnTileFrameV(type, width, j);
                            return;
                        }
                    }

                    // frameX 36 or 54 marks a stack that mergepipeH built out of row-piece end
                    // caps. Those cells still belong to their rows, so they are checked by
                    // OnTileFrameV too.
                    if (frameX == 36 || frameX == 54)
                    {
                        if (frameY == 0)
                        {
                            OnTileFrameV(type, width, j);
                            return;
                        }
                        if (frameY == 18)
                        {
                            OnTileFrameV(type, width, j);
                            return;
                        }
                        if (frameY == 36)
                        {
                            OnTileFrameV(type, width, j);
                            return;
                        }
                        if (frameY == 54)
                        {
                            OnTileFrameV(type, width, j);
                            return;
                        }
                        if (frameY == 72)
                        {
                            OnTileFrameV(type, width, j);
                            return;
                        }
                    }

                    // For a column cell, frameY / 18 is the cell's row within the column, so top
                    // is j minus that row. For example, frameY 54 at j = 100 gives top = 97, and
                    // rows 97 to 101 are then checked.
                    if (frameX == 0 || frameX == 18)
                    {
                        if (frameY == 0)
                        {
                            top = j;
                        }
                        if (frameY == 18)
                        {
                            top = j - 1;
                        }
                        if (frameY == 36)
                        {
                            top = j - 2;
                        }
                        if (frameY == 54)
                        {
                            top = j - 3;
                        }
                        if (frameY == 72)
                        {
                            top = j - 4;
                        }
                    }

                    // frameY 36 or 54 with frameX 90 to 144 is a cap of this column that
                    // mergepipeV joined to a row. Frame 36 replaced the top cap (frameY 0), so
                    // this tile is the top. Frame 54 replaced the bottom cap (frameY 72), so the
                    // top is four rows up.
                    if (frameY == 36)
                    {
                        if (frameX == 90)
                        {
                            top = j;
                        }
                        if (frameX == 108)
                        {
                            top = j;
                        }
                        if (frameX == 126)
                        {
                            top = j;
                        }
                        if (frameX == 144)
                        {
                            top = j;
                        }
                    }

                    if (frameY == 54)
                    {
                        if (frameX == 90)
                        {
                            top = j - 4;
                        }
                        if (frameX == 108)
                        {
                            top = j - 4;
                        }
                        if (frameX == 126)
                        {
                            top = j - 4;
                        }
                        if (frameX == 144)
                        {
                            top = j - 4;
                        }
                    }

                    // If no frame pattern matched, top stays j. A cell counts as missing only when
                    // it is inactive and its stored type is not the one expected there: pipeSolid
                    // at the two ends, pipeWall or pipeTap in the three middle rows. One missing
                    // cell marks the whole piece as broken.
                    if (!Main.tile[width, top].active && Main.tile[width, top].type != (byte)WarpPipes.pipeSolid)
                    {
                        broken = true;
                    }

                    if (!Main.tile[width, top + 1].active && Main.tile[width, top + 1].type != (byte)WarpPipes.pipeWall && Main.tile[width, top + 1].type != (byte)WarpPipes.pipeTap)
                    {
                        broken = true;
                    }

                    if (!Main.tile[width, top + 2].active && Main.tile[width, top + 2].type != (byte)WarpPipes.pipeWall && Main.tile[width, top + 2].type != (byte)WarpPipes.pipeTap)
                    {
                        broken = true;
                    }

                    if (!Main.tile[width, top + 3].active && Main.tile[width, top + 3].type != (byte)WarpPipes.pipeWall && Main.tile[width, top + 3].type != (byte)WarpPipes.pipeTap)
                    {
                        broken = true;
                    }

                    if (!Main.tile[width, top + 4].active && Main.tile[width, top + 4].type != (byte)WarpPipes.pipeSolid)
                    {
                        broken = true;
                    }

                    if (broken)
                    {
                        // Raised for the whole clear-out, so any OnTileFrameH or OnTileFrameV call
                        // made meanwhile returns at once instead of working on a half-removed
                        // piece.
                        WorldGen.destroyObject = true;
                        // OnDeMerge runs on each cell before that cell is cleared. It needs the
                        // cell still active, with its frame intact, to find and reset caps of
                        // neighbouring pieces that were merged with this column.
                        WarpPipes.OnDeMerge(width, top, true);
                        Main.tile[width, top].active = false;
                        Main.tile[width, top].type = 0;
                        Main.tile[width, top].frameX = 0;
                        Main.tile[width, top].frameY = 0;
                        WarpPipes.OnDeMerge(width, top + 1, true);
                        Main.tile[width, top + 1].active = false;
                        Main.tile[width, top + 1].type = 0;
                        Main.tile[width, top + 1].frameX = 0;
                        Main.tile[width, top + 1].frameY = 0;
                        WarpPipes.OnDeMerge(width, top + 2, true);
                        Main.tile[width, top + 2].active = false;
                        Main.tile[width, top + 2].type = 0;
                        Main.tile[width, top + 2].frameX = 0;
                        Main.tile[width, top + 2].frameY = 0;
                        WarpPipes.OnDeMerge(width, top + 3, true);
                        Main.tile[width, top + 3].active = false;
                        Main.tile[width, top + 3].type = 0;
                        Main.tile[width, top + 3].frameX = 0;
                        Main.tile[width, top + 3].frameY = 0;
                        WarpPipes.OnDeMerge(width, top + 4, true);
                        Main.tile[width, top + 4].active = false;
                        Main.tile[width, top + 4].type = 0;
                        Main.tile[width, top + 4].frameX = 0;
                        Main.tile[width, top + 4].frameY = 0;
                        // Drops one hItemType item in a 16 by 16 pixel box at the column's middle
                        // row, converting tile coordinates to pixels by multiplying by 16.
                        Item.NewItem(width * 16, (top + 2) * 16, 16, 16, WarpPipes.hItemType, 1, false, 0);
                    }
                    // Lowered on every path through this block, including when nothing was broken.
                    WorldGen.destroyObject = false;
                }
            }
        }

        /// <summary>
        /// Checks the four-wide row piece that the tile at (i, j) belongs to. If any cell is
        /// missing, it clears all four and drops one vItemType item. Unlike OnTileFrameH it never
        /// delegates: frames that belong to a column piece make it return without work. height
        /// stays at row j, and left becomes the column of the row's first cell.
        /// </summary>
        public static void OnTileFrameV(int type, int i, int j)
        {
            if (type == pipeWall || type == pipeSolid || type == pipeTap)
            {
                if (!WorldGen.destroyObject)
                {
                    int frameX, frameY;
                    int left = i;
                    int height = j;
                    bool broken = false;

                    frameX = Main.tile[i, j].frameX;
                    frameY = Main.tile[i, j].frameY;

                    // frameX 0 or 18 with frameY 0 to 72 is a cell of a column piece, which
                    // OnTileFrameH handles.
                    if (frameX == 0 || frameX == 18)
                    {
                        if (frameY == 0)
                        {
                            return;
                        }
                        if (frameY == 18)
                        {
                            return;
                        }
                        if (frameY == 36)
                        {
                            return;
                        }
                        if (frameY == 54)
                        {
                            return;
                        }
                        if (frameY == 72)
                        {
                            return;
                        }
                    }

                    // frameY 36 or 54 with frameX 90 to 144 is a column cap reshaped by
                    // mergepipeV. It belongs to the column, so it is left alone here.
                    if (frameY == 36 || frameY == 54)
                    {
                        if (frameX == 90)
                        {
                            return;
                        }
                        if (frameX == 108)
                        {
                            return;
                        }
                        if (frameX == 126)
                        {
                            return;
                        }
                        if (frameX == 144)
                        {
                            return;
                        }
                    }

                    // frameX 36 marks a stack that mergepipeH built from left end caps (frameX
                    // 90). The cell is therefore the row's first cell, and left stays i.
                    if (frameX == 36)
                    {
                        if (frameY == 0)
                        {
                            left = i;
                        }
                        if (frameY == 18)
                        {
                            left = i;
                        }
                        if (frameY == 36)
                        {
                            left = i;
                        }
                        if (frameY == 54)
                        {
                            left = i;
                        }
                        if (frameY == 72)
                        {
                            left = i;
                        }
                    }

                    // frameX 54 came from right end caps (frameX 144), so the row starts three
                    // cells to the left. A tile at i = 40 gives left = 37, and cells 37 to 40 are
                    // checked.
                    if (frameX == 54)
                    {
                        if (frameY == 0)
                        {
                            left = i - 3;
                        }
                        if (frameY == 18)
                        {
                            left = i - 3;
                        }
                        if (frameY == 36)
                        {
                            left = i - 3;
                        }
                        if (frameY == 54)
                        {
                            left = i - 3;
                        }
                        if (frameY == 72)
                        {
                            left = i - 3;
                        }
                    }

                    // For an unmerged row cell, (frameX - 90) / 18 is its offset in the row. For
                    // example, frameX 126 is offset 2, so at i = 40 the row starts at 38.
                    if (frameY == 0 || frameY == 18)
                    {
                        if (frameX == 90)
                        {
                            left = i;
                        }
                        if (frameX == 108)
                        {
                            left = i - 1;
                        }
                        if (frameX == 126)
                        {
                            left = i - 2;
                        }
                        if (frameX == 144)
                        {
                            left = i - 3;
                        }
                    }

                    // Same missing-cell rule as the column check: pipeSolid is expected at both
                    // ends and pipeWall or pipeTap at the two inner cells. A cell counts as
                    // missing only if it is inactive and holds another type.
                    if (!Main.tile[left, height].active && Main.tile[left, height].type != (byte)pipeSolid)
                    {
                        broken = true;
                    }

                    if (!Main.tile[left + 1, height].active && Main.tile[left + 1, height].type != (byte)pipeWall && Main.tile[left + 1, height].type != (byte)pipeTap)
                    {
                        broken = true;
                    }

                    if (!Main.tile[left + 2, height].active && Main.tile[left + 2, height].type != (byte)pipeWall && Main.tile[left + 2, height].type != (byte)pipeTap)
                    {
                        broken = true;
                    }

                    if (!Main.tile[left + 3, height].active && Main.tile[left + 3, height].type != (byte)pipeSolid)
                    {
                        broken = true;
                    }

                    if (broken)
                    {
                        // The flag stops any frame-handler call made while these four cells are
                        // cleared. OnDeMerge runs on each cell while it is still intact, so joined
                        // column caps above and below, and joined end stacks, can be restored.
                        WorldGen.destroyObject = true;
                        WarpPipes.OnDeMerge(left, height, false);
                        Main.tile[left, height].active = false;
                        Main.tile[left, height].type = 0;
                        Main.tile[left, height].frameX = 0;
                        Main.tile[left, height].frameY = 0;
                        WarpPipes.OnDeMerge(left + 1, height, false);
                        Main.tile[left + 1, height].active = false;
                        Main.tile[left + 1, height].type = 0;
                        Main.tile[left + 1, height].frameX = 0;
                        Main.tile[left + 1, height].frameY = 0;
                        WarpPipes.OnDeMerge(left + 2, height, false);
                        Main.tile[left + 2, height].active = false;
                        Main.tile[left + 2, height].type = 0;
                        Main.tile[left + 2, height].frameX = 0;
                        Main.tile[left + 2, height].frameY = 0;
                        WarpPipes.OnDeMerge(left + 3, height, false);
                        Main.tile[left + 3, height].active = false;
                        Main.tile[left + 3, height].type = 0;
                        Main.tile[left + 3, height].frameX = 0;
                        Main.tile[left + 3, height].frameY = 0;
                        // The vItemType item drops at the row's second cell, (left + 1) * 16
                        // pixels across and height * 16 down.
                        Item.NewItem((left + 1) * 16, height * 16, 16, 16, WarpPipes.vItemType, 1, false, 0);
                    }
                    WorldGen.destroyObject = false;
                }
            }
        }

        /// <summary>
        /// Passes an active pipeSolid or pipeWall cell to pipedemerger, along with the orientation
        /// of the piece its caller is clearing. Inactive cells and pipeTap cells are skipped; the
        /// merge routines write only pipeSolid and pipeWall into joined frames.
        /// </summary>
        private static void OnDeMerge(int i, int j, bool horizontal = true)
        {
            if (Main.tile[i, j].active)
            {
                // With r = 1 the nested loops visit only offset (0, 0), so exactly the given cell
                // is examined.
                int r = 1;
                for (int x = 0; x < r; x++)
                {
                    for (int y = 0; y < r; y++)
                    {
                        if (Main.tile[i + x, j + y].type == WarpPipes.pipeSolid || Main.tile[i + x, j + y].type == WarpPipes.pipeWall)
                        {
                            WarpPipes.pipedemerger(i + x, j + y, horizontal);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Given a cell of a piece being removed, finds the piece's first cell and probes every
        /// place where a merge routine could have joined another piece to it. demergeH and demergeV
        /// then restore any joined caps found there. horizontal is true for a five-tall column and
        /// false for a four-wide row; in each branch, frames that belong to the other shape make it
        /// return early.
        /// </summary>
        public static void pipedemerger(int i, int j, bool horizontal)
        {
            int frameX, frameY;
            int top = j;
            int width = i;

            frameX = Main.tile[i, j].frameX;
            frameY = Main.tile[i, j].frameY;
            if (horizontal)
            {
                // Column branch. frameY 0 or 18 with frameX 90 to 144 is an unmerged row cell, and
                // frameX 36 or 54 with frameY 0, 18, 36 or 72 is a merged end stack, so neither is
                // treated as a column here.
                if (frameY == 0 || frameY == 18)
                {
                    if (frameX == 90)
                    {
                        return;
                    }
                    if (frameX == 108)
                    {
                        return;
                    }
                    if (frameX == 126)
                    {
                        return;
                    }
                    if (frameX == 144)
                    {
                        return;
                    }
                }

                if (frameX == 36 || frameX == 54)
                {
                    if (frameY == 0)
                    {
                        return;
                    }
                    if (frameY == 18)
                    {
                        return;
                    }
                    if (frameY == 36)
                    {
                        return;
                    }
                    if (frameY == 72)
                    {
                        return;
                    }
                }

                // top becomes the column's first row, as in OnTileFrameH. For frameX 0 or 18 it
                // moves up frameY / 18 rows. A joined top cap (frameY 36) is itself the top, and a
                // joined bottom cap (frameY 54) is four rows below it.
                if (frameX == 0 || frameX == 18)
                {
                    if (frameY == 0)
                    {
                        top = j;
                    }
                    if (frameY == 18)
                    {
                        top = j - 1;
                    }
                    if (frameY == 36)
                    {
                        top = j - 2;
                    }
                    if (frameY == 54)
                    {
                        top = j - 3;
                    }
                    if (frameY == 72)
                    {
                        top = j - 4;
                    }
                }

                if (frameY == 36)
                {
                    if (frameX == 90)
                    {
                        top = j;
                    }
                    if (frameX == 108)
                    {
                        top = j;
                    }
                    if (frameX == 126)
                    {
                        top = j;
                    }
                    if (frameX == 144)
                    {
                        top = j;
                    }
                }

                if (frameY == 54)
                {
                    if (frameX == 90)
                    {
                        top = j - 4;
                    }
                    if (frameX == 108)
                    {
                        top = j - 4;
                    }
                    if (frameX == 126)
                    {
                        top = j - 4;
                    }
                    if (frameX == 144)
                    {
                        top = j - 4;
                    }
                }

                // The top and bottom caps are where mergepipeV can join a row above or below. The
                // cells beside the middle row (top + 2) are where mergepipeH can have turned a
                // neighbouring stack of row caps into a joined end. Each probe changes nothing
                // unless it finds a complete merged pattern.
                demergeV(width, top);
                demergeV(width, top + 4);
                demergeH(width + 1, top + 2);
                demergeH(width - 1, top + 2);
            }
            else
            {
                // Row branch. Column cells, and column caps joined by mergepipeV, return early.
                // Otherwise width becomes the row's first cell, using the same offsets as
                // OnTileFrameV.
                width = i;
                top = j;

                if (frameX == 0 || frameX == 18)
                {
                    if (frameY == 0)
                    {
                        return;
                    }
                    if (frameY == 18)
                    {
                        return;
                    }
                    if (frameY == 36)
                    {
                        return;
                    }
                    if (frameY == 54)
                    {
                        return;
                    }
                    if (frameY == 72)
                    {
                        return;
                    }
                }

                if (frameY == 36 || frameY == 54)
                {
                    if (frameX == 90)
                    {
                        return;
                    }
                    if (frameX == 108)
                    {
                        return;
                    }
                    if (frameX == 126)
                    {
                        return;
                    }
                    if (frameX == 144)
                    {
                        return;
                    }
                }

                if (frameX == 36)
                {
                    if (frameY == 0)
                    {
                        width = i;
                    }
                    if (frameY == 18)
                    {
                        width = i;
                    }
                    if (frameY == 36)
                    {
                        width = i;
                    }
                    if (frameY == 54)
                    {
                        width = i;
                    }
                    if (frameY == 72)
                    {
                        width = i;
                    }
                }

                if (frameX == 54)
                {
                    if (frameY == 0)
                    {
                        width = i - 3;
                    }
                    if (frameY == 18)
                    {
                        width = i - 3;
                    }
                    if (frameY == 36)
                    {
                        width = i - 3;
                    }
                    if (frameY == 54)
                    {
                        width = i - 3;
                    }
                    if (frameY == 72)
                    {
                        width = i - 3;
                    }
                }

                if (frameY == 0 || frameY == 18)
                {
                    if (frameX == 90)
                    {
                        width = i;
                    }
                    if (frameX == 108)
                    {
                        width = i - 1;
                    }
                    if (frameX == 126)
                    {
                        width = i - 2;
                    }
                    if (frameX == 144)
                    {
                        width = i - 3;
                    }
                }

                // The two end cells may sit in a stack merged by mergepipeH. The rows directly
                // above and below may hold column caps merged by mergepipeV. The vertical probes
                // use the third cell, width + 2, which carries frameX 126 in such a merged row.
                demergeH(width, top);
                demergeH(width + 3, top);
                demergeV(width + 2, top - 1);
                demergeV(width + 2, top + 1);
            }
        }

        /// <summary>
        /// Restores a merged end stack, the five-tall run of frameX 36 or 54 cells written by
        /// mergepipeH, to the plain row caps it was made from. A cell that is instead a column cap
        /// joined by mergepipeV is first passed to demergeV. The method then finds the stack's top
        /// and resets all five cells only if, from top to bottom, they are pipeSolid, pipeWall,
        /// pipeWall, pipeWall, pipeSolid.
        /// </summary>
        public static void demergeH(int i, int j)
        {
            int width = i;
            int top = j;
            int frameX = Main.tile[width, top].frameX;
            int frameY = Main.tile[width, top].frameY;

            // This hand-off cannot bounce back. demergeV calls demergeH only for frameX 36 or 54,
            // which these frames are not, so the recursion is at most one level deep.
            if (frameY == 36 || frameY == 54)
            {
                if (frameX == 90)
                {
                    WarpPipes.demergeV(width, top);
                }
                if (frameX == 108)
                {
                    WarpPipes.demergeV(width, top);
                }
                if (frameX == 126)
                {
                    WarpPipes.demergeV(width, top);
                }
                if (frameX == 144)
                {
                    WarpPipes.demergeV(width, top);
                }
            }

            // frameY / 18 is the cell's row in the merged stack; for example, frameY 36 at j = 50
            // gives top = 48. For any other frame top stays j, and the type check below decides
            // whether anything changes.
            if (frameX == 36 || frameX == 54)
            {
                if (frameY == 0)
                {
                    top = j;
                }
                if (frameY == 18)
                {
                    top = j - 1;
                }
                if (frameY == 36)
                {
                    top = j - 2;
                }
                if (frameY == 54)
                {
                    top = j - 3;
                }
                if (frameY == 72)
                {
                    top = j - 4;
                }
            }

            if (Main.tile[width, top].active && Main.tile[width, top].type == (byte)WarpPipes.pipeSolid && Main.tile[width, top + 1].active && Main.tile[width, top + 1].type == (byte)WarpPipes.pipeWall && Main.tile[width, top + 2].active && Main.tile[width, top + 2].type == (byte)WarpPipes.pipeWall && Main.tile[width, top + 3].active && Main.tile[width, top + 3].type == (byte)WarpPipes.pipeWall && Main.tile[width, top + 4].active && Main.tile[width, top + 4].type == (byte)WarpPipes.pipeSolid)
            {
                WarpPipes.resetmerge(width, top);
                WarpPipes.resetmerge(width, top + 1);
                WarpPipes.resetmerge(width, top + 2);
                WarpPipes.resetmerge(width, top + 3);
                WarpPipes.resetmerge(width, top + 4);
            }
        }

        /// <summary>
        /// Restores a row of column caps joined by mergepipeV (frameX 90 to 144, frameY 36 or 54)
        /// to plain column caps. A cell from a merged end stack is first handed to demergeH, which
        /// never calls back here for that frame. width is then moved to the first cell of the row,
        /// and all four cells are reset only if they still read pipeSolid, pipeWall, pipeWall,
        /// pipeSolid.
        /// </summary>
        public static void demergeV(int i, int j)
        {
            int width = i;
            int top = j;
            int frameX = Main.tile[width, top].frameX;
            int frameY = Main.tile[width, top].frameY;

            if (frameX == 36 || frameX == 54)
            {
                if (frameY == 0)
                {
                    WarpPipes.demergeH(width, top);
                }
                if (frameY == 18)
                {
                    WarpPipes.demergeH(width, top);
                }
                if (frameY == 36)
                {
                    WarpPipes.demergeH(width, top);
                }
                if (frameY == 54)
                {
                    WarpPipes.demergeH(width, top);
                }
                if (frameY == 72)
                {
                    WarpPipes.demergeH(width, top);
                }
            }

            // (frameX - 90) / 18 is the cell's position in the joined row. For example, frameX 144
            // at i = 20 gives width = 17.
            if (frameY == 36 || frameY == 54)
            {
                if (frameX == 90)
                {
                    width = i;
                }
                if (frameX == 108)
                {
                    width = i - 1;
                }
                if (frameX == 126)
                {
                    width = i - 2;
                }
                if (frameX == 144)
                {
                    width = i - 3;
                }
            }

            // This type pattern is what mergepipeV leaves behind: the outer cells keep pipeSolid
            // and the two inner cells become pipeWall.
            if (Main.tile[width, top].active && Main.tile[width, top].type == (byte)WarpPipes.pipeSolid && Main.tile[width + 1, top].active && Main.tile[width + 1, top].type == (byte)WarpPipes.pipeWall && Main.tile[width + 2, top].active && Main.tile[width + 2, top].type == (byte)WarpPipes.pipeWall && Main.tile[width + 3, top].active && Main.tile[width + 3, top].type == (byte)WarpPipes.pipeSolid)
            {
                WarpPipes.resetmerge(width, top);
                WarpPipes.resetmerge(width + 1, top);
                WarpPipes.resetmerge(width + 2, top);
                WarpPipes.resetmerge(width + 3, top);
            }
        }

        /// <summary>
        /// Turns one merged cell back into the plain cap it was before merging. A joined top cap
        /// (frameY 36) becomes a column top cap (0, 0), and a joined bottom cap (54) becomes a
        /// column bottom cap (0, 72). End-stack cells with frameX 36 or 54 become row left caps
        /// (90, 0) or right caps (144, 0). Every restored cell is set to pipeSolid, and cells with
        /// other frames are left as they are.
        /// </summary>
        public static void resetmerge(int i, int j)
        {
            if (Main.tile[i, j].active)
            {
                if (Main.tile[i, j].type == WarpPipes.pipeSolid || Main.tile[i, j].type == WarpPipes.pipeWall)
                {
                    // The frame is read once into locals, so later tests still see the old values
                    // after one case rewrites the tile. The four cases cover disjoint frames, so
                    // at most one applies.
                    short frameX = Main.tile[i, j].frameX;
                    short frameY = Main.tile[i, j].frameY;
                    if (frameY == 36 && (frameX == 90 || frameX == 108 || frameX == 126 || frameX == 144))
                    {
                        Main.tile[i, j].type = (byte)WarpPipes.pipeSolid;
                        Main.tile[i, j].frameX = 0;
                        Main.tile[i, j].frameY = 0;
                    }
                    if (frameY == 54 && (frameX == 90 || frameX == 108 || frameX == 126 || frameX == 144))
                    {
                        Main.tile[i, j].type = (byte)WarpPipes.pipeSolid;
                        Main.tile[i, j].frameX = 0;
                        Main.tile[i, j].frameY = 72;
                    }
                    if (frameX == 36 && (frameY == 0 || frameY == 18 || frameY == 36 || frameY == 54 || frameY == 72))
                    {
                        Main.tile[i, j].type = (byte)WarpPipes.pipeSolid;
                        Main.tile[i, j].frameX = 90;
                        Main.tile[i, j].frameY = 0;
                    }
                    if (frameX == 54 && (frameY == 0 || frameY == 18 || frameY == 36 || frameY == 54 || frameY == 72))
                    {
                        Main.tile[i, j].type = (byte)WarpPipes.pipeSolid;
                        Main.tile[i, j].frameX = 144;
                        Main.tile[i, j].frameY = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Joins plain column caps that lie in a line next to a row piece. For each row offset y
        /// from start to end, except nocount (rows j - 1 and j + 1 with the defaults), it looks at
        /// the four cells from column i - 1 to i + 2. When all are active pipeSolid with frameX 0,
        /// it rewrites them as a joined row. Returns true if at least one row was rewritten.
        /// </summary>
        public static bool mergepipeV(int i, int j, int start = -1, int end = 1, int nocount = 0)
        {
            bool merged = false;
            try
            {
                for (int y = start; y <= end; y++)
                {
                    if (y != nocount)
                    {
                        // height holds the column index i and width the row index j + y.
                        int height = i;
                        int width = j + y;
                        // All four cells must be column caps (pipeSolid, frameX 0). Only the
                        // frameY of the cell at column i decides whether they are treated as top
                        // caps (0) or bottom caps (72).
                        if (Main.tile[height, width].active && Main.tile[height - 1, width].active && Main.tile[height + 1, width].active && Main.tile[height + 2, width].active && Main.tile[height, width].type == (byte)WarpPipes.pipeSolid && Main.tile[height - 1, width].type == (byte)WarpPipes.pipeSolid && Main.tile[height + 1, width].type == (byte)WarpPipes.pipeSolid && Main.tile[height + 2, width].type == (byte)WarpPipes.pipeSolid && Main.tile[height, width].frameX == 0 && Main.tile[height - 1, width].frameX == 0 && Main.tile[height + 1, width].frameX == 0 && Main.tile[height + 2, width].frameX == 0)
                        {
                            // Top caps become frames 90, 108, 126, 144 with frameY 36; bottom caps
                            // get the same frameX values with frameY 54. The two inner cells
                            // change type to pipeWall and the outer ones stay pipeSolid. After the
                            // first case the tile's frameY is 36, so the second test cannot also
                            // match.
                            if (Main.tile[height, width].frameY == 0)
                            {
                                Main.tile[height - 1, width].frameX = 90;
                                Main.tile[height - 1, width].frameY = 36;
                                Main.tile[height, width].type = (byte)WarpPipes.pipeWall;
                                Main.tile[height, width].frameX = 108;
                                Main.tile[height, width].frameY = 36;
                                Main.tile[height + 1, width].type = (byte)WarpPipes.pipeWall;
                                Main.tile[height + 1, width].frameX = 126;
                                Main.tile[height + 1, width].frameY = 36;
                                Main.tile[height + 2, width].frameX = 144;
                                Main.tile[height + 2, width].frameY = 36;
                                merged = true;
                            }
                            if (Main.tile[height, width].frameY == 72)
                            {
                                Main.tile[height - 1, width].frameX = 90;
                                Main.tile[height - 1, width].frameY = 54;
                                Main.tile[height, width].type = (byte)WarpPipes.pipeWall;
                                Main.tile[height, width].frameX = 108;
                                Main.tile[height, width].frameY = 54;
                                Main.tile[height + 1, width].type = (byte)WarpPipes.pipeWall;
                                Main.tile[height + 1, width].frameX = 126;
                                Main.tile[height + 1, width].frameY = 54;
                                Main.tile[height + 2, width].frameX = 144;
                                Main.tile[height + 2, width].frameY = 54;
                                merged = true;
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any exception raised while reading or writing tiles makes the method return
                // false.
                merged = false;
            }
            return merged;
        }

        /// <summary>
        /// Joins five stacked row end caps beside a column piece. For each column i + x (x from
        /// start to end except nocount, so i - 1 and i + 1 by default), rows j - 2 to j + 2 must
        /// all be active pipeSolid with frameY 0. A right-cap middle cell (frameX 144) turns the
        /// stack into frameX 54, and a left cap (90) into frameX 36. The new frames run frameY 0 to
        /// 72 down the stack, with pipeSolid at both ends and pipeWall between. Returns true if any
        /// column was rewritten.
        /// </summary>
        public static bool mergepipeH(int i, int j, int start = -1, int end = 1, int nocount = 0)
        {
            bool merged = false;
            try
            {
                for (int x = start; x <= end; x++)
                {
                    if (x != nocount)
                    {
                        // height holds the column index i + x and width the row index j.
                        int height = i + x;
                        int width = j;
                        if (Main.tile[height, width].active && Main.tile[height, width - 1].active && Main.tile[height, width - 2].active && Main.tile[height, width + 1].active && Main.tile[height, width + 2].active && Main.tile[height, width].type == (byte)WarpPipes.pipeSolid && Main.tile[height, width - 1].type == (byte)WarpPipes.pipeSolid && Main.tile[height, width - 2].type == (byte)WarpPipes.pipeSolid && Main.tile[height, width + 1].type == (byte)WarpPipes.pipeSolid && Main.tile[height, width + 2].type == (byte)WarpPipes.pipeSolid && Main.tile[height, width].frameY == 0 && Main.tile[height, width - 1].frameY == 0 && Main.tile[height, width - 2].frameY == 0 && Main.tile[height, width + 1].frameY == 0 && Main.tile[height, width + 2].frameY == 0)
                        {
                            // Only the middle cell's frameX picks the case. Once the first case
                            // sets it to 54, the test for 90 cannot match.
                            if (Main.tile[height, width].frameX == 144)
                            {
                                Main.tile[height, j - 2].active = true;
                                Main.tile[height, j - 2].type = (byte)WarpPipes.pipeSolid;
                                Main.tile[height, j - 2].frameX = 54;
                                Main.tile[height, j - 2].frameY = 0;
                                Main.tile[height, j - 1].active = true;
                                Main.tile[height, j - 1].type = (byte)WarpPipes.pipeWall;
                                Main.tile[height, j - 1].frameX = 54;
                                Main.tile[height, j - 1].frameY = 18;
                                Main.tile[height, j].active = true;
                                Main.tile[height, j].type = (byte)WarpPipes.pipeWall;
                                Main.tile[height, j].frameX = 54;
                                Main.tile[height, j].frameY = 36;
                                Main.tile[height, j + 1].active = true;
                                Main.tile[height, j + 1].type = (byte)WarpPipes.pipeWall;
                                Main.tile[height, j + 1].frameX = 54;
                                Main.tile[height, j + 1].frameY = 54;
                                Main.tile[height, j + 2].active = true;
                                Main.tile[height, j + 2].type = (byte)WarpPipes.pipeSolid;
                                Main.tile[height, j + 2].frameX = 54;
                                Main.tile[height, j + 2].frameY = 72;
                                merged = true;
                            }
                            if (Main.tile[height, width].frameX == 90)
                            {
                                Main.tile[height, j - 2].active = true;
                                Main.tile[height, j - 2].type = (byte)WarpPipes.pipeSolid;
                                Main.tile[height, j - 2].frameX = 36;
                                Main.tile[height, j - 2].frameY = 0;
                                Main.tile[height, j - 1].active = true;
                                Main.tile[height, j - 1].type = (byte)WarpPipes.pipeWall;
                                Main.tile[height, j - 1].frameX = 36;
                                Main.tile[height, j - 1].frameY = 18;
                                Main.tile[height, j].active = true;
                                Main.tile[height, j].type = (byte)WarpPipes.pipeWall;
                                Main.tile[height, j].frameX = 36;
                                Main.tile[height, j].frameY = 36;
                                Main.tile[height, j + 1].active = true;
                                Main.tile[height, j + 1].type = (byte)WarpPipes.pipeWall;
                                Main.tile[height, j + 1].frameX = 36;
                                Main.tile[height, j + 1].frameY = 54;
                                Main.tile[height, j + 2].active = true;
                                Main.tile[height, j + 2].type = (byte)WarpPipes.pipeSolid;
                                Main.tile[height, j + 2].frameX = 36;
                                Main.tile[height, j + 2].frameY = 72;
                                merged = true;
                            }
                        }
                    }
                }
            }
            catch
            {
                // As in mergepipeV, an exception ends the method with false.
                merged = false;
            }
            return merged;
        }

        /// <summary>
        /// Places a five-tall column piece centred on (i, j) and returns whether it did. Unless
        /// force is set, it may first shift j to line up with a nearby column and then tries
        /// mergepipeH on the columns either side. A successful merge is followed by a forced call
        /// that places the column against the newly joined stack. With force, the row shift, the
        /// merge attempt, the five-cell emptiness test and the follow-up row merge are skipped, but
        /// WorldGen.EmptyTileCheck must still pass.
        /// </summary>
        public static bool placepipeH(int i, int j, bool force = false)
        {
            bool isolated = true;
            bool placed;
            try
            {
                if (!force)
                {
                    // Snapping: any pipe cell within four columns and two rows whose frame marks
                    // the middle of a column piece (frameX 0 or 18, frameY 36) moves j to that
                    // cell's row. The scan runs column by column, so the match with the largest
                    // column offset wins, and within that column the largest row. For example, a
                    // column centred on row 101 three cells away turns a request at row 100 into a
                    // column on rows 99 to 103.
                    for (int k = -4; k <= 4; k++)
                    {
                        for (int l = -2; l <= 2; l++)
                        {
                            int x = i + k;
                            int y = j + l;
                            if (Main.tile[x, y].active)
                            {
                                if (Main.tile[x, y].type == (byte)WarpPipes.pipeWall || Main.tile[x, y].type == (byte)WarpPipes.pipeSolid || Main.tile[x, y].type == (byte)WarpPipes.pipeTap)
                                {
                                    if (Main.tile[x, y].frameX == 0 || Main.tile[x, y].frameX == 18)
                                    {
                                        if (Main.tile[x, y].frameY == 36)
                                        {
                                            j = y;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The new column counts as connected, not isolated, when column i - 1 or i + 1 has
                // all five cells from j - 2 to j + 2 active and a pipe tile in the middle one.
                for (int n = -1; n <= 1; n++)
                {
                    if (n != 0)
                    {
                        int x2 = i + n;
                        int y2 = j;
                        if (Main.tile[x2, y2].active && Main.tile[x2, y2 - 1].active && Main.tile[x2, y2 - 2].active && Main.tile[x2, y2 + 1].active && Main.tile[x2, y2 + 2].active)
                        {
                            if (Main.tile[x2, y2].type == (byte)WarpPipes.pipeWall || Main.tile[x2, y2].type == (byte)WarpPipes.pipeSolid || Main.tile[x2, y2].type == (byte)WarpPipes.pipeTap)
                            {
                                isolated = false;
                            }
                        }
                    }
                }
                // Normally all five target cells must be empty. force overrides that test but not
                // EmptyTileCheck, and a false result there ends the method with false.
                if ((!Main.tile[i, j].active && !Main.tile[i, j - 1].active && !Main.tile[i, j - 2].active && !Main.tile[i, j + 1].active && !Main.tile[i, j + 2].active) || force)
                {
                    if (!WorldGen.EmptyTileCheck(i, i, j - 2, j + 2, -1))
                    {
                        return false;
                    }
                    // mergepipeH runs only when force is off. If it joins a neighbouring stack,
                    // control goes to the forced recursive call below, which now sees that stack
                    // as an adjacent pipe and builds the connected form. If nothing merged, the
                    // column is placed right here.
                    if (force || (!WarpPipes.mergepipeH(i, j, -1, 1, 0) && !force))
                    {
                        // Connected columns use frameX 0 with pipeWall middles; isolated columns
                        // use frameX 18 with pipeTap middles. frameY steps 0, 18, 36, 54, 72 from
                        // the top cell down.
                        if (!isolated)
                        {
                            Main.tile[i, j - 2].active = true;
                            Main.tile[i, j - 2].type = (byte)WarpPipes.pipeSolid;
                            Main.tile[i, j - 2].frameY = 0;
                            Main.tile[i, j - 2].frameX = 0;
                            Main.tile[i, j - 1].active = true;
                            Main.tile[i, j - 1].type = (byte)WarpPipes.pipeWall;
                            Main.tile[i, j - 1].frameY = 18;
                            Main.tile[i, j - 1].frameX = 0;
                            Main.tile[i, j].active = true;
                            Main.tile[i, j].type = (byte)WarpPipes.pipeWall;
                            Main.tile[i, j].frameY = 36;
                            Main.tile[i, j].frameX = 0;
                            Main.tile[i, j + 1].active = true;
                            Main.tile[i, j + 1].type = (byte)WarpPipes.pipeWall;
                            Main.tile[i, j + 1].frameY = 54;
                            Main.tile[i, j + 1].frameX = 0;
                            Main.tile[i, j + 2].active = true;
                            Main.tile[i, j + 2].type = (byte)WarpPipes.pipeSolid;
                            Main.tile[i, j + 2].frameY = 72;
                            Main.tile[i, j + 2].frameX = 0;
                            // Only an unforced, connected placement looks just above the top cap
                            // and just below the bottom cap for a row piece. If one is found,
                            // mergepipeV tests the rows next to it, where this column's end cap
                            // now sits.
                            if (!force)
                            {
                                WarpPipes.OpenpipeVcheck(i, j - 3, true);
                                WarpPipes.OpenpipeVcheck(i, j + 3, true);
                            }
                        }
                        else
                        {
                            Main.tile[i, j - 2].active = true;
                            Main.tile[i, j - 2].type = (byte)WarpPipes.pipeSolid;
                            Main.tile[i, j - 2].frameY = 0;
                            Main.tile[i, j - 2].frameX = 18;
                            Main.tile[i, j - 1].active = true;
                            Main.tile[i, j - 1].type = (byte)WarpPipes.pipeTap;
                            Main.tile[i, j - 1].frameY = 18;
                            Main.tile[i, j - 1].frameX = 18;
                            Main.tile[i, j].active = true;
                            Main.tile[i, j].type = (byte)WarpPipes.pipeTap;
                            Main.tile[i, j].frameY = 36;
                            Main.tile[i, j].frameX = 18;
                            Main.tile[i, j + 1].active = true;
                            Main.tile[i, j + 1].type = (byte)WarpPipes.pipeTap;
                            Main.tile[i, j + 1].frameY = 54;
                            Main.tile[i, j + 1].frameX = 18;
                            Main.tile[i, j + 2].active = true;
                            Main.tile[i, j + 2].type = (byte)WarpPipes.pipeSolid;
                            Main.tile[i, j + 2].frameY = 72;
                            Main.tile[i, j + 2].frameX = 18;
                        }
                        placed = true;
                    }
                    else if (WarpPipes.placepipeH(i, j, true))
                    {
                        placed = true;
                    }
                    else
                    {
                        placed = false;
                    }
                }
                else
                {
                    placed = false;
                }
            }
            catch
            {
                // An exception anywhere in the attempt makes the method report false.
                placed = false;
            }
            return placed;
        }

        /// <summary>
        /// Row counterpart of placepipeH, covering columns x - 1 to x + 2 on row y. Unless forced,
        /// it can shift x to align with a nearby row and tries mergepipeV on the rows above and
        /// below. It then places the row either directly or through a forced call after a
        /// successful merge.
        /// </summary>
        public static bool placepipeV(int x, int y, bool force = false)
        {
            bool isolated = true;
            bool placed;
            try
            {
                if (!force)
                {
                    // Snapping: a pipe cell within two columns and four rows whose frame is the
                    // second cell of a row piece (frameX 108, frameY 0 or 18) moves x to that
                    // column, so the new row lines up with it. The last match in scan order wins.
                    for (int k = -2; k <= 2; k++)
                    {
                        for (int l = -4; l <= 4; l++)
                        {
                            int i = x + k;
                            int j = y + l;
                            if (Main.tile[i, j].active)
                            {
                                if (Main.tile[i, j].type == (byte)WarpPipes.pipeWall || Main.tile[i, j].type == (byte)WarpPipes.pipeSolid || Main.tile[i, j].type == (byte)WarpPipes.pipeTap)
                                {
                                    if (Main.tile[i, j].frameY == 0 || Main.tile[i, j].frameY == 18)
                                    {
                                        if (Main.tile[i, j].frameX == 108)
                                        {
                                            x = i;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The row is connected when row y - 1 or y + 1 has cells x - 1 to x + 2 all active
                // and a pipe tile at column x.
                for (int n = -1; n <= 1; n++)
                {
                    if (n != 0)
                    {
                        int px = x;
                        int py = y + n;
                        if (Main.tile[px, py].active && Main.tile[px - 1, py].active && Main.tile[px + 1, py].active && Main.tile[px + 2, py].active && (Main.tile[px, py].type == (byte)WarpPipes.pipeWall || Main.tile[px, py].type == (byte)WarpPipes.pipeSolid || Main.tile[px, py].type == (byte)WarpPipes.pipeTap))
                        {
                            isolated = false;
                        }
                    }
                }
                // Same gate as placepipeH: four empty cells unless forced, then EmptyTileCheck
                // across the whole row.
                if ((!Main.tile[x, y].active && !Main.tile[x - 1, y].active && !Main.tile[x + 1, y].active && !Main.tile[x + 2, y].active) || force)
                {
                    if (!WorldGen.EmptyTileCheck(x - 1, x + 2, y, y, -1))
                    {
                        return false;
                    }
                    if (force || (!WarpPipes.mergepipeV(x, y, -1, 1, 0) && !force))
                    {
                        // Connected rows use frameY 0 with pipeWall inner cells; isolated rows use
                        // frameY 18 with pipeTap inner cells. frameX steps 90, 108, 126, 144 from
                        // left to right.
                        if (!isolated)
                        {
                            Main.tile[x - 1, y].active = true;
                            Main.tile[x - 1, y].type = (byte)WarpPipes.pipeSolid;
                            Main.tile[x - 1, y].frameY = 0;
                            Main.tile[x - 1, y].frameX = 90;
                            Main.tile[x, y].active = true;
                            Main.tile[x, y].type = (byte)WarpPipes.pipeWall;
                            Main.tile[x, y].frameY = 0;
                            Main.tile[x, y].frameX = 108;
                            Main.tile[x + 1, y].active = true;
                            Main.tile[x + 1, y].type = (byte)WarpPipes.pipeWall;
                            Main.tile[x + 1, y].frameY = 0;
                            Main.tile[x + 1, y].frameX = 126;
                            Main.tile[x + 2, y].active = true;
                            Main.tile[x + 2, y].type = (byte)WarpPipes.pipeSolid;
                            Main.tile[x + 2, y].frameY = 0;
                            Main.tile[x + 2, y].frameX = 144;
                            // Only an unforced, connected placement probes just left of the left
                            // cap and just right of the right cap for a column piece. There
                            // OpenpipeHcheck can join this row's end cap with other row caps
                            // stacked in the same column.
                            if (!force)
                            {
                                WarpPipes.OpenpipeHcheck(x - 2, y, true);
                                WarpPipes.OpenpipeHcheck(x + 3, y, true);
                            }
                        }
                        else
                        {
                            Main.tile[x - 1, y].active = true;
                            Main.tile[x - 1, y].type = (byte)WarpPipes.pipeSolid;
                            Main.tile[x - 1, y].frameY = 18;
                            Main.tile[x - 1, y].frameX = 90;
                            Main.tile[x, y].active = true;
                            Main.tile[x, y].type = (byte)WarpPipes.pipeTap;
                            Main.tile[x, y].frameY = 18;
                            Main.tile[x, y].frameX = 108;
                            Main.tile[x + 1, y].active = true;
                            Main.tile[x + 1, y].type = (byte)WarpPipes.pipeTap;
                            Main.tile[x + 1, y].frameY = 18;
                            Main.tile[x + 1, y].frameX = 126;
                            Main.tile[x + 2, y].active = true;
                            Main.tile[x + 2, y].type = (byte)WarpPipes.pipeSolid;
                            Main.tile[x + 2, y].frameY = 18;
                            Main.tile[x + 2, y].frameX = 144;
                        }
                        placed = true;
                    }
                    else if (WarpPipes.placepipeV(x, y, true))
                    {
                        placed = true;
                    }
                    else
                    {
                        placed = false;
                    }
                }
                else
                {
                    placed = false;
                }
            }
            catch
            {
                placed = false;
            }
            return placed;
        }

        /// <summary>
        /// Returns whether (i, j) lies in a connected column piece: pipeSolid, three pipeWall,
        /// pipeSolid from top to bottom. When merge is true, it also asks mergepipeH to join row
        /// caps stacked in the columns on either side. Isolated columns, whose middles are pipeTap,
        /// are never matched.
        /// </summary>
        public static bool OpenpipeHcheck(int i, int j, bool merge = true)
        {
            bool found = false;
            int width = i;
            int top = j;
            int frameX = Main.tile[width, top].frameX;
            int frameY = Main.tile[width, top].frameY;
            // For a column cell, frameY / 18 gives its row, so top moves up by that many; other
            // frames leave top at j.
            if (frameX == 0 || frameX == 18)
            {
                if (frameY == 0)
                {
                    top = j;
                }
                if (frameY == 18)
                {
                    top = j - 1;
                }
                if (frameY == 36)
                {
                    top = j - 2;
                }
                if (frameY == 54)
                {
                    top = j - 3;
                }
                if (frameY == 72)
                {
                    top = j - 4;
                }
            }
            if (Main.tile[width, top].active && Main.tile[width, top].type == (byte)WarpPipes.pipeSolid && Main.tile[width, top + 1].active && Main.tile[width, top + 1].type == (byte)WarpPipes.pipeWall && Main.tile[width, top + 2].active && Main.tile[width, top + 2].type == (byte)WarpPipes.pipeWall && Main.tile[width, top + 3].active && Main.tile[width, top + 3].type == (byte)WarpPipes.pipeWall && Main.tile[width, top + 4].active && Main.tile[width, top + 4].type == (byte)WarpPipes.pipeSolid)
            {
                if (merge)
                {
                    // mergepipeH is centred on the middle row, top + 2, so it tests rows top to
                    // top + 4 in columns width - 1 and width + 1. Its result is ignored; found
                    // reports only that the column exists.
                    WarpPipes.mergepipeH(width, top + 2, -1, 1, 0);
                }
                found = true;
            }
            return found;
        }

        /// <summary>
        /// Recognises a connected row piece (pipeSolid, pipeWall, pipeWall, pipeSolid) through (i,
        /// j). When merge is set, it calls mergepipeV at the row's second cell, so the rows just
        /// above and below are tested over the same four columns.
        /// </summary>
        public static bool OpenpipeVcheck(int i, int j, bool merge = true)
        {
            bool found = false;
            int width = i;
            int top = j;
            int frameX = Main.tile[width, top].frameX;
            int frameY = Main.tile[width, top].frameY;
            // An unmerged row cell gives its offset as (frameX - 90) / 18. For example, frameX 108
            // at i = 12 gives width = 11.
            if (frameY == 0 || frameY == 18)
            {
                if (frameX == 90)
                {
                    width = i;
                }
                if (frameX == 108)
                {
                    width = i - 1;
                }
                if (frameX == 126)
                {
                    width = i - 2;
                }
                if (frameX == 144)
                {
                    width = i - 3;
                }
            }
            if (Main.tile[width, top].active && Main.tile[width, top].type == (byte)WarpPipes.pipeSolid && Main.tile[width + 1, top].active && Main.tile[width + 1, top].type == (byte)WarpPipes.pipeWall && Main.tile[width + 2, top].active && Main.tile[width + 2, top].type == (byte)WarpPipes.pipeWall && Main.tile[width + 3, top].active && Main.tile[width + 3, top].type == (byte)WarpPipes.pipeSolid)
            {
                if (merge)
                {
                    WarpPipes.mergepipeV(width + 1, top, -1, 1, 0);
                }
                found = true;
            }
            return found;
        }

        /// <summary>
        /// Entry point for placing a pipe. Only type pipeSolid is accepted: style 1 builds a column
        /// piece through placepipeH and style 2 a row piece through placepipeV, each only when its
        /// footprint around (i, j) is empty. Any other type or style returns false without touching
        /// the world.
        /// </summary>
        public static bool PlacePipes(int i, int j, int type, int style, int whoami)
        {
            bool placed = false;
            if (type == WarpPipes.pipeSolid)
            {
                if (style == 1 && !Main.tile[i, j].active && !Main.tile[i, j - 1].active && !Main.tile[i, j - 2].active && !Main.tile[i, j + 1].active && !Main.tile[i, j + 2].active)
                {
                    placed = WarpPipes.placepipeH(i, j, false);
                }
                if (style == 2 && !Main.tile[i, j].active && !Main.tile[i - 1, j].active && !Main.tile[i + 1, j].active && !Main.tile[i + 2, j].active)
                {
                    placed = WarpPipes.placepipeV(i, j, false);
                }
            }
            // The cell at (i, j) is tested as well because placepipeV's snapping can shift the row
            // so that the requested cell falls outside it. In that case the reframe, network
            // message and sound are skipped even though true is returned.
            if (placed && Main.tile[i, j].active)
            {
                WorldGen.SquareTileFrame(i, j, false);
                // Only when Main.netMode is 1 is the placement forwarded through
                // NetMessage.SendData, with the cell, type and style as arguments.
                if (Main.netMode == 1)
                {
                    NetMessage.SendData(17, -1, whoami, "", 1, i, j, type, style);
                }
                // The sound position is the cell's pixel position, tile coordinates times 16.
                Main.PlaySound(0, i * 16, j * 16, 1);
            }
            return placed;
        }
    }
}
