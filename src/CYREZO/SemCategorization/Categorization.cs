/*
 * Classifies a text by the knowledge nodes its concepts point to. Results parses the text in the
 * chosen domain. CountMentions walks the parse tree and counts one hit per node for each
 * association reached from each phrase meaning in each knowledge tree. Results then turns the
 * counts into shares sorted by weight, each carried by a CItemOut.
 */
using System.Collections;
using System.IO;
using Connet;

namespace CYREZO.SemCategorization
{
	/// <summary>
	/// 分类结果中的知识节点
	/// </summary>
	public class CateToken
	{
		protected KnowNode node;

		public KnowNode Node
		{
			get { return node; }
		}
	}

	/// <summary>
	/// 分类输出：知识节点及其权重
	/// </summary>
	public class CItemOut : CateToken
	{
		public float fWeight;

		public CItemOut(KnowNode kn, float fWeight)
		{
			node = kn;
			this.fWeight = fWeight;
		}

		public KnowNode kn
		{
			get { return node; }
		}
	}

	/// <summary>
	/// 语义分类：按文本中提到的概念所关联的知识节点对文本分类
	/// </summary>
	public class Categorization
	{
		private Domain domain;
		private TextReader reader;

		public Categorization(Domain domain, TextReader reader)
		{
			this.domain = domain != null ? domain : Server.CurServer.CurDomain;
			this.reader = reader;
		}

		/// <summary>
		/// 各知识节点及其在提及中所占的比重，按权重从大到小
		/// </summary>
		/// <returns>CItemOut的ArrayList</returns>
		public ArrayList Results()
		{
			Text t = new Text();
			// Text.Domain is static, so it must be set before Parsing; CnSegTokenStream sets it
			// too, so the last setter wins.
			Text.Domain = domain;
			t.Parsing(reader.ReadToEnd());
			ArrayList nodes = new ArrayList();
			Hashtable counts = new Hashtable();
			CountMentions(t, nodes, counts);

			int total = 0;
			foreach (KnowNode kn in nodes)
				total += (int)counts[kn];
			//按权重从大到小，权重相同时保持先后
			ArrayList sorted = new ArrayList();
			foreach (KnowNode kn in nodes)
			{
				// Weight is the node's share of all counted hits, so counts 3 and 1 give 0.75 and
				// 0.25; with no nodes this loop never runs, so the zero total is never divided by.
				CItemOut item = new CItemOut(kn, (float)(int)counts[kn] / total);
				int i = 0;
				// Using >= places a new item after equal weights, so ties keep the order of first
				// mention.
				while (i < sorted.Count && ((CItemOut)sorted[i]).fWeight >= item.fWeight)
					i++;
				sorted.Insert(i, item);
			}
			return sorted;
		}

		private void CountMentions(Connet.Parsing ps, ArrayList nodes, Hashtable counts)
		{
			foreach (object member in ps.Member)
			{
				if (member is Connet.Parsing)
					CountMentions((Connet.Parsing)member, nodes, counts);
				else if (member is Phrase)
				{
					foreach (Concept cp in ((Phrase)member).Meaning)
					{
						foreach (KnowTree kt in domain.KnowTreeList)
						{
							AssocNode an = kt.GetAssoc(cp);
							if (an == null)
								continue;
							foreach (KnowNode kn in an.AssocList)
							{
								// nodes keeps first-seen order, which the Hashtable does not.
								if (!counts.Contains(kn))
								{
									nodes.Add(kn);
									counts[kn] = 0;
								}
								counts[kn] = (int)counts[kn] + 1;
							}
						}
					}
				}
			}
		}
	}
}
