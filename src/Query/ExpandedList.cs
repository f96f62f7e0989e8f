using System.Collections;

namespace CYREZO.Query
{
	/// <summary>
	/// Summary description for ExpandedList.
	/// </summary>
	public class ExpandedList
	{
		/// <summary>
		/// Expanded entries grouped under one logic type, kept as free text.
		/// </summary>
		public ArrayList ExpanedList;
		public string LogicType;//逻辑类型
		public ExpandedList()
		{
		}
	}
}
