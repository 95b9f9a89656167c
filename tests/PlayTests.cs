/*
 * Plays short games through the form's own input and timer paths. Each test starts a game, writes
 * bubble codes straight into the board, then taps cells and runs rounds and checks the grid,
 * timers, score and flags. Rounds called without a duration pass about 0 ms, so timers and the
 * throw counter barely move while a bubble travels.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ColorHuntMag;
using Xunit;

namespace ColorMag.Tests
{
	public class PlayTests
	{
		/// <summary>
		/// A bonus is BONUS plus its colour, and it turns back into that colour when its timer runs
		/// out.
		/// </summary>
		private const int BOMB = 16, BOMB_STRESSED = 17, DEMON = 18, BONUS = 100;

		/// <summary>
		/// A tap on the bubble, a tap on the free cell, then rounds until it arrives.
		/// </summary>
		private static void Move(Game game, int fromX, int fromY, int toX, int toY)
		{
			// The board starts at pixel 10 with 25-pixel cells, so 22 + 25 × cell taps near the
			// centre of a cell.
			game.Call("tap", 22 + fromX * 25, 22 + fromY * 25);
			game.Call("tap", 22 + toX * 25, 22 + toY * 25);
			Assert.True(game.Get<bool>("bubbleInMove"));
			// The cap of 100 rounds ends the loop even if the bubble never arrives.
			for (int k = 0; k < 100 && game.Get<bool>("bubbleInMove"); k++)
			{
				game.Round();
			}
		}

		private static int Bubbles(Landscape land)
		{
			int count = 0;
			foreach (int bubble in land.grid)
			{
				// Only positive codes count as bubbles: 0 is empty and -1 is the tile kept for a
				// moving bubble.
				count += bubble > 0 ? 1 : 0;
			}
			return count;
		}

		[Fact]
		public void AMovedBubbleArrivesWithItsColourAndTimer()
		{
			using (Game game = new Game())
			{
				Landscape land = game.Start(1, 0);
				land.grid[0, 0] = BOMB;
				land.timers[0, 0] = 7000;

				Move(game, 0, 0, 8, 8);

				Assert.Equal(0, land.grid[0, 0]);
				Assert.Equal(BOMB, land.grid[8, 8]);
				// The 0-ms rounds left the bomb's timer unchanged on the way, and arrival copies
				// it to the new tile.
				Assert.Equal(7000, land.timers[8, 8]);
			}
		}

		[Fact]
		public void AMoveThatPopsNothingThrowsABubbleTheNextRound()
		{
			using (Game game = new Game())
			{
				Landscape land = game.Start(1, 0);
				// Colour 2 smiles only on tile 1, and these tiles are 0, so the move pops nothing.
				land.grid[0, 0] = 2;

				Move(game, 0, 0, 5, 5);
				Assert.Equal(1, Bubbles(land));
				// The round after arrival sees needBubbleIfNoScore and throws one bubble.
				game.Round();

				Assert.Equal(2, Bubbles(land));
			}
		}

		[Fact]
		public void FiveSmilingBubblesOfOneColourPopAndScore()
		{
			using (Game game = new Game())
			{
				Landscape land = game.Start(1, 0);
				land.grid[0, 0] = 1;
				land.grid[1, 0] = 1;
				land.grid[2, 0] = 1;
				// Row 0 holds four colour-1 bubbles, the fourth a bonus with time left; (8,8) sits
				// on tile 1, so it does not smile until it is moved onto (4,0) as the fifth.
				land.grid[3, 0] = BONUS + 1;
				land.timers[3, 0] = 10000;
				land.grid[8, 8] = 1;
				land.tiles[8, 8] = 1;
				land.grid[5, 5] = 2;

				Move(game, 8, 8, 4, 0);

				// 24 is what getBubbleScore adds for four plain bubbles and one bonus. The label
				// shows it in the arrival round because playRound writes it after the move step.
				Assert.Equal(24, game.Get<int>("score"));
				Assert.Equal(1, Bubbles(land));
				Assert.Equal("24", game.Get<Label>("labelScore").Text);
			}
		}

		[Fact]
		public void ATimedThrowTakesThePreviewsFrontKind()
		{
			using (Game game = new Game())
			{
				Landscape land = game.Start(2, 0);
				game.Set("nextBubbles", new int[] { BOMB, 1, 2, 3, 4 });
				game.Set("nextBubbleCounter", 2990);

				game.Round(20);

				Assert.Equal(1, Bubbles(land));
				Assert.Contains(BOMB, land.grid.Cast<int>());
				// The throw takes the front of nextBubbles and shifts the queue, so 1 is now at
				// its front.
				Assert.Equal(1, game.Get<int[]>("nextBubbles")[0]);
			}
		}

		[Fact]
		public void ABombAtZeroClearsItsThreeByThree()
		{
			using (Game game = new Game())
			{
				Landscape land = game.Start(1, 1);
				land.grid[4, 4] = BOMB;
				// Round(20) takes the timer from 10 to below zero, so explode clears (3,3) to
				// (5,5), the demon included; (6,6) lies outside.
				land.timers[4, 4] = 10;
				land.grid[3, 3] = 1;
				land.grid[5, 5] = DEMON;
				land.grid[6, 6] = 2;

				game.Round(20);

				Assert.Equal(new int[] { 0, 0, 0 }, new int[] { land.grid[4, 4], land.grid[3, 3], land.grid[5, 5] });
				Assert.Equal(2, land.grid[6, 6]);
			}
		}

		[Fact]
		public void ABombTurnsStressedInItsLastSecondsAndABonusAtZeroTurnsPlain()
		{
			using (Game game = new Game())
			{
				Landscape land = game.Start(1, 1);
				land.grid[0, 0] = BOMB;
				// 3010 - 20 = 2990 is above zero and under 3000, so the bomb turns stressed; the
				// bonus at 10 - 20 reaches zero or below and becomes plain colour 3.
				land.timers[0, 0] = 3010;
				land.grid[2, 2] = BONUS + 3;
				land.timers[2, 2] = 10;

				game.Round(20);

				Assert.Equal(BOMB_STRESSED, land.grid[0, 0]);
				Assert.Equal(3, land.grid[2, 2]);
			}
		}

		[Fact]
		public void ANewGameStartedWhileSpritesLiveDrawsItsNextRound()
		{
			using (Game game = new Game())
			{
				// The pointer moves over the splash, which is expected to leave sprites alive when
				// the game starts.
				game.Call("Form1_MouseMove", null, new MouseEventArgs(MouseButtons.None, 0, 100, 100, 0));

				game.Call("newGameItem_Click", null, EventArgs.Empty);
				game.Round();

				Assert.False(game.Get<bool>("splash"));
			}
		}

		[Fact]
		public void ANewGameKeepsNeitherTheSelectionNorTheThrowsOfTheFormerOne()
		{
			using (Game game = new Game())
			{
				Landscape land = game.Start(1, 0);
				land.grid[0, 0] = 2;
				land.grid[1, 1] = 3;
				game.Round(9000);
				// Colour 3 on tile 0 pops nothing, which leaves a throw pending; the tap after the
				// move selects (0,0).
				Move(game, 1, 1, 5, 5);
				game.Call("tap", 22, 22);

				land = game.Start(3, 0);
				land.grid[0, 0] = 2;
				// Had the old selection survived, this tap would move the new (0,0) bubble, and a
				// pending throw from the old game would add a bubble in the next round.
				game.Call("tap", 22 + 5 * 25, 22 + 5 * 25);
				game.Round();

				Assert.False(game.Get<bool>("bubbleInMove"));
				Assert.Equal(1, Bubbles(land));
			}
		}
	}
}
