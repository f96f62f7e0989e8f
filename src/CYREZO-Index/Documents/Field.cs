/*
 * Holds one named value of a document together with flags for tokenizing, storing, indexing and
 * compressing it, plus a boost weight. The name and value can be read through properties or
 * through the Name and Data methods, which return the same fields.
 */
namespace CYREZO.Documents
{
	/// <summary>
	/// Summary description for Field.
	/// </summary>
	public class Field
	{
		private string _fieldName;
		private object _fieldData;

		public string FieldName
		{
			get{ return _fieldName; }
			set{ _fieldName=value;}
		}

		public object FieldData
		{
			get{ return _fieldData; }
			set{ _fieldData=value;}
		}
		private bool isTokenized = true;
		/// <summary>
		/// Stored and compressed keep these defaults, because no constructor or method here sets
		/// them.
		/// </summary>
		private bool isStored = true;
		private bool isIndexed = true;
		private bool isCompressed = false;
		private float boost = 1.0f;

		public Field()
		{
			
		}
		/// <summary>
		/// Delegates with tokenized and indexed both true, the same as the field defaults.
		/// </summary>
		public Field(string fieldname,object dataValue):this(fieldname,dataValue,true,true)
		{
		}

		public Field(string fieldname,object dataValue,bool tokenized,bool indexed)
		{
			_fieldName = fieldname;
			_fieldData=dataValue;
			isTokenized = tokenized;
			isIndexed = indexed;
		}
		
		public bool IsTokenized() 
		{
			return isTokenized;
		}


		public bool IsStored()
		{
			return isStored;
		}

		public bool IsIndexed() 
		{
			return isIndexed;
		}

		public bool IsCompressed()
		{
			return isCompressed;
		}

		public float GetBoost() 
		{
			return boost;
		}
		public void SetBoost(float weight)
		{
			boost=weight;
		}
		public string Name()
		{
			return _fieldName;
		}

		public object Data()
		{
			return _fieldData;
		}
  
	}
}
