/*
 * Checks Path.resolve on a Landscape: resolved tells whether a route exists, and pathCoords holds
 * its pixel points, five for each 25-pixel cell, without the start cell.
 */
using ColorHuntMag;
using Xunit;

namespace ColorMag.Tests
{
	public class PathTests
	{
		private static Path Resolve(Landscape land, int sx, int sy, int ex, int ey)
		{
			Path path = new Path(sx, sy, ex, ey, land);
			path.resolve();
			return path;
		}

		[Fact]
		public void FindsAPathAroundBubbles()
		{
			Landscape land = new Landscape(9, 9, 0);
			for (int j = 0; j < 8; j++)
			{
				// Column 4 is filled except row 8, so the route from (0,0) to (8,0) has to go down
				// and round it.
				land.grid[4, j] = 1;
			}

			Path path = Resolve(land, 0, 0, 8, 0);

			Assert.True(path.resolved);
			// Points 4, 9, 14 and so on each end a cell step, so dividing by 25 gives the cell
			// reached.
			for (int k = 4; k < path.pathCoords.Count; k += 5)
			{
				Path.Coord c = (Path.Coord)path.pathCoords[k];
				Assert.Equal(0, land.grid[c.x / 25, c.y / 25]);
			}
		}

		[Fact]
		public void FindsNoPathToAWalledInCell()
		{
			Landscape land = new Landscape(9, 9, 0);
			land.grid[7, 7] = 1;
			land.grid[7, 8] = 2;
			// All three neighbours of the corner cell (8,8) hold bubbles.
			land.grid[8, 7] = 3;

			Assert.False(Resolve(land, 0, 0, 8, 8).resolved);
		}

		[Fact]
		public void TakesNoDiagonalPastABubblesCorner()
		{
			Landscape land = new Landscape(9, 9, 0);
			land.grid[1, 0] = 1;

			Path path = Resolve(land, 0, 0, 1, 1);

			// two straight steps through (0,1), not one diagonal
			Assert.Equal(10, path.pathCoords.Count);
			// Point 4 ends the first step at pixel (0,25), which is cell (0,1).
			Path.Coord c = (Path.Coord)path.pathCoords[4];
			Assert.Equal(0, c.x);
			Assert.Equal(25, c.y);
		}

		[Fact]
		public void PathCoordsRunFromStartToEndWithFivePointsACell()
		{
			Path path = Resolve(new Landscape(9, 9, 0), 0, 0, 3, 0);

			Assert.Equal(15, path.pathCoords.Count);
			for (int k = 0; k < 15; k++)
			{
				Path.Coord c = (Path.Coord)path.pathCoords[k];
				// With k at 0 the first point is at x 5; k at 14 gives 75, which is cell 3.
				Assert.Equal(5 * (k + 1), c.x);
				Assert.Equal(0, c.y);
			}
		}
	}
}
