/*
 * Extracts attribute restrictions from a query string in four passes: price ranges and single
 * prices, product types, tree-supported attributes, and general attribute values found by parsing
 * what is left. Each pass takes the source by reference and replaces whatever it matched with a
 * space. Later passes therefore see only the text that earlier ones left, so the order of calls in
 * GetRestriction matters. Lookup tables come from Utilities, and the general pass parses with the
 * domain given to the constructor.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using System.Collections;
using System.Text.RegularExpressions;
using Connet;
using CYREZO.Utility;
namespace CYREZO.Query
{
	public class AttributesAnalysis
	{
		private string queryStr;
		private Connet.Domain myDomain;
		private ArrayList attriRestriction;//存放约束信息的列表
		public ArrayList AttriRestriction
		{
			get
			{
				// Each read reruns the whole analysis on the original query string.
				return GetRestriction();
			}
		}

		public AttributesAnalysis(Domain myDomain, string querystring)
		{
			attriRestriction = new ArrayList();
			queryStr = querystring;
			this.myDomain = myDomain;
		}

		/// <summary>
		/// 约束分析
		/// </summary>
		/// <returns>返回包含不同类型约束的列表</returns>
		public ArrayList GetRestriction()
		{
			ArrayList retAT = new ArrayList();
			// A working copy is used, so queryStr stays unchanged and every call starts from the
			// full query.
			string source = queryStr;
			ArrayList PriceAttriRes = GetPriceAttriRes(ref source);
			if (PriceAttriRes.Count > 0)
			{
				retAT.AddRange(PriceAttriRes);
			}

			ArrayList TypeAttriRes = GetTypeAttriRes(ref source);
			if (TypeAttriRes.Count > 0)
			{
				retAT.AddRange(TypeAttriRes);
			}

			ArrayList SupportTreeRes = GetSupportTreeRes(ref source);
			if (SupportTreeRes.Count > 0)
			{
				retAT.AddRange(SupportTreeRes);
			}

			ArrayList GeneralAttriRes = GetGeneralAttriRes(ref source);
			// The general pass returns null when parsing fails, so it needs a null check, unlike
			// the other passes.
			if (GeneralAttriRes != null && GeneralAttriRes.Count > 0)
			{
				retAT.AddRange(GeneralAttriRes);
			}

			return retAT;
		}

		//得到价格约束
		private ArrayList GetPriceAttriRes(ref string source)
		{
			ArrayList AttriRes = new ArrayList();
			double MinValue;
			double MaxValue;	
			//正则表达式匹配
			string pattern = @"(大约)?\d+((元)?(到|至))\d+(元?(之间)?(的)?)";
			Regex r = new Regex(pattern);
			MatchCollection mc = r.Matches(source);
			foreach (Match newMatch in mc)
			{
				if (newMatch.ToString() == "")
				{
					continue;
				}
				string numpattern = @"\d+";
				Regex numpat = new Regex(numpattern);
				MatchCollection mc1 = numpat.Matches(newMatch.ToString());
				// The pattern guarantees at least two digit runs; the first two become the bounds,
				// swapped if reversed, so "500至300" gives 300 to 500.
				MinValue =System.Convert.ToDouble(mc1[0].ToString()) ;
				MaxValue = System.Convert.ToDouble(mc1[1].ToString());
				if (MinValue > MaxValue)
				{
					double temp = MaxValue;
					MaxValue = MinValue;
					MinValue = temp;
				}

				MoneyRestriction mr = new MoneyRestriction(MinValue, MaxValue, "之间", "&&");
				AttriRes.Add(mr);
			}

			// Ranges are removed before the single-price pattern runs, so the "200元" ending a
			// range is not counted again as its own price.
			source = r.Replace(source, " ");

			//大约值的匹配
			pattern = @"(大约)?\d+(元左右|元上下|元)";
			Regex r1 = new Regex(pattern);
			mc = r1.Matches(source);
			foreach (Match newMatch in mc)
			{
				if (newMatch.ToString() == "")
				{
					continue;
				}
				string numpattern = @"\d+";
				Regex numpat = new Regex(numpattern);
				Match newMatch1 = numpat.Match(newMatch.ToString());
				double val = System.Convert.ToDouble(newMatch1.ToString());
				MoneyRestriction mr = new MoneyRestriction(val, val, "大约", "&&");
				AttriRes.Add(mr);
			}

			source = r1.Replace(source, " ");
			return AttriRes;
		}

		//得到基于价格所查找的商品知识节点列表
		private ArrayList GetKnowNodeListBasedOnMoney(Money mn, Domain myDomain)
		{
			ArrayList BasedOnMoneyKnodeLst = new ArrayList();
			ArrayList sta = new ArrayList();
			foreach (double moneys in Utilities.ProductPriceHashTable.Keys)
			{
				if (moneys >= mn.MoneyLow && moneys <= mn.MoneyHigh)
				{
					sta = (ArrayList)Utilities.ProductPriceHashTable[moneys];
					foreach (string keywhere in sta)
					{
						// Each entry has the form node@tree: the part before @ is the node and the
						// part after it is the tree name.
						string[] words = keywhere.Split('@');
						KnowTree knowtree = myDomain.FindKnowTree(words[1]);
						KnowNode corKnodes = knowtree.GetKnowNode(words[0]);
						ExpandedKnowNode ekn = new ExpandedKnowNode();
						ekn.corKnode = corKnodes;//知识节点
						ekn.Level = "STAINFO";
						BasedOnMoneyKnodeLst.Add(ekn);
					}
				}
			}
			return BasedOnMoneyKnodeLst;
		}

		//得到商品类型
		private ArrayList GetTypeAttriRes(ref string source)
		{
			ArrayList AttriRes = new ArrayList();
			StringBuilder sb = new StringBuilder();
			// All product type keys are joined into one alternation pattern, and the final
			// separator is then cut off.
			foreach (string str in Utilities.ProductTypeHashTable.Keys)
			{
				sb.Append(str);
				sb.Append("|");
			}
			Regex regex = new Regex(sb.ToString().Substring(0, sb.ToString().Length - 1));
			MatchCollection mc = regex.Matches(source);
			foreach (Match newMatch in mc)
			{
				TypeRestriction tr = new TypeRestriction(newMatch.ToString());
				AttriRes.Add(tr);
			}

			source = regex.Replace(source, " ");

			return AttriRes;
		}

		//得到支持树型的约束信息
		private ArrayList GetSupportTreeRes(ref string source)
		{
			ArrayList supportAttriRetList = new ArrayList();
			foreach (SupportTreeExpress ste in Utilities.supportAttriList)
			{
				// The last character of Express is dropped before the rest is used as the pattern.
				Regex r = new Regex(ste.Express.Substring(0, ste.Express.Length - 1));
				MatchCollection mc = r.Matches(source);
				foreach (Match newMatch in mc)
				{
					if (newMatch.ToString() == "")
					{
						continue;
					}
					// The matched text is the key into AttNameAndNodes, whose value has the form
					// node@tree; it is resolved through PublicModel.domain rather than myDomain.
					string words = ste.AttNameAndNodes[newMatch.ToString()].ToString();
					string[] s = words.Split('@');
					Connet.KnowNode kn = PublicModel.domain.FindKnowTree(s[1]).GetKnowNode(s[0]);
					SupportTreeRestriction str = new SupportTreeRestriction(kn);

					supportAttriRetList.Add(str);
				}
				// Matches are removed after each expression, so later expressions cannot match the
				// same text again.
				source = r.Replace(source, " ");
			}
			return supportAttriRetList;
		}

		private ArrayList GetGeneralAttriRes(ref string str)
		{
			ArrayList gatributes = new ArrayList();
			try
			{
				Connet.Text t = new Text();
				Text.Domain = myDomain;
				t.Parsing(str);
				ArrayList arrayList = new ArrayList();
				// Flattens the parse tree into a list of distinct sentence members that are not
				// empty words.
				ConnetTxtToConpSerial(arrayList, t);

				foreach (object obj in arrayList)
				{
					//获取短语列表
					if (obj is Phrase)
					{
						Phrase parsep = (Phrase)obj;
						//得到每个短语的概念
						foreach (Concept concept in parsep.Meaning)
						{
							// For a phrase, each concept of its meaning is looked up by name;
							// other items are looked up by their lower-cased, trimmed string.
							if (Utilities.AttriValue2AttriNameHt.Contains(concept.ConcName))
							{
								//String 最终的目标是对某属性约束的封装
								ArrayList attributenames = (ArrayList)Utilities.AttriValue2AttriNameHt[concept.ConcName];
								GeneralAttributeRestriction gtte = new GeneralAttributeRestriction(concept.ConcName.ToLower().Trim(), attributenames);
								// Duplicates are filtered with ArrayList.Contains, which relies on
								// the restriction type's Equals.
								if (gatributes.Contains(gtte) == false)
								{
									gatributes.Add(gtte);
								}
							}
						}
					}//否则也是概念
					else if(Utilities.AttriValue2AttriNameHt.Contains(obj.ToString().ToLower().Trim()))
					{
						ArrayList attributenames = (ArrayList)Utilities.AttriValue2AttriNameHt[obj.ToString().ToLower().Trim()];
						GeneralAttributeRestriction gtte = new GeneralAttributeRestriction(obj.ToString().ToLower().Trim(), attributenames);
						if (gatributes.Contains(gtte) == false)
						{
							gatributes.Add(gtte);
						}
					}
				}
				return gatributes;
			}
			catch
			{
				// Any exception makes the whole pass return null, which GetRestriction treats as
				// having no general restrictions.
				return null;
			}
		}

		/// <summary>
		/// Descends recursively through Text, Paragraph and SentGroup nodes and collects the
		/// members of each Sentence, skipping empty words and items already in the list. On an
		/// exception it returns false and keeps whatever was added so far.
		/// </summary>
		private bool ConnetTxtToConpSerial(ArrayList targetArrayList, Connet.Parsing ps)
		{
			try
			{
				foreach (object oj in ps.Member)
				{
					//首先不断的分离对象
					if (oj is Connet.Text || oj is Connet.Paragraph || oj is Connet.SentGroup)
					{
						ConnetTxtToConpSerial(targetArrayList, (Connet.Parsing)oj);
					}
					else if (oj is Connet.Sentence)
					{
						for (int i = 0; i < ((Connet.Parsing)oj).Member.Count; i++)
						{
							if (!Utilities.emptyWordHashTb.ContainsKey(((Connet.Parsing)oj).Member[i].ToString()))
							{
								if (!targetArrayList.Contains(((Connet.Parsing)oj).Member[i]))
								{
									targetArrayList.Add(((Connet.Parsing)oj).Member[i]);
								}
							}
						}
					}
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
