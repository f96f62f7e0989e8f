// Stand-in for Lucene.Net 2.0 (not served): the 2.0 queries, IndexSearcher and Hits, handing
// the search on to the served Lucene.Net 4.8.0-beta00018 (reached through extern alias L48).
extern alias L48;
using System;
using System.Collections;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using L48Search = L48::Lucene.Net.Search;

namespace Lucene.Net.Search
{
	/// <summary>A query; turned into the 4.8 query it stands for.</summary>
	public abstract class Query
	{
		internal abstract L48Search.Query ToL48();
	}

	/// <summary>Matches the documents holding a term.</summary>
	public class TermQuery : Query
	{
		private Term term;
		public TermQuery(Term t) { term = t; }

		internal override L48Search.Query ToL48()
		{
			return new L48Search.TermQuery(new L48::Lucene.Net.Index.Term(term.field, term.text));
		}
	}

	/// <summary>A clause of a BooleanQuery.</summary>
	public class BooleanClause
	{
		public enum Occur { MUST, SHOULD, MUST_NOT }

		internal Query query;
		internal Occur occur;
		public BooleanClause(Query query, Occur occur) { this.query = query; this.occur = occur; }
	}

	/// <summary>Combines queries by MUST, SHOULD and MUST_NOT clauses (no clause: no match).</summary>
	public class BooleanQuery : Query
	{
		private ArrayList clauses = new ArrayList();

		public BooleanQuery() {}

		public void Add(Query query, BooleanClause.Occur occur) { clauses.Add(new BooleanClause(query, occur)); }

		internal override L48Search.Query ToL48()
		{
			L48Search.BooleanQuery q = new L48Search.BooleanQuery();
			foreach (BooleanClause c in clauses)
			{
				L48Search.Occur o = c.occur == BooleanClause.Occur.MUST ? L48Search.Occur.MUST
					: c.occur == BooleanClause.Occur.SHOULD ? L48Search.Occur.SHOULD : L48Search.Occur.MUST_NOT;
				q.Add(c.query.ToL48(), o);
			}
			return q;
		}
	}

	/// <summary>Searches an index (a 4.8 IndexSearcher over the reader's DirectoryReader).</summary>
	public class IndexSearcher
	{
		private IndexReader reader;
		private L48Search.IndexSearcher searcher;

		public IndexSearcher(string dir) : this(IndexReader.Open(dir)) {}

		public IndexSearcher(IndexReader reader)
		{
			this.reader = reader;
			searcher = new L48Search.IndexSearcher(reader.reader);
		}

		/// <summary>Every document the query matches, best first.</summary>
		public Hits Search(Query query)
		{
			int n = Math.Max(1, reader.reader.MaxDoc);
			return new Hits(searcher, searcher.Search(query.ToL48(), n));
		}
	}

	/// <summary>The ranked documents of a search.</summary>
	public sealed class Hits
	{
		private L48Search.IndexSearcher searcher;
		private L48Search.ScoreDoc[] scoreDocs;
		private Document[] docs;

		internal Hits(L48Search.IndexSearcher searcher, L48Search.TopDocs top)
		{
			this.searcher = searcher;
			scoreDocs = top.ScoreDocs;
			docs = new Document[scoreDocs.Length];
		}

		public int Length() { return scoreDocs.Length; }

		/// <summary>The i-th document, rebuilt from its stored fields.</summary>
		public Document Doc(int i)
		{
			if (docs[i] == null)
			{
				Document d = new Document();
				foreach (L48::Lucene.Net.Index.IIndexableField f in searcher.Doc(scoreDocs[i].Doc).Fields)
				{
					string v = f.GetStringValue();
					if (v != null) d.Add(new Field(f.Name, v, Field.Store.YES, Field.Index.NO, Field.TermVector.NO));
				}
				docs[i] = d;
			}
			return docs[i];
		}
	}
}
