using System;
using System.Drawing;
using System.Windows.Forms;

namespace ColorHuntMag
{
	public partial class Form1
	{
		#region gameRound()
		/// <summary>
		/// one round of the game loop, called by timer1 every 20 ms
		/// </summary>
		private void gameRound()
		{
			// round duration; the first round has no previous one to be measured from
			this.newTicks	= Environment.TickCount;
			this.ticksDiff	= this.oldTicks == 0 ? 0 : this.newTicks - this.oldTicks;
			this.oldTicks	= this.newTicks;

			if (this.showTicks)
			{
				this.labelDebug.Text = this.ticksDiff.ToString() + " ms";
			}

			// the overlay that paintBackground drew stays on screen
			if (this.pause || this.isHiscoreTableActive)
			{
				return;
			}

			if (this.splash)
			{
				this.splashRound();
			}
		}

		private void splashRound()
		{
			// screen 0 while the ticks are below 0, screen 1 from 0 to 3000
			this.splashTicks += this.ticksDiff;
			if (this.splashTicks > 3000)
			{
				this.splashTicks -= 6000;
			}
			if (this.splashScreen != (this.splashTicks < 0 ? 0 : 1))
			{
				this.splashScreen = 1 - this.splashScreen;
				this.paintBackground();
			}

			this.beginFrame();

			// big bubbles bouncing inside the 225x225 splash image
			for (int i = 0; i < this.iSprites; i++)
			{
				this.x[i] += this.dx[i];
				this.y[i] += this.dy[i];
				if (this.x[i] < 0 || this.x[i] > 150)
				{
					this.x[i]	= Math.Max(0, Math.Min(150, this.x[i]));
					this.dx[i]	= -this.dx[i];
				}
				if (this.y[i] < 0 || this.y[i] > 150)
				{
					this.y[i]	= Math.Max(0, Math.Min(150, this.y[i]));
					this.dy[i]	= -this.dy[i];
				}
				this.gxOff.DrawImage(this.imageList75x75.Images[0], new Rectangle(10 + this.x[i], 10 + this.y[i], 75, 75), 0, 0, 75, 75, GraphicsUnit.Pixel, this.ia75x75[0]);
			}

			this.showFrame(0, 0);
		}

		/// <summary>
		/// the backbuffer starts each frame as the background layer, whose pixels outside the
		/// board and splash image are transparent
		/// </summary>
		private void beginFrame()
		{
			this.gxOff = Graphics.FromImage(this.bmpOffscreen);
			this.gxOff.Clear(this.BackColor);
			this.gxOff.DrawImage(this.bmpBackground, 0, 0);
		}

		/// <summary>
		/// sprites go on the backbuffer composed through gxOff, then the backbuffer to the screen
		/// </summary>
		private void showFrame(int shift_x, int shift_y)
		{
			this.sprites.DrawAll(this.gxOff);
			this.gxOff.Dispose();

			this.gxRealScreen = this.CreateGraphics();
			this.gxRealScreen.DrawImage(this.bmpOffscreen, shift_x, shift_y);
			this.gxRealScreen.Dispose();
		}
		#endregion
	}
}
