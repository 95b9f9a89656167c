using System;

namespace ColorHuntMag
{
	/// <summary>
	/// The playing field: bubble colors, timers and background tiles for each cell
	/// </summary>
	public class Landscape
	{
		public int[,] grid;
		public int[,] timers;
		public int[,] tiles;
		public int width;
		public int height;

		public Landscape(int w, int h, int bubblesAtStart)
		{
			width = w;
			height = h;
			grid = new int[width, height];
			tiles = new int[width, height];
			timers = new int[width, height];
			Random rnd = new Random();
			for(int k=0; k<bubblesAtStart; k++)
			{
				// The same cell can be drawn twice, so fewer bubbles may appear; colors run 1 to
				// 5, leaving 0 for an empty cell.
				grid[rnd.Next(width), rnd.Next(height)] = rnd.Next(5) + 1;
			}
			for(int i=0; i<width; i++)
			{
				for(int j=0; j<height; j++)
				{
					tiles[i,j] = rnd.Next(5);
					timers[i,j] = 0;
				}
			}
		}
	}
}
