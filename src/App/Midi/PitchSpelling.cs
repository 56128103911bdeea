namespace App.Midi
{
	/// <summary>
	/// Spells note values as fragments for Chord.
	/// </summary>
	internal static class PitchSpelling
	{
		private static readonly char[] SharpLetters = { 'C', 'C', 'D', 'D', 'E', 'F', 'F', 'G', 'G', 'A', 'A', 'B' };
		private static readonly char[] FlatLetters = { 'C', 'D', 'D', 'E', 'E', 'F', 'G', 'G', 'A', 'A', 'B', 'B' };

		/// <summary>
		/// Position of the value within its octave, 0 for C up to 11 for B.
		/// </summary>
		internal static int PositionInOctave(Pitch value)
		{
			return ((int) value % 12 + 12) % 12;
		}

		/// <summary>
		/// Spelling with a natural or a sharp.
		/// </summary>
		internal static Note NotePreferringSharps(Pitch value)
		{
			return NoteWithLetter(value, SharpLetters[PositionInOctave(value)]);
		}

		/// <summary>
		/// Spelling with a natural or a flat; the same as NotePreferringSharps for a natural.
		/// </summary>
		internal static Note NotePreferringFlats(Pitch value)
		{
			return NoteWithLetter(value, FlatLetters[PositionInOctave(value)]);
		}

		/// <summary>
		/// Spells the value with the given letter, with as few signs as fit it (from six flats to
		/// five sharps).
		/// </summary>
		internal static Note NoteWithLetter(Pitch value, char letter)
		{
			int accidental = ((PositionInOctave(value) - Note.OffsetOf(letter)) % 12 + 18) % 12 - 6;
			return new Note(letter, accidental);
		}
	}
}
