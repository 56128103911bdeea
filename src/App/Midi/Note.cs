using System;

namespace App.Midi
{
	/// <summary>
	/// A spelled note: a letter from A to G and its accidental (sharps above zero, flats below).
	/// Two fragments are equal when letter and accidental agree, so C# and Db differ.
	/// </summary>
	public class Note
	{
		private static readonly int[] LetterOffsets = { 9, 11, 0, 2, 4, 5, 7 };

		private readonly char letter;
		private readonly int accidental;

		internal Note(char letter, int accidental)
		{
			if (letter < 'A' || letter > 'G')
				throw new ArgumentOutOfRangeException("letter");
			this.letter = letter;
			this.accidental = accidental;
		}

		public char Letter
		{
			get { return letter; }
		}

		/// <summary>
		/// Semitones of the natural letter above C.
		/// </summary>
		internal static int OffsetOf(char letter)
		{
			return LetterOffsets[letter - 'A'];
		}

		/// <summary>
		/// Reads a letter and any number of '#' or 'b' signs at position and moves position past
		/// them.
		/// </summary>
		public static Note Parse(string text, ref int position)
		{
			if (text == null)
				throw new ArgumentNullException("text");
			if (position >= text.Length || text[position] < 'A' || text[position] > 'G')
				throw new ArgumentException("A note must start with a letter from A to G.");
			char letter = text[position];
			position++;
			int accidental = 0;
			while (position < text.Length && (text[position] == '#' || text[position] == 'b'))
			{
				accidental += text[position] == '#' ? 1 : -1;
				position++;
			}
			return new Note(letter, accidental);
		}

		/// <summary>
		/// The note in the given octave, counted so that C in octave 4 is note 60.
		/// </summary>
		public Pitch PitchInOctave(int octave)
		{
			return (Pitch) ((octave + 1) * 12 + OffsetOf(letter) + accidental);
		}

		public override string ToString()
		{
			return letter + new string(accidental > 0 ? '#' : 'b', Math.Abs(accidental));
		}

		public override bool Equals(object obj)
		{
			Note other = obj as Note;
			if ((object) other == null)
				return false;
			return letter == other.letter && accidental == other.accidental;
		}

		public override int GetHashCode()
		{
			return letter.GetHashCode() ^ accidental.GetHashCode();
		}

		public static bool operator ==(Note left, Note right)
		{
			if ((object) left == (object) right)
				return true;
			if ((object) left == null)
				return false;
			return left.Equals(right);
		}

		public static bool operator !=(Note left, Note right)
		{
			return !(left == right);
		}
	}
}
