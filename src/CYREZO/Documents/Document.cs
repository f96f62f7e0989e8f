using System.Collections;

namespace CYREZO.Documents
{
	/// <summary>
	/// Summary description for Document.
	/// </summary>
	public class Document
	{
		//字段集合
		private IList fields=ArrayList.Synchronized(new ArrayList(10));
		private float boost = 1.0f;
		public Document()
		{
		}

		//添加字段
		public void AddField()
		{
		}

		public void AddField(Field field)
		{
			fields.Add(field);
		}

		/// <summary>
		/// 获取所有的字段
		/// </summary>
		/// <returns>system.IList</returns>
		public IList  GetFields()
		{
			// This is the document's own list, so changes callers make here alter the document.
			return fields;
		}

		/// <summary>
		/// 获取数组类型的字段
		/// </summary>
		/// <returns></returns>
		public Field[]  Fields()
		{
			ArrayList fieldList=new ArrayList();
			for(int i=0;i<fields.Count;i++)
			{
				Field f=(Field)fields[i];
				fieldList.Add(f);
			}
			// With no fields this gives null rather than an empty array, and FieldInfo.Fields
			// passes that null along.
			if (fieldList.Count == 0) return null;
			return (Field[])fieldList.ToArray(typeof(Field));
		}
	}
}
