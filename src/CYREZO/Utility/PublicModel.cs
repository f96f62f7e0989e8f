/*
 * Holds the domain set by Load.Start; FindKnowNode needs it set and returns null when the named
 * tree is missing.
 */
using Connet;

namespace CYREZO.Utility
{
	/// <summary>
	/// 公共模型：当前领域
	/// </summary>
	public class PublicModel
	{
		public static Domain domain;

		/// <summary>
		/// 根据知识树名和知识节点序列串找到知识节点
		/// </summary>
		public static KnowNode FindKnowNode(string treeName, string serial)
		{
			KnowTree tree = domain.FindKnowTree(treeName);
			if (tree == null)
				return null;
			return tree.GetKnowNode(serial);
		}
	}
}
