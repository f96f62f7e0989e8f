/*
 * Turns a free-text travel query into a QueryInf of keywords and knowledge-tree nodes for a lower
 * layer to build the final search. GetAllQueryTerms drives everything: it calls
 * privateGetAllQueryTerms, which pulls date, day count, head count and price out of the string by
 * regex, parses the rest with Text, and flattens the sentences into a term list without stop
 * words. GetConpAssoTreeNode then replaces each phrase with its tree-node associations, and
 * ProcessStaticInfoAndString adds a travel-days node and splits plain strings into words. The
 * shared state is _CollectionQueryTermList and _CollectionSynTerms, whose SynConcept.index values
 * point at positions in the term list and are shifted when an entry is inserted ahead of them.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using CYREZO.Utility;
using CYREZO.Query;
using Connet;

namespace CYREZO.Query
{
	/// <summary>
	/// 名称：QueryTerm
	/// 编码描述：将复杂的查询字串分解成若干查询词，方便后续的查询。本类的关键功能
	/// 在于如何定位字串中的各个查询词。
	/// </summary>
	public class QueryTerm
	{
		
		/// <summary>
		/// 存储查询串解析后的查询词ArrayList，以最精细化的概念串为单位
		/// </summary>
		private ArrayList _CollectionQueryTermList = null;
		private Domain _domain = null;
/// <summary>
/// 用于查询词的扩充，为每一个conp产生一个同义词ArrayList
/// </summary>
		private ArrayList _CollectionSynTerms = null;
		/// <summary>
		/// 设置或 取得用户查询字串
		/// </summary>
		private string _userQueryString = "";
		public string userQueryString
		{
			get { return _userQueryString; }
			set { _userQueryString = value; }
		}
		public Connet.Domain doMain
		{
			get { return _domain; }
			set	{ _domain = value; }
		}
/// <summary>
/// 构造函数
/// </summary>
		public QueryTerm(Connet.Domain thisDomain)
		{
			_userQueryString = "";
			doMain = thisDomain;
			_CollectionQueryTermList = new ArrayList();
			_CollectionSynTerms = new ArrayList();
		}
		public QueryTerm(Connet.Domain thisDomain,string searcher)
		{
			_userQueryString = searcher;
			_domain = thisDomain;
			_CollectionQueryTermList = new ArrayList();
			_CollectionSynTerms = new ArrayList();
		}
/// <summary>
/// 根据查询串得到所有查询词，并返回由ArrayList构成的ArrayList
/// </summary>
/// <returns></returns>
		private ArrayList privateGetAllQueryTerms()
		{
			ArrayList arrConpSerial = new ArrayList(); 
			_CollectionSynTerms.Clear();
			if(_userQueryString=="")
				return arrConpSerial;
			// GetStaticInfoFromQueryString cuts the matched date, day, people and price text out
			// of _userQueryString and puts commas in their place, so parsing runs on the stripped
			// text; the saved copy then restores what the user typed.
			string strQuery = _userQueryString;
			GetStaticInfoFromQueryString();
			bool boolParsed = ParsingToParagraph(_userQueryString);
			_userQueryString = strQuery;
			// ParsingToParagraph either returns true or throws, so parse failures reach the caller
			// as exceptions rather than as an empty result.
			if(!boolParsed)
					return arrConpSerial;
			ConnetTxtToConpSerial(arrConpSerial,_tmpTxt);
			_CollectionQueryTermList = GetConpAssoTreeNode(arrConpSerial);
			// This must run after GetConpAssoTreeNode, because it inserts into the finished term
			// list and shifts the synonym indexes recorded during mapping.
			ProcessStaticInfoAndString();
			return _CollectionQueryTermList;
		}
/// <summary>
/// 根据文本研究结果形成的自定义查询结构，待下层计算最终的查询串
/// </summary>
/// <returns></returns>
		public QueryInf GetAllQueryTerms()
		{
			// The return value is ignored; the results are read back from _CollectionQueryTermList
			// and _CollectionSynTerms.
			privateGetAllQueryTerms();
			QueryInf queryInf = new QueryInf();
			// Maps a term-list position (SynConcept.index) to that entry's slot in
			// _CollectionSynTerms; Hashtable.Add throws if two synonym groups carry the same
			// index.
			Hashtable hSynIndex = new Hashtable();
			int iCurrIndex =0;
			foreach(SynConcept synconpCurr in _CollectionSynTerms)
			{
				hSynIndex.Add(synconpCurr.index,iCurrIndex);
				iCurrIndex++;
			}
			// Tracks the term-list position of the current entry; each branch below advances it
			// exactly once so it stays aligned with the synonym indexes.
			int iTmpIndex = 0;
			foreach(object objAssocTree in _CollectionQueryTermList)
			{
				// A phrase with thesaurus synonyms gets an extra keyword entry whose orWords are
				// the synonym names, placed just before the entry for the phrase itself.
				if(hSynIndex.Contains(iTmpIndex))
				{
					QueryKeyWords qkwSyn = new QueryKeyWords();
					qkwSyn.word = ((SynConcept)_CollectionSynTerms[(int)hSynIndex[iTmpIndex]]).baseConpName;
					foreach (Concept conp in ((SynConcept)_CollectionSynTerms[(int)hSynIndex[iTmpIndex]]).SynConceptList)
						qkwSyn.orWords.Add(conp.ConcName);
					queryInf.queryKeyWords.Add(qkwSyn);
				}
				Type returnType = objAssocTree.GetType();
				// List entries hold AsscoKnowNodeToTree items: the first node becomes node and the
				// rest become orNodes, so a list of three yields one node and two alternatives.
				if(returnType.FullName == "System.Collections.ArrayList")
				{
					QueryKnowNodes qkwTmp = new QueryKnowNodes();
					if(((ArrayList)objAssocTree).Count==1)
					{
						qkwTmp.node= ((AsscoKnowNodeToTree)((ArrayList)objAssocTree)[0]).AssKnowNode;
						queryInf.queryKnowNodes.Add(qkwTmp);
						iTmpIndex++;
					}
					else
					{
						qkwTmp.node = ((AsscoKnowNodeToTree)((ArrayList)objAssocTree)[0]).AssKnowNode;
						for(int i=1;i<((ArrayList)objAssocTree).Count;i++)
							qkwTmp.orNodes.Add(((AsscoKnowNodeToTree)((ArrayList)objAssocTree)[i]).AssKnowNode);
						queryInf.queryKnowNodes.Add(qkwTmp);
						iTmpIndex++;
					}
				}
				else
				{
					bool boolConp = false;
					// Concept entries become keywords with their thesaurus synonyms as
					// alternatives; any other object, such as a Phrase or a string, is used
					// through ToString with no alternatives.
					if(returnType.FullName == "Connet.Concept")
					{
						QueryKeyWords qkwConp = new QueryKeyWords();
						qkwConp.word = ((Concept)objAssocTree).ConcName;
						boolConp = true;
						ArrayList arrSynConpTmp = GetThesaurusConp((Concept)objAssocTree);
						if(arrSynConpTmp.Count>0)
							qkwConp.orWords = arrSynConpTmp;
						queryInf.queryKeyWords.Add(qkwConp);
						iTmpIndex++;
					}
					else
					{
						QueryKeyWords qkwUnknow = new QueryKeyWords();
						qkwUnknow.word = objAssocTree.ToString();
						queryInf.queryKeyWords.Add(qkwUnknow);
						iTmpIndex++;
					}
				}
			}
			return queryInf;
		}
/// <summary>
/// 将结果修正为静态信息和关键词
/// </summary>
		private void ProcessStaticInfoAndString()
		{
			// A day count of -1 means none was found; 0 or anything from 11 up becomes key 11, so
			// 3 days looks up key 3 and 15 days looks up key 11, and the mapped name is searched
			// in the tree named 旅游时间.
			KnowNode kn = null;
			if(_staticInfo.DaysTour != -1)
			{
				int i = 0;
				int iTmpCount = _staticInfo.DaysTour;
				if(iTmpCount>=11 || iTmpCount==0)
					iTmpCount = 11;
				if(Utilities.tourDaysMeanHashTab.ContainsKey(iTmpCount))
				{
					string strDay = (string)Utilities.tourDaysMeanHashTab[iTmpCount];
					foreach(KnowTree ktTmp in _domain.KnowTreeList)
						if(ktTmp.TreeName == "旅游时间")
						{
							kn = ktTmp.GetKnowNode(strDay);
							break;
						}
				}
			}
			if(kn!=null)
			{
				// The node is wrapped in a one-element list tagged WORDSDIRECT, so
				// GetAllQueryTerms handles it like any other tree-node entry.
				AsscoKnowNodeToTree akntGC = new AsscoKnowNodeToTree(kn,"WORDSDIRECT");
				ArrayList arrKnAndLevel = new ArrayList();
				arrKnAndLevel.Add(akntGC);
				if(_CollectionQueryTermList.Count == 0)
					_CollectionQueryTermList.Insert(0,arrKnAndLevel);
				else
				{
					// The node goes in front of the first entry that is not a KnowNode, or at the
					// end if there is none; synonym indexes at or after that position move up by
					// one so hSynIndex still points at the right entries.
					bool boolTag = false;
					for(int i=0;i<_CollectionQueryTermList.Count;i++)
					{
						Type tpTmp =  _CollectionQueryTermList[i].GetType();
						if(tpTmp.FullName != "Connet.KnowNode")
						{
							boolTag = true;
							_CollectionQueryTermList.Insert(i,arrKnAndLevel);
							foreach(SynConcept synconpCurr in _CollectionSynTerms)
								if(synconpCurr.index >= i)
									synconpCurr.index++;
							break;
						}
					}
					if(!boolTag)
						_CollectionQueryTermList.Insert(_CollectionQueryTermList.Count,arrKnAndLevel);
				}
			}
			// Each string entry is split on spaces, pieces found in the stop-word table are
			// dropped, and the rest take its place in order; setting i to j-1 resumes after them,
			// and if every piece is dropped the entry that moved into slot i is checked next.
			for(int i=0;i<_CollectionQueryTermList.Count;i++)
			{
				Type tpTmp = _CollectionQueryTermList[i].GetType();
				if(tpTmp.FullName == "System.String")
				{
					string[] tmpStringArr = ((string)_CollectionQueryTermList[i]).Split(' ');
					_CollectionQueryTermList.RemoveAt(i);
					int j=i;
					foreach(string sTmp in tmpStringArr)
					{
						if(!Utilities.emptyWordHashTb.ContainsKey(sTmp))
						{
							_CollectionQueryTermList.Insert(j,sTmp);
							j++;
						}
					}
					i = j-1;
				}
			}
		}
/// <summary>
/// 得到查询串的文章类
/// </summary>
/// <param name="text"></param>
/// <returns></returns>
		Text _tmpTxt = null;
		private bool ParsingToParagraph(string text)
		{
			try
			{	
				Text cText = new  Text();
				// Domain is set on the Text type itself, so every Text instance shares it; it has
				// to be set before Parsing runs.
				Text.Domain = _domain;
				cText.Parsing(text);
				_tmpTxt = cText;
				return true;
			}
			catch(Exception e)
			{
				// The rethrown exception keeps only the message, not the original exception type
				// or stack trace.
				throw new Exception(e.Message);
			}
		}
        /// <summary>
        /// 将解析后的Text词串转换成连续的概念串，放入ArrayList中
        /// </summary>
        /// <param name="targetArrayList"></param>
        /// <param name="ps"></param>
		private void ConnetTxtToConpSerial(ArrayList targetArrayList, Connet.Parsing ps)
		{
			// Walks the parse tree depth-first: Text, Paragraph and SentGroup nodes are descended
			// into, Sentence members are appended in order unless their ToString is a stop word,
			// and members of any other type at these levels are skipped.
			try
			{
				foreach (object obj in ps.Member)
				{
					Type theType = obj.GetType();
					if(theType.FullName == "Connet.Text" || theType.FullName == "Connet.Paragraph" || theType.FullName == "Connet.SentGroup")
						ConnetTxtToConpSerial(targetArrayList, (Connet.Parsing)obj);
					else if(theType.FullName == "Connet.Sentence")
					{
						for(int i=0;i<((Connet.Parsing)obj).Member.Count;i++)
						{
							if(!Utilities.emptyWordHashTb.ContainsKey(((Connet.Parsing)obj).Member[i].ToString()))
							{
								targetArrayList.Add(((Connet.Parsing)obj).Member[i]);
							}
						}
					}
				}
			}
			catch(Exception e)
			{
				throw new Exception(e.Message);
			}
		}
//得到查询词串对应的某个树节点
/// <summary>
/// 关键的功能模块,将由Concept构成的ArrayList，根据已定义的关联转成对应的以"树节点—关键词”为单位的ArrayList；
/// 例如丽江---城镇---古朴
///                 ---民族
/// 有两个城镇和民族的关联，但为一个概念“丽江”，故形成一个ArrayList，并且根据该ArrayList生成一个新的Concept对象。
/// ArrayList conpList: 新方法采用Phrase，而不是Concept
/// </summary>
/// <param name="conpList"></param>
/// <returns></returns>
		private ArrayList GetConpAssoTreeNode(ArrayList conpList)
		{
			// First pass: each Phrase collects, over every knowledge tree, direct associations of
			// each meaning (WORDSDIRECT), associations of concept-valued attributes (ATTRIDIRECT)
			// and associations of thesaurus synonyms (THESAURUSLEVEL); realArrCon ends with one
			// entry per input item.
			ArrayList arrResult = new ArrayList();
			ArrayList realArrCon = new ArrayList();
			for(int i=0;i<conpList.Count;i++)
			{
				ArrayList arrTmpResult = new ArrayList();
				Type obj = conpList[i].GetType();
				if(obj.FullName == "Connet.Phrase")
				{
					ArrayList arrTmpThesaurus = new ArrayList();
					foreach(Concept TmpConp in ((Phrase)conpList[i]).Meaning)
					{
						ArrayList arrTmpThesaurusToTmpConp = GetThesaurusConp(TmpConp);
						arrTmpThesaurus.AddRange(arrTmpThesaurusToTmpConp);
						foreach(KnowTree ktTmpTree in _domain.KnowTreeList)
						{
							AssocNode anTmp = ktTmpTree.GetAssoc(TmpConp);
							if(anTmp!=null)
								arrTmpResult.Add(new AssociatKnowAndTree(anTmp,"WORDSDIRECT"));
							//看是否有属性关联，只有一种
							foreach(Connet.Attribute attr in TmpConp.Attributes)
							{
								Type tpTmpAttr = attr.AttrValue.GetType();
								if(tpTmpAttr.FullName == "Connet.Concept")
								{
									anTmp = ktTmpTree.GetAssoc((Concept)attr.AttrValue);
									if(anTmp!=null)
										arrTmpResult.Add(new AssociatKnowAndTree(anTmp,"ATTRIDIRECT"));
								}
							}
							//再检查同义词的关联
							foreach(Concept TmpConThes in arrTmpThesaurusToTmpConp)
							{
								anTmp = ktTmpTree.GetAssoc(TmpConThes);
								if(anTmp!=null)
									arrTmpResult.Add(new AssociatKnowAndTree(anTmp,"THESAURUSLEVEL"));
							}
						}
					}
					// With no associations at all, the fallback is the knowNodeAttri table, which
					// names nodes directly; these trees are taken from PublicModel.domain, not
					// _domain.
					if(arrTmpResult.Count == 0)
					{
						foreach(Concept TmpConp in ((Phrase)conpList[i]).Meaning)
						{
							if(Utilities.knowNodeAttri.Contains(TmpConp.ConcName))
							{
								ArrayList arrAttriStr = (ArrayList)Utilities.knowNodeAttri[TmpConp.ConcName];
								foreach(string sTmp in arrAttriStr)
								{
									// Each table entry is split on @ into a node name and a tree
									// name, for example X@Y means node X in the tree named Y; any
									// other number of parts is ignored, and the search stops at
									// the first tree with that name even if the node is missing.
									string[] tmpResultArr = sTmp.Split('@');
									if(tmpResultArr.Length == 2)
									{
										foreach(KnowTree kt in PublicModel.domain.KnowTreeList)
										{
											if(kt.TreeName == tmpResultArr[1])
											{
												KnowNode knCurr = kt.GetKnowNode(tmpResultArr[0]);
												if(knCurr!=null)
												{
													AssocNode anKnowTmp = new AssocNode(TmpConp);
													anKnowTmp.AssocList.Add(knCurr);
													arrTmpResult.Add(new AssociatKnowAndTree(anKnowTmp,"KNOWNODEATTRI"));
												}
												break;
											}
										}
									}
								}

							}
						}
					}
					// An unmatched phrase is kept as a Phrase; either way, its synonyms are
					// recorded with index set to its own slot in realArrCon, and GetAllQueryTerms
					// relies on that position.
					if(arrTmpResult.Count == 0)
					{
						realArrCon.Add(conpList[i]);
						if(arrTmpThesaurus.Count>0)
						{
							SynConcept synconpTmp = new SynConcept();
							synconpTmp.baseConpName = ((Phrase)conpList[i]).Phrase;
							synconpTmp.index = realArrCon.Count-1;
							synconpTmp.SynConceptList = arrTmpThesaurus;
							_CollectionSynTerms.Add(synconpTmp);
						}
					}
					else
					{
						realArrCon.Add(arrTmpResult);
						if(arrTmpThesaurus.Count>0)
						{
							SynConcept synconpTmp = new SynConcept();
							synconpTmp.baseConpName = ((Phrase)conpList[i]).Phrase;
							synconpTmp.index = realArrCon.Count-1;
							synconpTmp.SynConceptList = arrTmpThesaurus;
							_CollectionSynTerms.Add(synconpTmp);
						}
					}
				}
				else 
				{
					// Items that are not phrases are matched on their ToString text; they have no
					// concept, so the AssocNode is built on null.
					if(Utilities.knowNodeAttri.Contains(conpList[i].ToString()))
					{
						ArrayList arrKnAndLevel = new ArrayList();
						ArrayList arrAttriStr = (ArrayList)Utilities.knowNodeAttri[conpList[i].ToString()];
						foreach(string sTmp in arrAttriStr)
						{
							string[] tmpResultArr = sTmp.Split('@');
							if(tmpResultArr.Length == 2)
							{
								foreach(KnowTree kt in PublicModel.domain.KnowTreeList)
								{
									if(kt.TreeName == tmpResultArr[1])
									{
										KnowNode knCurr = kt.GetKnowNode(tmpResultArr[0]);
										if(knCurr!=null)
										{
											AssocNode anKnowTmp = new AssocNode((Concept)null);
											anKnowTmp.AssocList.Add(knCurr);
											arrKnAndLevel.Add(new AssociatKnowAndTree(anKnowTmp,"KNOWNODEATTRI"));
										}
										break;
									}
								}
							}
						}
						// If no named node was found, the raw item is kept instead of an empty
						// list.
						if (arrKnAndLevel.Count > 0)
						{
							realArrCon.Add(arrKnAndLevel);
						}
						else
							realArrCon.Add(conpList[i]);
					}
					else
					{
						realArrCon.Add(conpList[i]);					
					}
				}
			}
			// Second pass: each list of AssociatKnowAndTree is expanded into one
			// AsscoKnowNodeToTree per KnowNode in its AssocList, each carrying its level tag, so
			// one association to two nodes gives two entries.
			for(int i=0;i<realArrCon.Count;i++)
            {
                Type theType = realArrCon[i].GetType();
                if(theType.FullName == "Connet.Phrase" || theType.FullName == "System.String" || theType.FullName == "System.Int32")
                {
                    continue;
                }
				if(theType.FullName == "System.Collections.ArrayList")
				{
					ArrayList arrTmpKnResult = new ArrayList();
					foreach(AssociatKnowAndTree aakntTmp in ((ArrayList)realArrCon[i]))
					{
						foreach(KnowNode knTmp in aakntTmp.AssKnowNode.AssocList)
							arrTmpKnResult.Add(new AsscoKnowNodeToTree(knTmp,aakntTmp.Level));														
					}
					// The list is replaced in the same slot so positions, and the synonym indexes
					// that point at them, do not change.
					realArrCon.RemoveAt(i);
					realArrCon.Insert(i,arrTmpKnResult);
				}
			}
			return realArrCon;
		}
		/// <summary>
		/// 得到某一概念的同义词ArrayList
		/// </summary>
		/// <param name="cp"></param>
		/// <returns></returns>
		private ArrayList GetThesaurusConp(Concept cp)
		{
			// Returns an empty list when the concept has no thesaurus or no item in it; an item's
			// concept is compared to cp through Meaning.Equals.
			ArrayList arrSynlist = new ArrayList();
			if(cp.Thesaurus != null)
			{
				SynonItem itemSynMain = cp.Thesaurus.GetSynItem(cp);
				if(itemSynMain != null)
				{
					// For a main item, every other item flagged IsSynon is returned.
					if(itemSynMain.Main)
					{
						foreach(SynonItem itemCurr in cp.Thesaurus.SynonList)
						{
							if(!((Meaning)itemCurr.Concept).Equals(cp))
							{
								if(itemCurr.IsSynon)
								{
									arrSynlist.Add(itemCurr.Concept);
								}
							}
						}
					}
					else
					{
						foreach(SynonItem itemCurr in cp.Thesaurus.SynonList)
						{
							if(!((Meaning)itemCurr.Concept).Equals(cp))
							{
								// For a non-main item, other non-main items count when flagged
								// IsSynon, and the main item counts only when cp's own item is
								// flagged IsSynon.
								if(itemCurr.Main)
								{
									if(itemSynMain.IsSynon)
									{
										arrSynlist.Add(itemCurr.Concept);
									}
									continue;
								}
								if(itemCurr.IsSynon)
								{
									arrSynlist.Add(itemCurr.Concept);
								}
							}
						}
					}
				}
			}
			return arrSynlist;
		}

		/// <summary>
		/// 处理查询串里的一些静态信息，比如正则表达式，去出一些过滤旅游词汇等
		/// </summary>
		public StaticInfo QueryStaticInfo
		{
			get{return _staticInfo;}
		}

		StaticInfo _staticInfo = new StaticInfo();
		private void GetStaticInfoFromQueryString()
		{
			// A fresh StaticInfo on each call stops values from an earlier query from carrying
			// over.
			_staticInfo = new StaticInfo();
			//计算是否有时间
			Regex regex = new Regex(@"\d+[年]\d?\d[月]\d?\d[日]|\d+[年]\d?\d[月]|\d?\d[月]\d?\d[日]|\d+-\d?\d-\d?\d|\d?\d[月]");
			// Only the first date match is used, for example 2008-5-1 or a year-month-day written
			// with 年 月 日; Convert.ToDateTime throws FormatException on text it cannot read, and
			// that exception leaves this method.
			MatchCollection mc = regex.Matches(_userQueryString);
			if(mc.Count != 0)
			{
				string sTmp = _userQueryString.Substring(mc[0].Index,mc[0].Length);
				_userQueryString = _userQueryString.Remove(mc[0].Index,mc[0].Length);
				_userQueryString = _userQueryString.Insert(mc[0].Index,",").Trim();
				_staticInfo.TimeTour = Convert.ToDateTime(sTmp);
			}
			//当前是计算游多少天
			regex = new Regex(@"[一二三四五六七八九十][日天]|[1-9]\d*[日天]");
			mc = regex.Matches(_userQueryString);
			if(mc.Count != 0)
			{
				string sTmp = _userQueryString.Substring(mc[0].Index,mc[0].Length);
				_userQueryString = _userQueryString.Remove(mc[0].Index,mc[0].Length);
				_userQueryString = _userQueryString.Insert(mc[0].Index,",");
				int iTmp = 0;
				if(Char.IsDigit(sTmp[0]))
				{
					// Drops the trailing 日 or 天 before converting the digits.
					iTmp = Convert.ToInt32(sTmp.Substring(0,sTmp.Length-1));
				}
				else
				{
					switch(sTmp[0])
					{
						case '一':
							iTmp = 1;
							break;
						case '二':
							iTmp = 2;
							break;
						case '三':
							iTmp = 3;
							break;
						case '四':
							iTmp = 4;
							break;
						case '五':
							iTmp = 5;
							break;
						case '六':
							iTmp = 6;
							break;
						case '七':
							iTmp = 7;
							break;
						case '八':
							iTmp = 8;
							break;
						case '九':
							iTmp = 9;
							break;
						case '十':
							iTmp = 10;
							break;
					}
				}
				_staticInfo.DaysTour = iTmp;
			}
			// The 个 is optional; for digits the trailing 人 and 个 are trimmed, so 12个人 gives 12.
			regex = new Regex(@"[一二三四五六七八九十]个?人|[1-9]\d*个?人");
			mc = regex.Matches(_userQueryString);
			if(mc.Count != 0)
			{
				string sTmp = _userQueryString.Substring(mc[0].Index,mc[0].Length);
				_userQueryString = _userQueryString.Remove(mc[0].Index,mc[0].Length);
				_userQueryString = _userQueryString.Insert(mc[0].Index,",");
				int iTmp = 0;
				if(Char.IsDigit(sTmp[0]))
				{
					iTmp = Convert.ToInt32(sTmp.TrimEnd('人','个'));
				}
				else
				{
					switch(sTmp[0])
					{
						case '一':
							iTmp = 1;
							break;
						case '二':
							iTmp = 2;
							break;
						case '三':
							iTmp = 3;
							break;
						case '四':
							iTmp = 4;
							break;
						case '五':
							iTmp = 5;
							break;
						case '六':
							iTmp = 6;
							break;
						case '七':
							iTmp = 7;
							break;
						case '八':
							iTmp = 8;
							break;
						case '九':
							iTmp = 9;
							break;
						case '十':
							iTmp = 10;
							break;
					}
				}
				_staticInfo.MenCout = iTmp;
			}
			// Every part before 元 is optional, so a lone 元 also matches and gives a price of 0.
			regex = new Regex(@"[一二三四五六七八九]?[百千万]?[元]|\d\d*[百千万]?[元]");
			mc = regex.Matches(_userQueryString);
			if(mc.Count != 0)
			{
				string sTmp = _userQueryString.Substring(mc[0].Index,mc[0].Length);
				_userQueryString = _userQueryString.Remove(mc[0].Index,mc[0].Length);
				_userQueryString = _userQueryString.Insert(mc[0].Index,",");
				int iTmp = 0;	
				int count = 0;
				bool boolUnit = false;
				// Finds the first non-digit character: at 元, count marks where the digits end; at
				// 百, 千 or 万 it also sets boolUnit; when a Chinese numeral comes first, its value
				// goes to iTmp and count stays 0.
				for(int i=0;i<sTmp.Length;i++)
				{
					if(Char.IsDigit(sTmp[i]))
						continue;
					else
					{
						if(sTmp[i]=='元')
						{
							count = i;
							break;
						}
						if(sTmp[i]=='百' || sTmp[i] == '千' || sTmp[i] =='万')
						{
							count = i;
							boolUnit = true;
							break;
						}
						switch(sTmp[0])
						{
							case '一':
								iTmp = 1;
								break;
							case '二':
								iTmp = 2;
								break;
							case '三':
								iTmp = 3;
								break;
							case '四':
								iTmp = 4;
								break;
							case '五':
								iTmp = 5;
								break;
							case '六':
								iTmp = 6;
								break;
							case '七':
								iTmp = 7;
								break;
							case '八':
								iTmp = 8;
								break;
							case '九':
								iTmp = 9;
								break;
							case '十':
								iTmp = 10;
								break;
						}
						if(sTmp[1] =='百' || sTmp[1] == '千' || sTmp[1] =='万')
							boolUnit = true;
						break;
					}
				}
				// Digits then 元: 500元 gives 500.
				if(count != 0 && !boolUnit)
				{
					_staticInfo.Price = Convert.ToDouble(sTmp.Substring(0,count));
				}
				else if(count != 0 && boolUnit)
				{
					// Digits then a unit: 5千元 has count 1, giving 5 × 1000 = 5000.
					double price = Convert.ToDouble(sTmp.Substring(0,count));
					if(sTmp[count] == '千')
						price *= 1000;
					else if(sTmp[count] == '百')
						price *= 100;
					else if(sTmp[count] == '万')
						price *= 10000;
					_staticInfo.Price = price;
				}
				else if(count == 0 && boolUnit)
				{
					// A Chinese numeral then a unit: 三千元 gives 3 × 1000 = 3000, and 千元 with no
					// numeral gives 0.
					double price = iTmp;
					if(sTmp[1] == '千')
						price *= 1000;
					else if(sTmp[1] == '百')
						price *= 100;
					else if(sTmp[1] == '万')
						price *= 10000;
					_staticInfo.Price = price;
				}
				else
				{
					// A Chinese numeral then 元, as in 三元, gives 3.
					_staticInfo.Price = iTmp;
				}
			}
		}
	}
}
