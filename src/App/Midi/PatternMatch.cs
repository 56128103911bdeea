using System;
using System.Collections.Generic;
namespace App.Midi
{
	public class PatternMatch
	{
		
		public static ChordPattern DefaultLayout;
		
		public static ChordPattern FallbackLayout;
		
		public static ChordPattern WildcardLayout;
		
		public static ChordPattern EmptyLayout;
		
		public static ChordPattern ReferenceLayout;
		
		public static ChordPattern[] Layouts;
		private readonly Fragment head;
		private readonly ChordPattern baseLayout;
		private int index;
		private readonly bool[] used;
		private readonly Fragment[] fragments;
		
		public PatternMatch(Fragment head, ChordPattern baseLayout, int index)
		{
			if (baseLayout == null)
				throw new global::System.ArgumentNullException();
			// The inversion index must name one of the layout's intervals.
			if (index < ConstantTable.Get(16560) || index >= baseLayout.Intervals.Length)
				throw new global::System.ArgumentOutOfRangeException(StringTable.Get(89192));
			this.head = head;
			this.baseLayout = baseLayout;
			this.index = index;
			used = new bool[ConstantTable.Get(16564)];
			var notes = new Fragment[baseLayout.Intervals.Length];
			FillFragments(head, baseLayout, used, notes);
			fragments = new Fragment[baseLayout.Intervals.Length];
			Rotate(notes, fragments, index);
		}
		
		public PatternMatch(string text)
		{
			if (text == null)
				throw new global::System.ArgumentNullException(StringTable.Get(89239));
			if (text.Length == 0)
				throw new global::System.ArgumentException(StringTable.Get(89266));
			int position = ConstantTable.Get(16568);
			head = Fragment.Parse(text, ref position);
			baseLayout = null;
			// Layouts are tried in array order and the first whose symbol matches and ends the
			// text or is followed by the separator wins, so a symbol that is a prefix of another
			// must come after it.
			foreach (ChordPattern layout in Layouts)
				if (position + layout.Symbol.Length <= text.Length
					&& string.Compare(text, position, layout.Symbol, ConstantTable.Get(16576), layout.Symbol.Length) == 0
					&& (position + layout.Symbol.Length == text.Length || text[position + layout.Symbol.Length] == ConstantTable.Get(16580))) {
					position += layout.Symbol.Length;
					baseLayout = layout;
					break;
				}
			if (baseLayout == null)
				throw new global::System.ArgumentException(StringTable.Get(89295));
			used = new bool[ConstantTable.Get(16588)];
			var notes = new Fragment[baseLayout.Intervals.Length];
			FillFragments(head, baseLayout, used, notes);
			fragments = new Fragment[baseLayout.Intervals.Length];
			index = ConstantTable.Get(16592);
			// Text left after the symbol must start with the separator and hold exactly one bass
			// fragment; anything after the bass is rejected.
			if (position < text.Length) {
				if (text[position] != ConstantTable.Get(16596))
					throw new global::System.ArgumentException(string.Format(StringTable.Get(89380), (object) text[position]));
				position += ConstantTable.Get(16600);
				Fragment bass = Fragment.Parse(text, ref position);
				if (text.Length > position)
					throw new global::System.ArgumentException(string.Format(StringTable.Get(89380), (object) text[position]));
				// The bass after the slash must be one of the chord's own spelled notes; its
				// position there becomes the inversion index.
				index = global::System.Array.IndexOf(notes, bass);
				if (index == ConstantTable.Get(16604))
					throw new global::System.ArgumentException(StringTable.Get(89451));
			}
			Rotate(notes, fragments, index);
		}
		
		public string Text
		{
			get
			{
				// Root position prints only root and symbol; an inversion also prints the bass
				// note.
				if (index == 0)
					return string.Format(StringTable.Get(89095), (object) head, baseLayout.Symbol);
				return string.Format(StringTable.Get(89108), (object) head, baseLayout.Symbol, (object) fragments[ConstantTable.Get(16404)]);
			}
		}
		
		public Fragment HeadFragment
		{
			get
			{
				return head;
			}
		}
		
