using System;
using System.Collections.Generic;
namespace App.Midi
{
	public class Chord
	{
		
		public static ChordPattern DefaultLayout;
		
		public static ChordPattern FallbackLayout;
		
		public static ChordPattern WildcardLayout;
		
		public static ChordPattern EmptyLayout;
		
		public static ChordPattern ReferenceLayout;
		
		public static ChordPattern[] Patterns;
		private readonly Note root;
		private readonly ChordPattern pattern;
		private int inversion;
		private readonly bool[] containsPitchClass;
		private readonly Note[] notes;
		
		public Chord(Note root, ChordPattern pattern, int inversion)
		{
			if (pattern == null)
				throw new global::System.ArgumentNullException();
			// The inversion must name one of the pattern's intervals.
			if (inversion < ConstantTable.Get(16560) || inversion >= pattern.Intervals.Length)
				throw new global::System.ArgumentOutOfRangeException(StringTable.Get(89192));
			this.root = root;
			this.pattern = pattern;
			this.inversion = inversion;
			containsPitchClass = new bool[ConstantTable.Get(16564)];
			var spelledNotes = new Note[pattern.Intervals.Length];
			FillNotes(root, pattern, containsPitchClass, spelledNotes);
			notes = new Note[pattern.Intervals.Length];
			Rotate(spelledNotes, notes, inversion);
		}
		
		public Chord(string text)
		{
			if (text == null)
				throw new global::System.ArgumentNullException(StringTable.Get(89239));
			if (text.Length == 0)
				throw new global::System.ArgumentException(StringTable.Get(89266));
			int position = ConstantTable.Get(16568);
			root = Note.Parse(text, ref position);
			pattern = null;
			// Patterns are tried in array order and the first whose symbol matches and ends the
			// text or is followed by the separator wins, so a symbol that is a prefix of another
			// must come after it.
			foreach (ChordPattern layout in Patterns)
				if (position + layout.Symbol.Length <= text.Length
					&& string.Compare(text, position, layout.Symbol, ConstantTable.Get(16576), layout.Symbol.Length) == 0
					&& (position + layout.Symbol.Length == text.Length || text[position + layout.Symbol.Length] == ConstantTable.Get(16580))) {
					position += layout.Symbol.Length;
					pattern = layout;
					break;
				}
			if (pattern == null)
				throw new global::System.ArgumentException(StringTable.Get(89295));
			containsPitchClass = new bool[ConstantTable.Get(16588)];
			var spelledNotes = new Note[pattern.Intervals.Length];
			FillNotes(root, pattern, containsPitchClass, spelledNotes);
			notes = new Note[pattern.Intervals.Length];
			inversion = ConstantTable.Get(16592);
			// Text left after the symbol must start with the separator and hold exactly one bass
			// note; anything after the bass is rejected.
			if (position < text.Length) {
				if (text[position] != ConstantTable.Get(16596))
					throw new global::System.ArgumentException(string.Format(StringTable.Get(89380), (object) text[position]));
				position += ConstantTable.Get(16600);
				Note bass = Note.Parse(text, ref position);
				if (text.Length > position)
					throw new global::System.ArgumentException(string.Format(StringTable.Get(89380), (object) text[position]));
				// The bass after the slash must be one of the chord's own spelled notes; its
				// position there becomes the inversion.
				inversion = global::System.Array.IndexOf(spelledNotes, bass);
				if (inversion == ConstantTable.Get(16604))
					throw new global::System.ArgumentException(StringTable.Get(89451));
			}
			Rotate(spelledNotes, notes, inversion);
		}
		
		public string Text
		{
			get
			{
				// Root position prints only the root and symbol; an inversion also prints the bass
				// note.
				if (inversion == 0)
					return string.Format(StringTable.Get(89095), (object) root, pattern.Symbol);
				return string.Format(StringTable.Get(89108), (object) root, pattern.Symbol, (object) notes[ConstantTable.Get(16404)]);
			}
		}
		
		public Note Root
		{
			get
			{
				return root;
			}
		}
		
		public Note Bass
		{
			get
			{
				return notes[ConstantTable.Get(16408)];
			}
		}
		
		public ChordPattern Pattern
		{
			get
			{
				return pattern;
			}
		}
		
		public int Inversion
		{
			get
			{
				return inversion;
			}
		}
		
		public Note[] Notes
		{
			get
			{
				return notes;
			}
		}
		
