using System.Collections;

namespace CYREZO.Query
{
	/// <summary>
	/// 同义概念集
	/// </summary>
	public class SynConcept
	{
		//constructor 
		public SynConcept()
		{
			// Starts at -1, which is no word position, until the start word of a match is set.
			index=-1;
			baseConpName="";
			SynConceptList=new ArrayList();
		}

		public int index;//至关重要的，从第几个单词开始匹配成为synconcept的
		//如果没有进行概念层的分析器，那么这个成员是空的，并且这个基础的概念表达式本来就是一个索引项的名词短语形式。
		//如果已经进行了概念层的分析了，但是在当前词典中没有改词，那这个成员是词本身，否则就是matched syn。
		public string baseConpName;//=xxx。表达式的每个元素。
		public ArrayList SynConceptList;
	}
}
