namespace App.Midi
{
	/// <summary>
	/// A chord layout for Chord: its symbol, the semitone intervals of its notes above the
	/// root, and how many letters each note lies above the root's letter.
	/// </summary>
	public class ChordPattern
	{
		public ChordPattern(string symbol, int[] intervals, int[] letterOffsets)
		{
			Symbol = symbol;
			Intervals = intervals;
			LetterOffsets = letterOffsets;
		}

		public string Symbol { get; private set; }

		public int[] Intervals { get; private set; }

		public int[] LetterOffsets { get; private set; }
	}
}
