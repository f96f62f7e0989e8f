// Stand-in for Lucene.Net 2.0 (not served): the 2.0 Document and Field, turned into fields of
// the served Lucene.Net 4.8.0-beta00018 by the IndexWriter (see Index.cs).
using System.Collections;

namespace Lucene.Net.Documents
{
	/// <summary>A field: a name, a text value, and how it is stored and indexed.</summary>
	public sealed class Field
	{
		public enum Store { YES, NO }
		public enum Index { TOKENIZED, UN_TOKENIZED, NO }
		public enum TermVector { YES, NO }

		private string name, value;
		private float boost = 1.0f;
		internal Store store;
		internal Index index;
		internal TermVector termVector;

		public Field(string name, string value, Store store, Index index, TermVector termVector)
		{
			this.name = name; this.value = value;
			this.store = store; this.index = index; this.termVector = termVector;
		}

		public string Name() { return name; }
		public string StringValue() { return value; }
		/// <summary>Index-time boost of this field (kept only where the field is indexed).</summary>
		public void SetBoost(float boost) { this.boost = boost; }
		internal float Boost { get { return boost; } }
	}

	/// <summary>A list of fields.</summary>
	public sealed class Document
	{
		internal ArrayList fields = new ArrayList();

		public void Add(Field field) { fields.Add(field); }

		/// <summary>The first stored value of the field of that name, or null.</summary>
		public string Get(string name)
		{
			// Skips unstored fields; Lucene's Get also returns them from a document built in
			// memory.
			foreach (Field f in fields)
				if (f.store == Field.Store.YES && f.Name() == name) return f.StringValue();
			return null;
		}
	}
}
