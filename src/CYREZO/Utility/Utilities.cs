/*
 * Builds lookup tables at start: stop words and tour days from database tables, then, for each
 * knowledge tree, maps from product type, price and lowercased attribute values to
 * "serial@treeName" node strings and attribute names. Trees whose comment marks them as support
 * trees also get a SupportTreeExpress holding their node names joined by '|'. Each call to Fill
 * replaces every table.
 */
using System;
using System.Collections;
using System.Data;
using Connet;

namespace CYREZO.Utility
{
	/// <summary>
	/// 公共表与工具函数，由Load.Start填充
	/// </summary>
	public class Utilities
	{
		public static Hashtable emptyWordHashTb;         //停用词
		public static Hashtable tourDaysMeanHashTab;     //旅游天数 -> 旅游时间树的节点序列串
		public static Hashtable ProductTypeHashTable;    //型号 -> 节点列表("序列串@树名")
		public static Hashtable ProductPriceHashTable;   //价格_1 -> 节点列表
		public static Hashtable AttriValue2AttriNameHt;  //属性值 -> 属性名列表
		public static Hashtable knowNodeAttri;           //属性值 -> 节点列表
		public static ArrayList supportAttriList;        //支撑知识树的SupportTreeExpress

		/// <summary>
		/// 从数据库和领域的知识节点属性中填充各表
		/// </summary>
		public static void Fill(Domain domain)
		{
			emptyWordHashTb = new Hashtable();
			foreach (DataRow row in DataBase.GetTable("emptyWord", "1=1").Rows)
				emptyWordHashTb[row["word"].ToString().Trim()] = row["word"].ToString().Trim();
			tourDaysMeanHashTab = new Hashtable();
			foreach (DataRow row in DataBase.GetTable("tourDays", "1=1").Rows)
				tourDaysMeanHashTab[(int)row["days"]] = row["nodeSerial"].ToString().Trim();

			ProductTypeHashTable = new Hashtable();
			ProductPriceHashTable = new Hashtable();
			AttriValue2AttriNameHt = new Hashtable();
			knowNodeAttri = new Hashtable();
			supportAttriList = new ArrayList();
			foreach (KnowTree tree in domain.KnowTreeList)
			{
				SupportTreeExpress ste = null;
				if (tree.Comment != null && tree.Comment.Contains("支撑知识树"))
					ste = new SupportTreeExpress();
				//知识库的节点表
				foreach (DataRow row in DataBase.GetTable("knowNode", "treeName='" + tree.TreeName.Replace("'", "''") + "'").Rows)
				{
					KnowNode kn = tree.GetKnowNode(row["serial"].ToString());
					// Serial 12 in tree T gives "12@T"; this string is the item stored in every
					// node list.
					string where = kn.Serial + "@" + tree.TreeName;
					if (ste != null)
						ste.AttNameAndNodes[kn.Name.Trim().ToLower()] = where;
					foreach (Connet.Attribute attri in kn.Attributes)
					{
						if (attri.AttrName == null || attri.AttrValue == null)
							continue;
						string attrName = attri.AttrName.ToString().Trim();
						if (attrName == "型号")
							AddTo(ProductTypeHashTable, attri.AttrValue.ToString().Trim(), where);
						if (attrName == "价格_1")
							AddTo(ProductPriceHashTable, Convert.ToDouble(attri.AttrValue), where);
						// A collection value or name adds each of its items, so one attribute can
						// map several values to several names.
						foreach (string val in GetObjString(attri.AttrValue))
						{
							AddTo(knowNodeAttri, val, where);
							foreach (string name in GetObjString(attri.AttrName))
								AddTo(AttriValue2AttriNameHt, val, name);
						}
					}
				}
				if (ste != null)
				{
					ArrayList names = new ArrayList(ste.AttNameAndNodes.Keys);
					// Longest names first, ties in ordinal order: ab, abc and x give Express
					// "abc|ab|x|", with a trailing '|'.
					names.Sort(new LongerFirst());
					foreach (string name in names)
						ste.Express += name + "|";
					supportAttriList.Add(ste);
				}
			}
		}

		private static void AddTo(Hashtable table, object key, string item)
		{
			// Each key gets one list, and an item is added once per list however often it recurs.
			if (!table.Contains(key))
				table[key] = new ArrayList();
			ArrayList list = (ArrayList)table[key];
			if (!list.Contains(item))
				list.Add(item);
		}

		private class LongerFirst : IComparer
		{
			public int Compare(object x, object y)
			{
				int c = ((string)y).Length.CompareTo(((string)x).Length);
				return c != 0 ? c : string.CompareOrdinal((string)x, (string)y);
			}
		}

		/// <summary>
		/// 取得对象（或集合中各项）去空格的小写字符串
		/// </summary>
		public static ArrayList GetObjString(object o)
		{
			ArrayList list = new ArrayList();
			// A string is not an ICollection, so it stays one item; null items and a null object
			// add nothing.
			if (o is ICollection)
			{
				foreach (object item in (ICollection)o)
					if (item != null)
						list.Add(item.ToString().Trim().ToLower());
			}
			else if (o != null)
				list.Add(o.ToString().Trim().ToLower());
			return list;
		}

		/// <summary>
		/// 取得知识节点本身及其下所有节点
		/// </summary>
		public static ArrayList GetAllChildrenOfKnowNode(KnowNode kn)
		{
			// Depth-first, node before its children: A with children B (child C) and D gives A, B,
			// C, D.
			ArrayList list = new ArrayList();
			list.Add(kn);
			foreach (KnowNode child in kn.Children)
				list.AddRange(GetAllChildrenOfKnowNode(child));
			return list;
		}
	}

	/// <summary>
	/// 支撑知识树的表达式：节点名以'|'连接，及节点名到"序列串@树名"的表
	/// </summary>
	public class SupportTreeExpress
	{
		public string Express = "";
		public Hashtable AttNameAndNodes = new Hashtable();
	}
}