		public static global::System.Collections.Generic.List<Chord> FindMatches(global::System.Collections.Generic.List<Pitch> values)
		{
			Pitch[] sorted = values.ToArray();
			global::System.Array.Sort(sorted);
			var offsets = new int[sorted.Length];
			for (int i = ConstantTable.Get(16412); i < sorted.Length; i += ConstantTable.Get(16420))
				offsets[i] = (int) sorted[i] - (int) sorted[ConstantTable.Get(16416)];
			global::System.Collections.Generic.List<Chord> matches = new List<Chord>();
			foreach (ChordPattern layout in Patterns) {
				int[] intervals = layout.Intervals;
				// Only layouts with as many intervals as there are distinct input values can
				// match.
				if (intervals.Length == offsets.Length)
					for (int i = ConstantTable.Get(16428); i < intervals.Length; i += ConstantTable.Get(16476)) {
						var rotated = new int[intervals.Length];
						Rotate(intervals, rotated, i);
						// Rotating an inversion moves the lower intervals past the top;
						// subtracting the constant from the first Length - i slots brings the
						// rotated set back to one register before offsets are compared.
						if (i != 0)
							for (int k = ConstantTable.Get(16432); k < intervals.Length - i; k += ConstantTable.Get(16440))
								rotated[k] -= ConstantTable.Get(16436);
						int[] relative = new int[rotated.Length];
						for (int k = ConstantTable.Get(16444); k < rotated.Length; k += ConstantTable.Get(16452))
							relative[k] = rotated[k] - rotated[ConstantTable.Get(16448)];
						bool matched = ConstantTable.Get(16456) != 0;
						for (int k = ConstantTable.Get(16460); k < relative.Length; k += ConstantTable.Get(16468)) {
							if (relative[k] != offsets[k]) {
								matched = ConstantTable.Get(16464) != 0;
								break;
							}
						}
						if (matched) {
							// With inversion i the bass is the i-th chord note, which after
							// sorting sits i places from the end of the sorted input; with no
							// inversion it is the first sorted value.
							Pitch bass = (i == 0) ? sorted[ConstantTable.Get(16472)] : sorted[sorted.Length - i];
							Note primary = PitchSpelling.NotePreferringSharps(bass);
							matches.Add(new Chord(primary, layout, i));
							// A bass value with two spellings yields two matches, one per
							// spelling; a single spelling is added once.
							if (PitchSpelling.NotePreferringFlats(bass) != primary) {
								Note alternate = PitchSpelling.NotePreferringFlats(bass);
								matches.Add(new Chord(alternate, layout, i));
							}
						}
					}
			}
			return matches;
		}
		
		public bool Contains(Pitch value)
		{
			return containsPitchClass[PitchSpelling.PositionInOctave(value)];
		}

		public override string ToString()
		{
			return Text;
		}
		
		public static bool operator ==(Chord left, Chord right)
		{
			if ((object) left != (object) right)
				return object.Equals(left, right);
			return ConstantTable.Get(16484) != 0;
		}
		
		public static bool operator !=(Chord left, Chord right)
		{
			if ((object) left != (object) right)
				return (object.Equals(left, right) ? 1 : 0) == ConstantTable.Get(16488);
			return ConstantTable.Get(16492) != 0;
		}
		
		public override bool Equals(object obj)
		{
			Chord other = obj as Chord;
			if ((object) other == null)
				return ConstantTable.Get(16496) != 0;
			if (object.ReferenceEquals(this, obj))
				return ConstantTable.Get(16504) != 0;
			// Two matches are equal when root, pattern and inversion agree; the spelled notes
			// are derived from these.
			return root == other.root && pattern == other.pattern
				&& inversion == other.inversion;
		}
		
		public override int GetHashCode()
		{
			return root.GetHashCode()
				+ inversion.GetHashCode()
				+ pattern.GetHashCode();
		}
		
		static void FillNotes(Note root, ChordPattern pattern, bool[] containsPitchClass, Note[] notes)
		{
			// Every pitch-class flag is reset before the chord notes are marked, so the array only
			// reflects this chord.
			Pitch rootPitch = root.PitchInOctave(ConstantTable.Get(16524));
			for (int k = ConstantTable.Get(16508); k < ConstantTable.Get(16520); k += ConstantTable.Get(16516))
				containsPitchClass[k] = ConstantTable.Get(16512) != 0;
			for (int i = ConstantTable.Get(16528); i < pattern.Intervals.Length; i += ConstantTable.Get(16544)) {
				Pitch note = default(Pitch);
				// The sum of the root pitch and interval is cast without overflow checks.
				unchecked {
					note = (Pitch) ((int) rootPitch + pattern.Intervals[i]);
				}
				// Letters are counted from the root's letter and wrapped while past the upper
				// bound, so spelling follows the pattern's letter steps and not the pitch alone.
				char letter = (char) (pattern.LetterOffsets[i] + root.Letter);
				while (letter > ConstantTable.Get(16536))
					unchecked {
						letter -= (char)ConstantTable.Get(16532);
					}
				notes[i] = PitchSpelling.NoteWithLetter(note, letter);
				containsPitchClass[PitchSpelling.PositionInOctave(note)] = ConstantTable.Get(16540) != 0;
			}
		}

		static void Rotate(global::System.Array source, global::System.Array target, int offset)
		{
			// Source and target must have the same length.
			if (source.Length != target.Length)
				throw new ArgumentException(StringTable.Get(89129));
			if (offset == 0) {
				source.CopyTo(target, ConstantTable.Get(16548));
				// A zero offset is a plain copy; otherwise slot i takes source element (offset +
				// i) modulo the length, so offset 1 on [a, b, c] gives [b, c, a].
				return;
			}
			for (int i = ConstantTable.Get(16552); i < source.Length; i += ConstantTable.Get(16556))
				target.SetValue(source.GetValue((offset + i) % source.Length), i);
		}
		
	}
	
}
