namespace App.Midi
{
	/// <summary>
	/// Spells note values as fragments for PatternMatch.
	/// </summary>
	internal static class RankHelper
	{
		private static readonly char[] SharpLetters = { 'C', 'C', 'D', 'D', 'E', 'F', 'F', 'G', 'G', 'A', 'A', 'B' };
		private static readonly char[] FlatLetters = { 'C', 'D', 'D', 'E', 'E', 'F', 'G', 'G', 'A', 'A', 'B', 'B' };

		/// <summary>
		/// Position of the value within its octave, 0 for C up to 11 for B.
		/// </summary>
		internal static int ToIndex(Pitch value)
		{
			return ((int) value % 12 + 12) % 12;
		}

		/// <summary>
		/// Spelling with a natural or a sharp.
		/// </summary>
		internal static Fragment GetPrimary(Pitch value)
		{
			return Create(value, SharpLetters[ToIndex(value)]);
		}

		/// <summary>
		/// Spelling with a natural or a flat; the same as GetPrimary for a natural.
		/// </summary>
		internal static Fragment GetAlternate(Pitch value)
		{
			return Create(value, FlatLetters[ToIndex(value)]);
		}

		/// <summary>
		/// Spells the value with the given letter, with as few signs as fit it (from six flats to
		/// five sharps).
		/// </summary>
		internal static Fragment Create(Pitch value, char letter)
		{
			int accidental = ((ToIndex(value) - Fragment.OffsetOf(letter)) % 12 + 18) % 12 - 6;
			return new Fragment(letter, accidental);
		}
	}
}
