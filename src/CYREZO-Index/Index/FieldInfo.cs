using System;
using CYREZO.Documents;
namespace VSESOA.Index
{
	/// <summary>
	/// Summary description for FieldInfo.
	/// </summary>
	public class FieldInfo
	{
		private Document _doc;
		public FieldInfo()
		{
		}
		/// <summary>
		/// Fields() reads this document, so an instance made with the parameterless constructor
		/// throws there.
		/// </summary>
		public FieldInfo(Document doc)
		{
			_doc=doc;
		}
		/// <summary>
		/// 取得Document的Field[]
		/// </summary>
		/// <returns></returns>
		public Field[] Fields()
		{
			// Null when the document holds no fields.
			return _doc.Fields();
		}
		public void SaveFieldInfo()
		{
		}
	}
}
