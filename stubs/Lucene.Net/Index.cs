// Stand-in for Lucene.Net 2.0 (not served): the 2.0 IndexWriter, IndexReader and Term, handing
// the work on to the served Lucene.Net 4.8.0-beta00018 (reached through extern alias L48).
extern alias L48;
using System;
using System.IO;
using Lucene.Net.Analysis;
using Lucene.Net.Documents;
using L48Doc = L48::Lucene.Net.Documents;
using L48Index = L48::Lucene.Net.Index;
using L48Store = L48::Lucene.Net.Store;

namespace Lucene.Net.Index
{
	/// <summary>A word of a field's text: the field name and the text.</summary>
	public sealed class Term
	{
		internal string field, text;
		public Term(string field, string text) { this.field = field; this.text = text; }
	}

	/// <summary>Reads an index kept in a folder (a 4.8 DirectoryReader).</summary>
	public sealed class IndexReader
	{
		internal L48Index.DirectoryReader reader;

		private IndexReader(L48Index.DirectoryReader reader)
		{
			this.reader = reader;
		}

		public static IndexReader Open(string dir)
		{
			L48Store.Directory d = OpenDirectory(dir);
			try { return new IndexReader(L48Index.DirectoryReader.Open(d)); }
			catch { d.Dispose(); throw; }
		}

		/// <summary>True when the folder holds an index.</summary>
		public static bool IndexExists(string dir)
		{
			if (!System.IO.Directory.Exists(dir)) return false;
			using (L48Store.Directory d = OpenDirectory(dir))
				return L48Index.DirectoryReader.IndexExists(d);
		}

		internal static L48Store.Directory OpenDirectory(string dir)
		{
			return L48Store.FSDirectory.Open(new DirectoryInfo(dir));
		}
	}

	/// <summary>Adds documents to an index kept in a folder (a 4.8 IndexWriter).</summary>
	public sealed class IndexWriter
	{
		private L48Store.Directory directory;
		private L48Index.IndexWriter writer;

		/// <summary>create: wipe the folder's index and start a new one; false: append to the existing one.</summary>
		public IndexWriter(string dir, Analyzer a, bool create)
		{
			L48Index.IndexWriterConfig config = new L48Index.IndexWriterConfig(
				L48::Lucene.Net.Util.LuceneVersion.LUCENE_48, new AnalyzerBridge(a));
			config.OpenMode = create ? L48Index.OpenMode.CREATE : L48Index.OpenMode.APPEND;
			directory = IndexReader.OpenDirectory(dir);
			try { writer = new L48Index.IndexWriter(directory, config); }
			catch { directory.Dispose(); throw; }
			SetUseCompoundFile(true);     // the 2.0 default
		}

		public void AddDocument(Document doc)
		{
			L48Doc.Document d = new L48Doc.Document();
			foreach (Field f in doc.fields)
			{
				L48Doc.FieldType t = new L48Doc.FieldType();
				t.IsStored = f.store == Field.Store.YES;
				t.IsIndexed = f.index != Field.Index.NO;
				t.IsTokenized = f.index == Field.Index.TOKENIZED;
				t.StoreTermVectors = t.IsIndexed && f.termVector == Field.TermVector.YES;
				t.Freeze();
				L48Doc.Field g = new L48Doc.Field(f.Name(), f.StringValue(), t);
				if (t.IsIndexed) g.Boost = f.Boost;
				d.Add(g);
			}
			writer.AddDocument(d);
		}

		/// <summary>Whether new and merged segments are written as compound files (default true).</summary>
		public void SetUseCompoundFile(bool value)
		{
			writer.Config.UseCompoundFile = value;
			writer.Config.MergePolicy.NoCFSRatio = value ? 1.0 : 0.0;
		}

		/// <summary>Merges the index into one segment.</summary>
		public void Optimize() { writer.ForceMerge(1); }

		/// <summary>Commits and closes.</summary>
		public void Close()
		{
			if (writer == null) return;
			try { writer.Dispose(); }
			finally { directory.Dispose(); writer = null; directory = null; }
		}
	}

	/// <summary>A 4.8 analyzer whose tokenizer pulls the tokens of a 2.0 analyzer.</summary>
	internal sealed class AnalyzerBridge : L48::Lucene.Net.Analysis.Analyzer
	{
		private Analyzer analyzer;

		public AnalyzerBridge(Analyzer analyzer) : base(PER_FIELD_REUSE_STRATEGY)
		{
			this.analyzer = analyzer;
		}

		protected override L48::Lucene.Net.Analysis.TokenStreamComponents CreateComponents(string fieldName, TextReader reader)
		{
			return new L48::Lucene.Net.Analysis.TokenStreamComponents(new TokenizerBridge(analyzer, fieldName, reader));
		}
	}

	/// <summary>Copies each 2.0 token's text and offsets into the 4.8 attributes.</summary>
	internal sealed class TokenizerBridge : L48::Lucene.Net.Analysis.Tokenizer
	{
		private Analyzer analyzer;
		private string fieldName;
		private TokenStream stream;
		private int lastEnd;
		private L48::Lucene.Net.Analysis.TokenAttributes.ICharTermAttribute termAtt;
		private L48::Lucene.Net.Analysis.TokenAttributes.IOffsetAttribute offsetAtt;
		private L48::Lucene.Net.Analysis.TokenAttributes.IPositionIncrementAttribute posAtt;

		public TokenizerBridge(Analyzer analyzer, string fieldName, TextReader reader) : base(reader)
		{
			this.analyzer = analyzer; this.fieldName = fieldName;
			termAtt = AddAttribute<L48::Lucene.Net.Analysis.TokenAttributes.ICharTermAttribute>();
			offsetAtt = AddAttribute<L48::Lucene.Net.Analysis.TokenAttributes.IOffsetAttribute>();
			posAtt = AddAttribute<L48::Lucene.Net.Analysis.TokenAttributes.IPositionIncrementAttribute>();
		}

		public override void Reset()
		{
			base.Reset();                 // m_input is now the reader of this use
			CloseStream();
			stream = analyzer.TokenStream(fieldName, m_input);
			lastEnd = 0;
		}

		public sealed override bool IncrementToken()
		{
			ClearAttributes();
			Token t = stream == null ? null : stream.Next();
			if (t == null) return false;
			termAtt.SetEmpty().Append(t.TermText());
			offsetAtt.SetOffset(CorrectOffset(t.StartOffset()), CorrectOffset(t.EndOffset()));
			posAtt.PositionIncrement = 1;
			lastEnd = Math.Max(lastEnd, t.EndOffset());
			return true;
		}

		public override void End()
		{
			base.End();
			int final = CorrectOffset(lastEnd);
			offsetAtt.SetOffset(final, final);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) CloseStream();
			base.Dispose(disposing);      // closes m_input; SetReader makes it usable again
		}

		private void CloseStream()
		{
			if (stream != null) { stream.Close(); stream = null; }
		}
	}
}
