/*
 * Checks the state a fresh form starts in, and what passes from one form to the next through the
 * scores.xml file next to the game's assembly.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using ColorHuntMag;
using Xunit;

namespace ColorMag.Tests
{
	public class StartTests
	{
		private static readonly string ScoresFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(Form1).Assembly.Location), "scores.xml");

		[Fact]
		public void StartsOnTheSplashWithEveryImage()
		{
			using (Game game = new Game())
			{
				Assert.True(game.Get<bool>("splash"));
				// These are the expected image counts for each list the form loads.
				Assert.Equal(20, game.Get<ImageList>("imageList1").Images.Count);
				Assert.Equal(9, game.Get<ImageList>("imageList2").Images.Count);
				Assert.Equal(3, game.Get<ImageList>("imageList3").Images.Count);
				Assert.Single(game.Get<ImageList>("imageList75x75").Images);
				Assert.Equal(2, game.Get<ImageList>("splashList").Images.Count);
			}
		}

		[Fact]
		public void SplashScreensTakeTurns()
		{
			using (Game game = new Game())
			{
				// splashScreen is 1 while the splash counter lies in 0..3000 and 0 while it is
				// negative; after 3500 ms the counter is expected to be in that span.
				game.Round(3500);
				Assert.Equal(1, game.Get<int>("splashScreen"));
				// 3000 ms more pushes the counter past 3000, and the 6000 wrap takes it below 0.
				game.Round(3000);
				Assert.Equal(0, game.Get<int>("splashScreen"));
			}
		}

		[Fact]
		public void ScoresSavedAtQuitAreReadAtTheNextStart()
		{
			// With no file, the tables start from their defaults.
			File.Delete(ScoresFile);
			using (Game game = new Game())
			{
				// Disposing the Game closes the form, which is expected to write the tables out
				// for the next Game to read.
				game.Get<ArrayList>("hiscores_hard")[0] = new Hiscore("ROUND", 999);
			}

			using (Game game = new Game())
			{
				Hiscore first = (Hiscore)game.Get<ArrayList>("hiscores_hard")[0];
				Assert.Equal("ROUND", first.name);
				Assert.Equal(999, first.score);
				// The tables left untouched keep their ten default entries.
				Assert.Equal(10, game.Get<ArrayList>("hiscores_easy").Count);
			}
		}
	}
}
