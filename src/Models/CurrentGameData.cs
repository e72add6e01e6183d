/*
 * Tracks play statistics for the level in progress, plus two string-keyed counters.
 */
using System.Collections.Generic;

namespace Models
{
	public class CurrentGameData
	{
		public Dictionary<string,int> TimesStarted = new Dictionary<string, int>();
		public Dictionary<string,int> HintsPurchased = new Dictionary<string, int>();

		public CurrentGameData ()
		{
		}

		public Level CurrentLevel { get; set; }
		public int SolutionTime { get; set;}
		public int HintsUsed { get; set; }
		public int ResetsUsed { get; set; }
		public int IncorrectTries { get; set; }
		public int HintBankShown { get; set; }
		public int PointsBeforeAward { get; set; }
		public bool PurchaseMadeDuringLevel { get; set; }

		/// <summary>
		/// Clears the level and its counters but leaves PointsBeforeAward, TimesStarted and
		/// HintsPurchased untouched, so those persist across resets.
		/// </summary>
		public void ResetGameStats() {
			CurrentLevel = null;
			SolutionTime = 0;
			HintsUsed = 0;
			ResetsUsed = 0;
			IncorrectTries = 0;
			HintBankShown = 0;
			PurchaseMadeDuringLevel = false;
		}
	}
}
