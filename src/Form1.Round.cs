using System;
using System.Collections;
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
			else if (this.gameOver)
			{
				this.gameOverRound();
			}
			else
			{
				this.playRound();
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

		private void gameOverRound()
		{
			this.frameCounter++;

			this.beginFrame();

			// blinks under the score table
			if (this.frameCounter % 50 < 25)
			{
				string message = "Touch Screen to Restart";
				this.gxOff.DrawString(message, this.Font, this.oBrush, 120 - this.gxOff.MeasureString(message, this.Font).Width / 2, 226);
			}

			this.showFrame(0, 0);
		}

		private void playRound()
		{
			this.updateTimers();

			// new bubbles: one on each threshold, and one the round after a move that popped nothing
			this.nextBubbleCounter += this.ticksDiff;
			if (this.nextBubbleCounter > this.nextBubbleThreshold)
			{
				this.nextBubbleCounter = 0;
				if (!this.throwBubble())
				{
					return;
				}
			}
			if (this.needBubbleIfNoScore)
			{
				this.needBubbleIfNoScore = false;
				if (!this.throwBubble())
				{
					return;
				}
			}

			// the moving bubble follows its path, one point a round
			if (this.bubbleInMove)
			{
				if (this.pathList_idx == 0)
				{
					// it leaves its tile
					this.land.grid[this.depart_x, this.depart_y]	= 0;
					this.land.timers[this.depart_x, this.depart_y]	= 0;
					this.updateBG(this.depart_x, this.depart_y);
				}

				if (this.pathList_idx == this.searchPath.pathCoords.Count)
				{
					// after the last point it takes its place
					this.bubbleInMove = false;
					this.land.grid[this.destination_x, this.destination_y]	= this.select_color;
					this.land.timers[this.destination_x, this.destination_y]	= this.select_timer;
					this.updateBG(this.destination_x, this.destination_y);
					this.needBubbleIfNoScore = !this.popBubbles();
				}
				else
				{
					this.pathList_idx++;
				}
			}

			this.labelScore.Text		= this.score.ToString();
			this.labelNextBubble.Text	= ((this.nextBubbleThreshold - this.nextBubbleCounter) / 1000 + 1).ToString() + " s";

			// frame
			this.beginFrame();

			if (this.bubbleInMove)
			{
				Path.Coord c = (Path.Coord)this.searchPath.pathCoords[this.pathList_idx - 1];
				this.drawBubble(this.gxOff, 10 + c.x, 10 + c.y, this.select_color, -1);

				if (this.showPath)
				{
					foreach (Path.Coord p in this.searchPath.pathCoords)
					{
						this.gxOff.DrawRectangle(this.oPen, 10 + p.x + 11, 10 + p.y + 11, 2, 2);
					}
				}
			}
			// the selected bubble blinks in a frame
			else if (this.select_x >= 0 && this.select_y >= 0 && this.land.grid[this.select_x, this.select_y] > 0)
			{
				this.select_effect_frame++;
				if (this.select_effect_frame % 20 < 10)
				{
					this.gxOff.DrawRectangle(this.oPen, 10 + this.select_x * 25, 10 + this.select_y * 25, 24, 24);
				}
			}

			// after a blast the screen shakes for a moment
			int shift_x = 0;
			int shift_y = 0;
			if (this.quake)
			{
				shift_x		= this.r.Next(7) - 3;
				shift_y		= this.r.Next(7) - 3;
				this.quake	= this.r.Next(15) != 0;
			}

			this.showFrame(shift_x, shift_y);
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

		#region Bulles
		/// <summary>
		/// bombs and bonuses count down: a bomb explodes, a bonus becomes a plain bubble
		/// </summary>
		private void updateTimers()
		{
			for (int i = 0; i < this.land.width; i++)
			{
				for (int j = 0; j < this.land.height; j++)
				{
					int bubble = this.land.grid[i, j];

					if (this.isBubbleBomb(bubble) != 0 || this.isBubbleBonus(bubble))
					{
						this.land.timers[i, j] -= this.ticksDiff;

						if (this.land.timers[i, j] > 0)
						{
							// last seconds of a bomb
							if (bubble == BUBBLE_BOMB && this.land.timers[i, j] < 3000)
							{
								this.land.grid[i, j] = BUBBLE_BOMB_STRESSED;
								this.updateBG(i, j);
							}
						}
						else if (this.isBubbleBonus(bubble))
						{
							this.land.grid[i, j]	= this.getBubbleColor(bubble);
							this.land.timers[i, j]	= 0;
							this.updateBG(i, j);
						}
						else
						{
							this.explode(i, j);
						}
					}
				}
			}
		}

		/// <summary>
		/// a bomb empties its tile and the eight around, and the screen shakes
		/// </summary>
		private void explode(int x, int y)
		{
			for (int i = Math.Max(0, x - 1); i <= Math.Min(this.land.width - 1, x + 1); i++)
			{
				for (int j = Math.Max(0, y - 1); j <= Math.Min(this.land.height - 1, y + 1); j++)
				{
					this.land.grid[i, j]	= 0;
					this.land.timers[i, j]	= 0;
					this.updateBG(i, j);
				}
			}

			Path.Coord c;
			c.x = x;
			c.y = y;
			this.sparks(c);
			this.quake = true;
		}

		/// <summary>
		/// counts in okBubbles the bubbles smiling on a tile of their color; a color that has
		/// bubblesNeeded of them pops them all. Returns true if some popped.
		/// </summary>
		private bool popBubbles()
		{
			bool popped = false;

			this.okBubbles = new int[6];
			for (int i = 0; i < this.land.width; i++)
			{
				for (int j = 0; j < this.land.height; j++)
				{
					int color = this.getBubbleColor(this.land.grid[i, j]);
					if (color > 0 && this.land.tiles[i, j] == color - 1)
					{
						this.okBubbles[color]++;
					}
				}
			}

			for (int i = 0; i < this.land.width; i++)
			{
				for (int j = 0; j < this.land.height; j++)
				{
					int bubble	= this.land.grid[i, j];
					int color	= this.getBubbleColor(bubble);
					if (color > 0 && this.land.tiles[i, j] == color - 1 && this.okBubbles[color] >= this.bubblesNeeded)
					{
						this.score += this.getBubbleScore(bubble);
						if (this.isBubbleBonus(bubble))
						{
							this.sprites.Add(new Sprite(10 + i * 25, 10 + j * 25, 0, -1, 25, 25, this.imageList1.Images[IMG_20], ref this.ia[IMG_20], 20));
						}
						else
						{
							this.sprites.Add(new Sprite(10 + i * 25 + 8, 10 + j * 25 + 8, 0, -1, 9, 9, this.imageList2.Images[IMG_1], ref this.ia9x9[IMG_1], 20));
						}

						this.land.grid[i, j]	= 0;
						this.land.timers[i, j]	= 0;
						this.updateBG(i, j);
						popped = true;
					}
				}
			}

			return popped;
		}

		/// <summary>
		/// throws the front bubble of the preview queue on a free tile; when none is free, the
		/// game is over and false is returned
		/// </summary>
		private bool throwBubble()
		{
			int bubble = this.nextNewBubble();

			// the tile the moving bubble heads for is kept from the throw
			if (this.bubbleInMove)
			{
				this.land.grid[this.destination_x, this.destination_y] = -1;
			}
			bool thrown = this.newBubble(this.isBubbleDemon(bubble), this.isBubbleBonus(bubble), this.isBubbleBomb(bubble) != 0, 1);
			if (this.bubbleInMove)
			{
				this.land.grid[this.destination_x, this.destination_y] = 0;
			}

			if (!thrown)
			{
				this.endGame();
				return false;
			}

			this.popBubbles();
			return true;
		}
		#endregion

		#region Fin de partie
		/// <summary>
		/// game over; a score that ranks among the ten best of its level is entered with newHiscoreForm
		/// </summary>
		private void endGame()
		{
			this.modeGameOver();

			ArrayList hiscores = null;
			switch (this.difficultyLevel)
			{
				case 1:
					hiscores = this.hiscores_easy;
					break;
				case 2:
					hiscores = this.hiscores_normal;
					break;
				default:
					hiscores = this.hiscores_hard;
					break;
			}

			// the new score goes before the first lower one
			int place = 0;
			while (place < hiscores.Count && ((Hiscore)hiscores[place]).score >= this.score)
			{
				place++;
			}

			if (place < 10)
			{
				this.latestHiscoreIndex = place;
				this.latestHiscoreLevel = this.difficultyLevel;

				newHiscoreForm form = new newHiscoreForm(this, this.score, place);
				form.ShowDialog();
				form.Dispose();

				// only the ten best stay
				if (hiscores.Count > 10)
				{
					hiscores.RemoveRange(10, hiscores.Count - 10);
				}
				this.paintBackground();
			}
		}
		#endregion
	}
}
