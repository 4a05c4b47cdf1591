/*
 * Maps a span index from 0 to 9 to a numeric width, a label, and eight footer tick labels. The
 * enum order, TextList, the switch in FreqWidth, and scope_footer_span_str all use the same index
 * order, so entries must be added or reordered in all of them together. An index outside the range
 * gives -1 from FreqWidth and eight empty labels from GetFooterData.
 */
namespace ZalsaRen {
	class SpanClass {
/* -------------------- */
/* SPAN width           */
/* -------------------- */
		private enum span_t {
			/// <summary>
			/// SPAN_NUM equals the number of spans (10) and is used as the exclusive upper bound in
			/// the range checks.
			/// </summary>
			SPAN_1K = 0,
			SPAN_2K,
			SPAN_5K,
			SPAN_10K,
			SPAN_20K,
			SPAN_50K,
			SPAN_100K,
			SPAN_200K,
			SPAN_500K,
			SPAN_1M,
			SPAN_NUM
		};

		/// <summary>
		/// A valid index returns the array stored in the table itself, so any change a caller makes
		/// to it persists. An invalid index gets a fresh array of eight empty strings.
		/// </summary>
		public string[] GetFooterData(int span_pos) {
			if (0 <= span_pos && span_pos < (int)span_t.SPAN_NUM) {
				return scope_footer_span_str[span_pos].TextData;
			} else {
				SpanFooterData tmp = new SpanFooterData();
				tmp.TextData = new string[] {
					"", "", "", "", "", "", "", ""};
				return tmp.TextData;
			}
		}
		/// <summary>
		/// A new array is built on every call. Its entries follow the same order as the enum, so
		/// TextList[3] is "10", for SPAN_10K.
		/// </summary>
		public static string[] TextList {
			get {
				return new string[] {"1", "2", "5", "10", "20", "50", "100", "200", "500", "1000"};
			}
		}
		/// <summary>
		/// For example, span_pos 4 gives 20000. Negative or too-large indexes fall through to -1.
		/// </summary>
		public static int FreqWidth(int span_pos) {
			if (0 <= span_pos && span_pos < (int)span_t.SPAN_NUM) {
				switch ((span_t)span_pos) {
				case span_t.SPAN_1K:   return 1000;
				case span_t.SPAN_2K:   return 2000;
				case span_t.SPAN_5K:   return 5000;
				case span_t.SPAN_10K:  return 10000;
				case span_t.SPAN_20K:  return 20000;
				case span_t.SPAN_50K:  return 50000;
				case span_t.SPAN_100K: return 100000;
				case span_t.SPAN_200K: return 200000;
				case span_t.SPAN_500K: return 500000;
				case span_t.SPAN_1M:   return 1000000;
				}
			}
			return -1;
		}
		/// <summary>
		/// Eight labels per span, four below and four above the centre. The outermost label is 0.4
		/// of FreqWidth: 20000 gives ±8k, and 1000000 gives ±400k.
		/// </summary>
		SpanFooterData [] scope_footer_span_str =
					new SpanFooterData [] {
			new SpanFooterData () {
				TextData= new string[] {
					"-400", "-300", "-200", "-100", "+100", "+200", "+300", "+400"}
			},
			new SpanFooterData () {
				TextData= new string[] {
					"-800", "-600", "-400", "-200", "+200", "+400", "+600", "+800"}
			},
			new SpanFooterData () {
				TextData= new string[] {
					"-2k", "-1.5k", "-1k", "-0.5k", "+0.5k", "+1k", "+1.5k", "+2k"}
			},
			new SpanFooterData () {
				TextData= new string[] {
					"-4k", "-3k", "-2k", "-1k", "+1k", "+2k", "+3k", "+4k"}
			},
			new SpanFooterData () {
				TextData= new string[] {
					"-8k", "-6k", "-4k", "-2k", "+2k", "+4k", "+6k", "+8k"}
			},
			new SpanFooterData () {
				TextData= new string[] {
					"-20k", "-15k", "-10k", "-5k", "+5k", "+10k", "+15k", "+20k"}
			},
			new SpanFooterData () {
				TextData= new string[] {
					"-40k", "-30k", "-20k", "-10k", "+10k", "+20k", "+30k", "+40k"}
			},
			new SpanFooterData () {
				TextData= new string[] {
					"-80k", "-60k", "-40k", "-20k", "+20k", "+40k", "+60k", "+80k"}
			},
			new SpanFooterData () {
				TextData= new string[] {
					"-200k", "-150k", "-100k", "-50k", "+50k", "+100k", "+150k", "+200k"}
			},
			new SpanFooterData () {
				TextData= new string[] {
					"-400k", "-300k", "-200k", "-100k", "+100k", "+200k", "+300k", "+400k"}
			}
		};
	}

	class SpanFooterData {
		public string [] TextData;
	}
}
