using System.Drawing;

namespace ColorHuntMag
{
	/// <summary>
	/// Collection of sprite objects
	/// </summary>
	public class SpriteCollection 
	{
		// tableau de sprites
		private Sprite[] list;
		
		// nb d'éléments dans ce tableau de sprites
		private int size;
		
		// index du prochain sprite à modifier
		private int currentSpriteIndex;
     
		// constructeur
		public SpriteCollection() 
		{
			currentSpriteIndex = 0;
			size = 20;
			list = new Sprite[size];
		}
        
		public SpriteCollection(int size) 
		{
			currentSpriteIndex = 0;
			this.size = size;
			list = new Sprite[size];
		}

		/// <summary>
		/// Ring buffer: once full, each new sprite replaces the oldest one and disposes it.
		/// </summary>
		public void Add(Sprite newSprite) 
		{
			if (list[currentSpriteIndex] != null) 
			{
				list[currentSpriteIndex].Dispose();
			}
			list[currentSpriteIndex] = newSprite;
			currentSpriteIndex++;
			currentSpriteIndex %= size;
		}

		public void DrawAll(Graphics gxOff) 
		{
			for (int i = 0; i < size; i++) 
			{
				if (list[i] != null && list[i].isActive) 
				{
					// Moving happens before drawing, so a sprite created with lifetime 1 is never
					// shown.
					list[i].move();
					if (list[i].lifetime > 0) 
					{
						list[i].display(gxOff);
					}
				}
			}
		}

		public void Clear() 
		{
			for(int i=0; i<size; i++) 
			{
				// Active sprites are disposed and their slots emptied, so DrawAll draws none of
				// them; inactive ones are disposed when Add replaces them.
				if (list[i]!=null && list[i].isActive) 
				{
					list[i].Dispose();
					list[i] = null;
				}
			}
		}
	}
}
