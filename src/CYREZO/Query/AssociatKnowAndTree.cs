/*
 * Value-type pairing of an AssocNode with a level string, set once in the constructor and read
 * back through get-only properties.
 */
using Connet;
namespace CYREZO.Query
{
	/// <summary>
	/// 构造关联扩张的中间结构
	/// </summary>
	public struct AssociatKnowAndTree
	{
		private AssocNode _assNode;
		private string _Level;

		public AssociatKnowAndTree(AssocNode asKnowNode,string Level)
		{
			_assNode=asKnowNode;
			_Level=Level;
		}

		public AssocNode AssKnowNode
		{
			get{return _assNode;}
		}

		public string Level
		{
			get{return _Level;}
		}
	}
}
