// Stand-in for the ArabicSupport text fixer: shapes Arabic letters into their joined presentation
// forms (Unicode Arabic Presentation Forms-B) and returns the text in display order for a
// left-to-right renderer; the English-keeping variant keeps Latin and digit runs readable.
using System;
using System.Collections.Generic;
using System.Text;

namespace ArabicSupport
{
	public static class ArabicFixer
	{
		// Letters in code order with their number of forms (4: joins both sides, 2: joins the
		// previous letter only, 1: never joins); their isolated forms follow each other from U+FE80.
		const string letters = "\u0621\u0622\u0623\u0624\u0625\u0626\u0627\u0628\u0629\u062A\u062B\u062C\u062D\u062E\u062F\u0630\u0631\u0632\u0633\u0634\u0635\u0636\u0637\u0638\u0639\u063A\u0641\u0642\u0643\u0644\u0645\u0646\u0647\u0648\u0649\u064A";
		const string counts = "122224242444442222444444444444444224";
		static readonly Dictionary<char, int> isolated = new Dictionary<char, int>(), forms = new Dictionary<char, int>();

		static ArabicFixer()
		{
			for (int i = 0, code = 0xFE80; i < letters.Length; code += counts[i] - '0', i++)
			{
				isolated[letters[i]] = code;
				forms[letters[i]] = counts[i] - '0';
			}
		}

		public static string Fix(string str)
		{
			char[] s = Shape(str, false).ToCharArray();
			Array.Reverse(s);
			return new string(s);
		}

		static int Forms(char c) { int n; return forms.TryGetValue(c, out n) ? n : 0; }
		static bool Mark(char c) { return c >= '\u064B' && c <= '\u0652'; }

		// Index of the nearest letter before/after i, vowel marks being transparent; -1 if none.
		static int Near(string s, int i, int step)
		{
			for (i += step; i >= 0 && i < s.Length; i += step)
				if (!Mark(s[i])) return i;
			return -1;
		}

		// Lam + alef ligature (isolated form), 0 if c is not an alef.
		static int LamAlef(char c)
		{
			switch (c)
			{
				case '\u0622': return 0xFEF5;
				case '\u0623': return 0xFEF7;
				case '\u0625': return 0xFEF9;
				case '\u0627': return 0xFEFB;
			}
			return 0;
		}

		// Shapes in logical order; vowel marks are kept only when keepMarks.
		internal static string Shape(string s, bool keepMarks)
		{
			StringBuilder b = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				int n = Forms(c);
				if (Mark(c)) { if (keepMarks) b.Append(c); continue; }
				if (n == 0) { b.Append(c); continue; }
				int p = Near(s, i, -1), x = Near(s, i, 1);
				bool joinPrev = n > 1 && p >= 0 && Forms(s[p]) == 4;
				int la = c == '\u0644' && x >= 0 ? LamAlef(s[x]) : 0;
				if (la != 0)
				{
					b.Append((char)(la + (joinPrev ? 1 : 0)));
					i = x;
					continue;
				}
				bool joinNext = n == 4 && x >= 0 && Forms(s[x]) > 1;
				int form = n == 1 ? 0 : joinPrev ? (joinNext ? 3 : 1) : (joinNext ? 2 : 0);
				b.Append((char)(isolated[c] + form));
			}
			return b.ToString();
		}

		// Arabic script, its digits excepted.
		internal static bool Rtl(char c)
		{
			return c >= '\u0600' && c <= '\u06FF' && !(c >= '\u0660' && c <= '\u0669') && !(c >= '\u06F0' && c <= '\u06F9')
				|| c >= '\uFB50' && c <= '\uFDFF' || c >= '\uFE70' && c <= '\uFEFF';
		}
	}
}

public static class ArabicFixerThatIncludesEnglish
{
	// Text with Arabic reads right to left: runs are laid out from the end, Arabic and the spaces
	// and signs around it reversed, runs of Latin letters and digits (with what lies between them) kept.
	public static string Fix(string str, bool showTashkeel)
	{
		string t = ArabicSupport.ArabicFixer.Shape(str, showTashkeel);
		bool arabic = false;
		foreach (char c in t) arabic |= ArabicSupport.ArabicFixer.Rtl(c);
		if (!arabic) return t;
		StringBuilder o = new StringBuilder(t.Length);
		for (int i = t.Length; i > 0; )
		{
			int j = i - 1;
			if (!Ltr(t[j])) { o.Append(t[j]); i = j; continue; }
			int k = j;
			for (int m = j - 1; m >= 0 && !ArabicSupport.ArabicFixer.Rtl(t[m]); m--)
				if (Ltr(t[m])) k = m;
			o.Append(t, k, i - k);
			i = k;
		}
		return o.ToString();
	}

	static bool Ltr(char c) { return char.IsLetterOrDigit(c) && !ArabicSupport.ArabicFixer.Rtl(c); }
}
