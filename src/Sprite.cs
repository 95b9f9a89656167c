/*
 * Holds one moving image on screen: move shifts it by dx and dy each frame and counts down its
 * lifetime, and display draws it at its current position, blinking once the lifetime drops below
 * blinkingAt.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace ColorHuntMag
{
	/// <summary>
	/// Contain all of the information needed for one animation (actually, an image)
	/// </summary>
	public class Sprite : System.IDisposable 
	{
		public int x;
		public int y;
		public int dx;
		public int dy;
		public int width;
		public int height;
		public int lifetime;
		public int blinkingAt;
		public Image image;
		public ImageAttributes ia;
        
		public bool isActive;
        
		public Sprite(int pos_x, int pos_y, int dir_x, int dir_y, int w, int h, 
			Image img, ref ImageAttributes img_ia, int life) 
		{
			x = pos_x;
			y = pos_y;
			dx = dir_x;
			dy = dir_y;
			width = w;
			height = h;
			image = img;
			ia = img_ia;
			lifetime = life;
			isActive = true;
		}

		public Sprite(int pos_x, int pos_y, int dir_x, int dir_y, int w, int h, 
			Image img, ref ImageAttributes img_ia, int life, int blinking_at) 
		{
			x = pos_x;
			y = pos_y;
			dx = dir_x;
			dy = dir_y;
			width = w;
			height = h;
			image = img;
			ia = img_ia;
			lifetime = life;
			blinkingAt = blinking_at;
			isActive = true;
		}

		/// <summary>
		/// When lifetime goes below 0 it is set back to 0 and the sprite turns inactive; with life
		/// 3 it moves four times before that happens.
		/// </summary>
		public void move() 
		{
			x += dx;
			y += dy;
			lifetime--;
			if (lifetime < 0) 
			{
				lifetime = 0;
				isActive = false;
			}
		}
        
		public void display(Graphics gr) 
		{
			// dessin sur surface en double-buffering	
			if (lifetime >= blinkingAt || lifetime % 2 == 0) 
			{
				Rectangle a = new Rectangle(x, y, width, height);
				gr.DrawImage(image, a, 0, 0, width, height, GraphicsUnit.Pixel, ia);
			}
		}

		/// <summary>
		/// Disposes the Image that was passed to the constructor.
		/// </summary>
		public void Dispose() 
		{
			image.Dispose();
		}
	}
}
