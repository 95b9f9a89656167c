/*
 * Drives a Normal game to its end by filling the board and letting one timed throw find no free
 * tile, then checks what endGame leaves in the Normal hiscore table. FillBoard prepares the board
 * and score, Table turns a hiscore list into "name score" strings, and each test runs one
 * Round(20).
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ColorHuntMag;
using Xunit;

namespace ColorMag.Tests
{
	public class GameOverTests
	{
		/// <summary>
		/// A Normal game whose board is full of bubbles that don't smile, one round before the next throw.
		/// </summary>
		private static void FillBoard(Game game, int score)
		{
			// Every tile has colour 1, so the colour-1 bubbles below would need tile 0 to smile
			// and none can pop.
			Landscape land = game.Start(2, 1);
			for (int i = 0; i < 9; i++)
			{
				for (int j = 0; j < 9; j++)
				{
					land.grid[i, j] = 1;
				}
			}
			game.Set("score", score);
			// Round(20) lifts the counter to about 3010, past the threshold, so the throw finds no
			// free tile.
			game.Set("nextBubbleCounter", 2990);
		}

		private static string[] Table(ArrayList hiscores)
		{
			return hiscores.Cast<Hiscore>().Select(h => h.name + " " + h.score).ToArray();
		}

		[Fact]
		public void AFullBoardEndsTheGameAndALowScoreLeavesTheTable()
		{
			using (Game game = new Game())
			{
				// A score of 5 is expected to rank below all ten stored Normal scores, so place
				// reaches 10, no dialog opens and nothing is trimmed.
				FillBoard(game, 5);
				string[] before = Table(game.Get<ArrayList>("hiscores_normal"));

				game.Round(20);

				Assert.True(game.Get<bool>("gameOver"));
				Assert.Equal(before, Table(game.Get<ArrayList>("hiscores_normal")));
			}
		}

		[Fact]
		public void ARankingScoreIsEnteredAtItsPlace()
		{
			using (Game game = new Game())
			{
				FillBoard(game, 125);
				ArrayList hiscores = game.Get<ArrayList>("hiscores_normal");
				hiscores.Clear();
				for (int i = 0; i < 10; i++)
				{
					// Scores run from 150 down to 60: for 125 the while loop in endGame passes
					// 150, 140 and 130 and stops at 120, so place is 3.
					hiscores.Add(new Hiscore("ACE", 150 - i * 10));
				}

				// the name is typed into the dialog, then Ok
				Timer typist = new Timer();
				typist.Interval = 100;
				// ShowDialog blocks inside Round, but its modal loop still runs this timer's
				// ticks; Stop comes first so the dialog is filled only once.
				typist.Tick += delegate
				{
					foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f is newHiscoreForm).ToArray())
					{
						typist.Stop();
						form.Controls.OfType<TextBox>().Single().Text = "NEW";
						form.Controls.OfType<Button>().Single().PerformClick();
					}
				};
				typist.Start();
				game.Round(20);
				typist.Dispose();

				// The insert makes eleven entries, and endGame trims them back to ten.
				Assert.Equal(10, hiscores.Count);
				Assert.Equal("NEW 125", Table(hiscores)[3]);
				Assert.Equal("ACE 120", Table(hiscores)[4]);
				Assert.Equal(3, game.Get<int>("latestHiscoreIndex"));
			}
		}
	}
}
