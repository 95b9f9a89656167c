using System;
using System.Windows.Forms;
using System.Collections;

namespace ColorHuntMag
{
	/// <summary>
	/// This class represents a hi-score entry
	/// Includes the name and score value
	/// </summary>
	public class Hiscore : IComparer
	{
		public String name;
		public int score;
        
		public Hiscore(String who, int sc)
		{
			name = who;
			score = sc;
		}

		public int Compare(object x, object y)
		{
			// Orders by score ascending: the result is negative when x scored lower than y.
			return ((Hiscore)x).score - ((Hiscore)y).score;
		}
	}
}