		public Fragment SecondFragment
		{
			get
			{
				return fragments[ConstantTable.Get(16408)];
			}
		}
		
		public ChordPattern BaseLayout
		{
			get
			{
				return baseLayout;
			}
		}
		
		public int Index
		{
			get
			{
				return index;
			}
		}
		
		public Fragment[] Fragments
		{
			get
			{
				return fragments;
			}
		}
		
		public static global::System.Collections.Generic.List<PatternMatch> FindMatches(global::System.Collections.Generic.List<Pitch> values)
		{
			Pitch[] sorted = values.ToArray();
			global::System.Array.Sort(sorted);
			var offsets = new int[sorted.Length];
			for (int i = ConstantTable.Get(16412); i < sorted.Length; i += ConstantTable.Get(16420))
				offsets[i] = (int) sorted[i] - (int) sorted[ConstantTable.Get(16416)];
			global::System.Collections.Generic.List<PatternMatch> matches = new List<PatternMatch>();
			foreach (ChordPattern layout in Layouts) {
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
							Fragment primary = RankHelper.GetPrimary(bass);
							matches.Add(new PatternMatch(primary, layout, i));
							// A bass value with two spellings yields two matches, one per
							// spelling; a single spelling is added once.
							if (RankHelper.GetAlternate(bass) != primary) {
								Fragment alternate = RankHelper.GetAlternate(bass);
								matches.Add(new PatternMatch(alternate, layout, i));
							}
						}
					}
			}
			return matches;
		}
		
		public bool IsUsed(Pitch value)
		{
			return used[RankHelper.ToIndex(value)];
		}

		public override string ToString()
		{
			return Text;
		}
		
		public static bool operator ==(PatternMatch left, PatternMatch right)
		{
			if ((object) left != (object) right)
				return object.Equals(left, right);
			return ConstantTable.Get(16484) != 0;
		}
		
		public static bool operator !=(PatternMatch left, PatternMatch right)
		{
			if ((object) left != (object) right)
				return (object.Equals(left, right) ? 1 : 0) == ConstantTable.Get(16488);
			return ConstantTable.Get(16492) != 0;
		}
		
		public override bool Equals(object obj)
		{
			PatternMatch other = obj as PatternMatch;
			if ((object) other == null)
				return ConstantTable.Get(16496) != 0;
			if (object.ReferenceEquals(this, obj))
				return ConstantTable.Get(16504) != 0;
			// Two matches are equal when root, layout and inversion agree; the spelled fragments
			// are derived from these.
			return head == other.head && baseLayout == other.baseLayout
				&& index == other.index;
		}
		
		public override int GetHashCode()
		{
			return head.GetHashCode()
				+ index.GetHashCode()
				+ baseLayout.GetHashCode();
		}
		
		static void FillFragments(Fragment head, ChordPattern baseLayout, bool[] used, Fragment[] fragments)
		{
			// Every used flag is reset before the chord notes are marked, so the array only
			// reflects this chord.
			Pitch root = head.GetValue(ConstantTable.Get(16524));
			for (int k = ConstantTable.Get(16508); k < ConstantTable.Get(16520); k += ConstantTable.Get(16516))
				used[k] = ConstantTable.Get(16512) != 0;
			for (int i = ConstantTable.Get(16528); i < baseLayout.Intervals.Length; i += ConstantTable.Get(16544)) {
				Pitch note = default(Pitch);
				// The sum of root and interval is cast without overflow checks.
				unchecked {
					note = (Pitch) ((int) root + baseLayout.Intervals[i]);
				}
				// Letters are counted from the root's letter and wrapped while past the upper
				// bound, so spelling follows the layout's letter steps and not the pitch alone.
				char letter = (char) (baseLayout.LetterOffsets[i] + head.Letter);
				while (letter > ConstantTable.Get(16536))
					unchecked {
						letter -= (char)ConstantTable.Get(16532);
					}
				fragments[i] = RankHelper.Create(note, letter);
				used[RankHelper.ToIndex(note)] = ConstantTable.Get(16540) != 0;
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
