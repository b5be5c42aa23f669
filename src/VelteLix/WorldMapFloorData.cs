/*
 * Returns floor kinds from a fixed 5 × 5 table that tiles across the world map. createData must
 * run first; otherwise data is null.
 */
using UnityEngine;

namespace VelteLix
{
    public class WorldMapFloorData
	{
        private static int[,] data;
        public static void createData()
        {
            data = new int[,] {   {1,2,3,4,2}, 
                                    {4,2,3,4,1},
                                    {1,2,3,2,1},
                                    {2,2,3,1,4},
                                    {4,2,3,3,2}};
        }
        private static int _width = 5;
        public static int getFloorKind(int x, int y)
        {
            // The coordinates wrap modulo 5, so (7, 11) reads data[2, 1] = 2. A negative
            // coordinate leaves a negative remainder, which is outside the table's bounds.
            x %= _width;
            y %= _width;
            return data[x, y];
        }
		public WorldMapFloorData()
		{
		}
	}
}
