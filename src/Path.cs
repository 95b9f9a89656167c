/*
 * Finds a route between two cells of a Landscape grid with a best-first search and turns it into a
 * list of pixel positions for moving a bubble. Creating a Path makes the root Node at the start
 * cell and expands it at once; resolve then keeps expanding nodes until the end cell is reached or
 * nothing is left to expand, and walks the ancestor chain back to build pathCoords. Each Node adds
 * itself to the shared steps list, ordered by cost plus estimate, and marks its cell in the shared
 * visited array. Only cells whose grid value is 0 can be entered.
 */
using System;
using System.IO;
using System.Collections;

namespace ColorHuntMag
{
	/// <summary>
	/// This class describes a path between two cells. 
	/// It represents the intermediate process needed to guide bubbles to desired locations.
	/// It also describes the way used to go from one point to another in the destination cell.
	/// </summary>
	public class Path : System.IDisposable 
	{
		#region Structure Coord
		public struct Coord
		{
			public int x;
			public int y;
		}
		#endregion

		#region Les attributs privés
		private Coord start;
		private Coord end;
		/// <summary>
		/// Nodes are inserted in order of cost plus estimate; Expand moves a node to the back once
		/// it is treated.
		/// </summary>
		public ArrayList steps;
		public ArrayList pathCoords;
		/// <summary>
		/// Set when a Node is created for a cell, not when it is expanded, so a cell keeps its
		/// first ancestor even if a cheaper one turns up later.
		/// </summary>
		private bool[,] visited;
		private Landscape oLandscape;
		private Node root;
		public Node finalNode;
		public bool resolved;
		#endregion

		#region Le constructeur public
		/// <summary>
		/// Constructeur
		/// </summary>
		/// <param name="sx">Abscisse source</param>
		/// <param name="sy">Ordonnée source</param>
		/// <param name="ex">Abscisse destination</param>
		/// <param name="ey">Ordonnée destination</param>
		/// <param name="ls">Espace de jeu</param>
		public Path(int sx, int sy, int ex, int ey, Landscape ls)
		{
			start.x = sx; start.y = sy;
			end.x = ex; end.y = ey;
			oLandscape = ls;
			steps = new ArrayList(81);
			visited = new bool[ls.width, ls.height];
			for(int i=0; i<ls.width; i++)
			{
				for(int j=0; j<ls.height; j++) {
					visited[i,j]=false;
				}
			}
			resolved = false;
			// If start equals end, the root's constructor already sets resolved, and resolve then
			// yields an empty pathCoords.
			root = new Node(null, start.x, start.y, this);
			root.Expand();
		}
		#endregion

		#region la méthode Resolve et Dispose
		/// <summary>
		/// Expands the first untreated node found in steps, scanning all but the last entry, and
		/// returns true only if a node was expanded and the end has not yet been reached; resolve
		/// loops on it until it returns false.
		/// </summary>
		public bool nextStep() {
			bool next = false;
			for(int i=0; i<steps.Count-1; i++) {
				Node n = (Node)steps[i];
				if (!n.treated) {
					n.Expand();
					next=true;
					break;
				}
			}
			return next && !resolved;
		}

		public void Dispose() {
			if (pathCoords != null)
				pathCoords.Clear();
			steps.Clear();
		}


		/// <summary>
		/// Methode de resolution de chemin
		/// </summary>
		/// <returns> true si chemin trouvé</returns>
		public bool resolve() {

			while (nextStep()); 
			if (resolved) {
				Node n;
				n = finalNode;
				pathCoords = new ArrayList();
				// Each link from a node back to its ancestor adds five pixel positions at 25
				// pixels per cell, inserted at the front so the list runs from start to end. Child
				// at cell (2,0) and ancestor at (1,0): x=50, x2=25, step (25-50)/5=-5, giving
				// 50,45,40,35,30, stored as 30,35,40,45,50. The start cell itself is never added.
				while(n!=root) 
				{
					int x = n.position.x * 25;
					int y = n.position.y * 25;
					n = n.ancestor;
					int x2 = n.position.x * 25;
					int y2 = n.position.y * 25;

					Coord c;
					for(int i=0; i<5; i++) 
					{
						c.x = x + (x2 - x) / 5 * i;
						c.y = y + (y2 - y) / 5 * i;
						pathCoords.Insert(0, c);
					}
				}
			}
			return resolved;
		}
		#endregion

		#region Classe Node
		/// <summary>
		/// Classe Node. 
		/// Représente une position possible à suivre pour la résolution de chemin.
		/// </summary>
		public class Node : System.IDisposable 
		{

			#region Les attributs privés
			
			public Coord position;
			int cost;
			int h;
			public Node ancestor;
			public bool treated;
			Path way;
			#endregion

			#region la méthode Dispose
			/// <summary>
			/// Disposes the whole owning Path, clearing its steps and pathCoords.
			/// </summary>
			public void Dispose() {
				way.Dispose();
			}
			#endregion

