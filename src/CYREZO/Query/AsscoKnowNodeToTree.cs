/*
 * Pairs a KnowNode with a level string, both fixed at construction and exposed through read-only
 * properties.
 */
using Connet;
namespace CYREZO.Query
{
	public class AsscoKnowNodeToTree
	{
		private KnowNode _asKnowNode;
		private string _Level;

		public AsscoKnowNodeToTree(KnowNode knowNode,string Level)
		{
			_asKnowNode=knowNode;
			_Level=Level;
		}

		public KnowNode AssKnowNode
		{
			get{return _asKnowNode;}
		}

		public string Level
		{
			get{return _Level;}
		}
	}
}
