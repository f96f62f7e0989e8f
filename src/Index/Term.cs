using System;

namespace CYREZO.Index
{
	//Term ，索引分类中最小的元素单位，用于描述知识树的详细的内容结构信息。

	public class Term
	{
		private string fieldName; //域名，索引的范围类型，例如摘要描述（description）,文档内容(content)
		private string text; //索引的主要内容

		//构造函数
		public Term(string fieldName, string txt)
		{
			// Both values are stored as given, with no trimming and no null checks.
			this.fieldName = fieldName;
			this.text = txt;
		}

		//返回text 属性的值
		public string Text()
		{
			return text;
		}

		//返回fieldName 属性的值
		public string Field()
		{
			return fieldName;
		}
	}

}
