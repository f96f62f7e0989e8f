// Stand-in for Lucene.Net 2.0 (not served): the 2.0 analysis names, whose tokens the
// IndexWriter hands on to the served Lucene.Net 4.8.0-beta00018 (see Index.cs).
using System.IO;

namespace Lucene.Net.Analysis
{
	/// <summary>Turns the text of a field into a stream of tokens.</summary>
	public abstract class Analyzer
	{
		public abstract TokenStream TokenStream(string fieldName, TextReader reader);
	}

	/// <summary>A stream of tokens: Next() gives null at the end.</summary>
	public abstract class TokenStream
	{
		public abstract Token Next();
		public virtual void Close() {}
	}

	/// <summary>A term's text and its start and end offsets in the field's text.</summary>
	public class Token
	{
		private string termText;
		private int startOffset, endOffset;

		/// <summary>
		/// Only text and offsets are kept. Lucene.Net 2.0's Token also carries a type, "word" by
		/// default, and a position increment of 1, which this stub lacks.
		/// </summary>
		public Token(string text, int start, int end)
		{
			termText = text; startOffset = start; endOffset = end;
		}

		public string TermText() { return termText; }
		public int StartOffset() { return startOffset; }
		public int EndOffset() { return endOffset; }
	}
}