			#region Le constructeur public
			/// <summary>
			/// Constructeur de Node
			/// </summary>
			/// <param name="n">Predecesseur du noeud dans chemin</param>
			/// <param name="x">Abscisse du noeud</param>
			/// <param name="y">Ordonnée du noeud</param>
			/// <param name="pth">chemin de résolution</param>
			public Node(Node n, int x, int y, Path pth) 
			{
				treated = false;
				ancestor = n;
				way = pth;
				position.x = x;
				position.y = y;
				if (n!=null) 
				{
					// d is 1 for a straight move and 2 for a diagonal one, so a diagonal step
					// costs 3 and a straight step costs 2.
					int d = Math.Abs(x - n.position.x) + 
						Math.Abs(y - n.position.y);
					if (d==2)
						cost = n.cost + 3;
					else
						cost = n.cost + 2;
				} 
				else
					cost = 0;
				// The estimate is 4 times the Manhattan distance to the end; from (0,0) to an end
				// at (3,2), h is 20.
				h = 4 * (Math.Abs(pth.end.x - x) + Math.Abs(pth.end.y - y));
				bool inserted=false;
				for(int i=0; i<pth.steps.Count; i++) 
				{
					Node w;
					w = (Node)pth.steps[i];
					// The node goes before the first entry whose total is equal or greater, so
					// among equal totals the newest node comes first.
					if (w.cost + w.h >= cost + h) 
					{
						pth.steps.Insert(i, this);
						inserted=true;
						break;
					}
				}
				if (!inserted)
					pth.steps.Add(this);
				pth.visited[x,y] = true;
				// Reaching the end cell stops the search through nextStep and records where
				// resolve starts its walk back.
				if (x == pth.end.x && y == pth.end.y) 
				{
					pth.resolved = true;
					pth.finalNode = this;
				}
			}
			#endregion

			#region La méthode pour développer un noeud
			
			/// <summary>
			/// Methode de résolution de chemin. 
			/// Ajoute les successeurs du noeud.
			/// </summary>
			/// <returns>False si aucun successeur</returns>
			public bool Expand() 
			{
				bool found = false;
				if (position.x > 0
					&& !way.visited[position.x - 1, position.y] 
					&& way.oLandscape.grid[position.x - 1, position.y] == 0) 
				{
					new Node(this, position.x - 1, position.y, way);
					found = true;
				}
				if (position.x < way.oLandscape.width - 1
					&& !way.visited[position.x + 1, position.y] 
					&& way.oLandscape.grid[position.x + 1, position.y] == 0) 
				{
					new Node(this, position.x + 1, position.y, way);
					found = true;
				}
				if (position.y > 0
					&& !way.visited[position.x, position.y - 1] 
					&& way.oLandscape.grid[position.x, position.y - 1] == 0) 
				{
					new Node(this, position.x, position.y - 1, way);
					found = true;
				}
				if (position.y < way.oLandscape.height - 1
					&& !way.visited[position.x, position.y + 1] 
					&& way.oLandscape.grid[position.x, position.y + 1] == 0) 
				{
					new Node(this, position.x, position.y + 1, way);
					found = true;
				}
				// A diagonal move also needs both neighbouring straight cells empty, so a path
				// never cuts the corner of an occupied cell.
				if (position.x > 0 && position.y > 0 &&
					!way.visited[position.x - 1, position.y - 1]
					&& way.oLandscape.grid[position.x - 1, position.y - 1] == 0 
					&& way.oLandscape.grid[position.x - 1, position.y] == 0 
					&& way.oLandscape.grid[position.x, position.y - 1] == 0) 
				{
					new Node(this, position.x - 1, position.y - 1, way);
					found = true;
				}
				if (position.x > 0 && position.y < way.oLandscape.height - 1 
					&& !way.visited[position.x - 1, position.y + 1]
					&& way.oLandscape.grid[position.x - 1, position.y + 1] == 0 
					&& way.oLandscape.grid[position.x - 1, position.y] == 0 
					&& way.oLandscape.grid[position.x, position.y + 1] == 0) 
				{
					new Node(this, position.x - 1, position.y + 1, way);
					found = true;
				}
				if (position.x < way.oLandscape.width - 1 && position.y > 0
					&& !way.visited[position.x + 1, position.y - 1] 
					&& way.oLandscape.grid[position.x + 1, position.y - 1] == 0
					&& way.oLandscape.grid[position.x + 1, position.y] == 0
					&& way.oLandscape.grid[position.x, position.y - 1] == 0) 
				{
					new Node(this, position.x + 1, position.y - 1, way);
					found = true;
				}
				if (position.x < way.oLandscape.width - 1 && position.y < way.oLandscape.height - 1
					&& !way.visited[position.x + 1, position.y + 1]
					&& way.oLandscape.grid[position.x + 1, position.y + 1] == 0 
					&& way.oLandscape.grid[position.x + 1, position.y] == 0 
					&& way.oLandscape.grid[position.x, position.y + 1] == 0) 
				{
					new Node(this, position.x + 1, position.y + 1, way);
					found = true;
				}
				// Once treated, the node is moved to the back of steps, so nextStep, which scans
				// from the front, reaches untreated nodes sooner.
				treated = true;
				if (way.steps.Contains(this))
				{
					way.steps.Remove(this);
					way.steps.Add(this);
				}
				return found;
			}
			#endregion
			
		} 
		#endregion
	}
}
