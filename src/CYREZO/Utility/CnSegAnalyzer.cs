/*
 * Tokenizes text for Lucene by the Connet parse of the current server domain: CnSegTokenStream
 * parses the whole text once, keeps the parse leaves in order as words, and Next hands them out
 * with offsets found in the original text.
 */
using System;
using System.Collections;
using System.IO;
using Connet;
using Lucene.Net.Analysis;

namespace CYREZO.Utility
{
	/// <summary>
	/// 中文切词分析器：按Connet在当前领域上对文本的解析切词，使索引词与查询词一致
	/// </summary>
	public class CnSegAnalyzer : Analyzer
	{
		public override TokenStream TokenStream(string fieldName, TextReader reader)
		{
			return new CnSegTokenStream(reader.ReadToEnd());
		}
	}

	/// <summary>
	/// 解析所得的词：短语的文字及其间的其他字串
	/// </summary>
	internal class CnSegTokenStream : TokenStream
	{
		private string text;
		private ArrayList words = new ArrayList();
		private int index = 0;
		private int offset = 0;

		public CnSegTokenStream(string text)
		{
			this.text = text;
			Text t = new Text();
			Text.Domain = Server.CurServer.CurDomain;
			t.Parsing(text);
			AddWords(t);
		}

		private void AddWords(Connet.Parsing ps)
		{
			foreach (object member in ps.Member)
			{
				if (member is Connet.Parsing)
					AddWords((Connet.Parsing)member);
				else
					words.Add(member.ToString());
			}
		}

		public override Token Next()
		{
			if (index >= words.Count)
				return null;
			string word = (string)words[index++];
			// Searching from the end of the previous word keeps offsets increasing: in "ab cd"
			// with words ab and cd, cd is found at 3 and ends at 5; a word not found is placed at
			// the current offset.
			int start = text.IndexOf(word, offset, StringComparison.Ordinal);
			if (start < 0)
				start = offset;
			offset = start + word.Length;
			return new Token(word, start, offset);
		}
	}
}
