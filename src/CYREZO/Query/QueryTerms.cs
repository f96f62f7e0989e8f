/*
 * Turns a query string into knowledge-tree nodes of a domain and filters them by attribute
 * restrictions. ExpandedQueryStr runs the steps in order. GetBasicResultExpansionedTerms splits
 * the query into terms tagged "&&" or "||", parses each one, and expands every phrase into
 * concepts, synonyms and their knowledge nodes. GetEpNodesAfterLogicProcess keeps only the nodes,
 * merges the word lists by OR or AND, prunes overlapping serials and appends descendants.
 * GetLastEpResult keeps the nodes that meet every restriction. Finally CategoryEpedNodes and
 * AttriRestrictionShow fill the four category lists and the restriction string that the getters
 * expose.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using CYREZO.Utility;
using Connet;

namespace CYREZO.Query
{
    public class QueryTerms
    {
        //查询词的扩展，获得扩展后的查询词
        //方法体里的所有过程都在natRes.QueryString下进行
        // 步骤1：查询串逻辑处理，并扩展查询串
        // 步骤2：解析
        // 步骤3：获对解析后词的查询
        // 步骤4：同一树上的查询结果合并
        #region 变量声明
        Domain myDomain = null;         //领域
        /// <summary>
        /// Lowered in place by GetBasicResultExpansionedTerms, so after expansion QueryString
        /// returns the lowercase text, and AnalysisRestrictionOnQuery receives that lowercase text.
        /// </summary>
        string queryStringInitial;      //原始查询串
        /// <summary>
        /// Starts empty; ExpandedQueryStr replaces it with the filtered ExpandedKnowNode list, and
        /// CategoryEpedNodes reads it from here.
        /// </summary>
        ArrayList queryTerms = null;    //用来存储扩展后的查询结点的链表
        /// <summary>
        /// Replaced as a whole by AnalysisRestrictionOnQuery; AttriRestrictionShow reads whatever
        /// list it holds at the time.
        /// </summary>
        ArrayList attriResList = null;  //属性限制的链表，包括：查询限制与排除限制
        /// <summary>
        /// These four lists are only appended to, by CategoryEpedNodes, according to each node's
        /// Level string.
        /// </summary>
        ArrayList dirList = null;
        ArrayList sysList = null;
        ArrayList dirSubList = null;
        ArrayList sysSubList = null;
        /// <summary>
        /// Built by AttriRestrictionShow as one parenthesised group per restriction; stays empty
        /// until that runs.
        /// </summary>
        string attriResStr = "";        //属性限制字符串
        #endregion

        #region 程序变量及变量变更时自动实现的函数

        /// <summary>
        /// 设定查询的领域
        /// </summary>
        public Domain NowDomain
        {
            // ParsingToParagraph and GetAssocKnowNodeList both read myDomain, so a new domain
            // takes effect only for expansions started after this set.
            set { myDomain = value; }
        }

        //原始查询串
        public string QueryString
        {
            get { return queryStringInitial; }
        }

        //查询词列表
        public ArrayList QueryTermsList
        {
            get { return queryTerms; }
        }

        //属性限制列表
        public ArrayList AttroResList
        {
            get { return attriResList; }
        }

        //以下4个为4种类型的检索结果列表，当检索结束被前台界面中调用
        //并在treeview中合并而显
        //直接扩展节点
        public ArrayList DirList
        {
            get { return dirList; }
        }

        //同义词扩展节点
        public ArrayList SysList
        {
            get { return sysList; }
        }

        //直接扩展节点下面的三层子节点
        public ArrayList DirSubList
        {
            get { return dirSubList; }
        }

        //同义词节点的三层子节点
        public ArrayList SysSubList
        {
            get { return sysSubList; }
        }

        //属性限制列表，以字符串的形式返回
        public string AttriResStr
        {
            get { return attriResStr; }
        }

        #endregion
        /// <summary>
        /// 查询类的构造函数
        /// </summary>
        /// <param name="myDomain">预检索领域</param>
        /// <param name="queryStr">查询串</param>
        public QueryTerms(Domain myDomain, string queryStr)
        {
            this.myDomain = myDomain;
            queryStringInitial = queryStr;

            // Every list starts empty, so the getters return empty lists rather than null before
            // ExpandedQueryStr runs.
            queryTerms = new ArrayList();
            attriResList = new ArrayList();
            dirList = new ArrayList();
            dirSubList = new ArrayList();
            sysList = new ArrayList();
            sysSubList = new ArrayList();
            attriResStr = "";
        }

        /// <summary>
        /// 获得扩展后的查询词,也是查询的主体程序
        /// </summary>
        public ArrayList GetBasicResultExpansionedTerms()
        {
            ArrayList expandedxList = new ArrayList();
            // Lowercasing here and uppercasing each term before parsing means the case of the
            // input never reaches the parser. Because the field itself is overwritten, restriction
            // analysis also sees lowercase text.
            queryStringInitial = queryStringInitial.ToLower();      //英文小写
            //逻辑处理后的结果ArrayList＝｛&&修饰的ArrayList，||修饰的ArrayList，&&修饰的ArrayList，……｝
            ArrayList logicProcessedList = LogicProcessQuery(queryStringInitial);
            //循环对每一个&&或||修饰的ArrayList进行处理，
            foreach (string collectionLogic in logicProcessedList)
            {
                //每一个&&或||修饰的ArrayList都对应一个ExpandedList对象
                ArrayList expQueryTermsTemp = new ArrayList();
                bool bAdd = false;
                // Every entry from LogicProcessQuery begins with a two-character tag, "&&" or
                // "||", so the first two characters are always the tag.
                if (collectionLogic.Substring(0, 2) == "&&")
                {
                    bAdd = true;
                }
                // Strips the tag. For example "||cd" leaves "cd", and a bare "||" leaves an empty
                // string.
                string collectionStr = collectionLogic.Substring(2, collectionLogic.Length - 2);
                // 步骤2：解析
                Text qText = ParsingToParagraph(collectionStr.ToUpper());
                // 步骤3：取源与扩展的查询词
                ArrayList conpList = new ArrayList();
                // If parsing threw, qText is null. Reading Member on it throws inside
                // ConnetTxtToConpSerial, which catches the exception and returns false, so this
                // term contributes an empty word list.
                ConnetTxtToConpSerial(conpList, qText);
                // 为qCpList中的每个词进行扩展，并加入expQueryTerms中；
                foreach (object obj in conpList)
                {                    
                    // One inner list per word. It holds ExpandedConp and ExpandedKnowNode entries
                    // for a phrase, or a single string for anything else.
                    ArrayList expandedList = GetExpandedList(obj);
                    expQueryTermsTemp.Add(expandedList);
                }
                //为每个&&或||修饰的ArrayList创建一个ExpandedList节点对象
                ExpandedList expandedCollection = new ExpandedList();
                expandedCollection.ExpanedList = expQueryTermsTemp;
                // The tag is kept on the collection so GetEpNodesAfterLogicProcess can choose OR
                // or AND merging per collection.
                expandedCollection.LogicType = collectionLogic.Substring(0, 2);
                expandedxList.Add(expandedCollection);
            }
            return expandedxList;
        }

        /// <summary>
        /// 获取层次化结构的结果
        /// </summary>
        /// <param name="endResultList">包含层级信息的list</param>
        /// <returns></returns>
        public ArrayList GetEpNodesAfterLogicProcess(ArrayList endResultList)
        {
            // Removes concepts and strings in place, leaving only ExpandedKnowNode entries,
            // because CombindByLogic and the pruning below cast every entry to ExpandedKnowNode.
            // Word lists left empty are dropped, with i stepped back so the next list is not
            // skipped. The caller's structure is changed.
            foreach (ExpandedList expandedCollection in endResultList)
            {
                for (int i = 0; i < expandedCollection.ExpanedList.Count; i++)
                {
                    ArrayList expandedListTg = (ArrayList)expandedCollection.ExpanedList[i];
                    for (int j = 0; j < expandedListTg.Count;j++ )
                    {
                        object obj = expandedListTg[j];
                        if (obj is ExpandedConp || obj is string)
                        {
                            expandedListTg.RemoveAt(j); j--;
                        }
                   }
                   if(expandedListTg.Count<1){expandedCollection.ExpanedList.RemoveAt(i);i--;}
                }
            }

            ArrayList epNodesSourceList = new ArrayList();           //用来保存实体结点的结果列表
            
            // No collections at all gives an empty result.
            if (endResultList.Count < 1) return new ArrayList();
            int iFirst = 0;     //第一个有节点的项
            while (iFirst < endResultList.Count - 1 && ((ExpandedList)endResultList[iFirst]).ExpanedList.Count < 1) iFirst++;
            if (((ExpandedList)endResultList[iFirst]).ExpanedList.Count < 1) return new ArrayList();
            //获得链表中的第一元素
            epNodesSourceList = (ArrayList)((ExpandedList)endResultList[iFirst]).ExpanedList[0];

            // The first list met in the loop below is the seed itself. Every earlier collection
            // has no lists, so the first one reached is the seed, and this flag skips merging it
            // with itself.
            bool bFirst = true;
                        //逻辑处理，合并
            foreach (ExpandedList expandedCollection in endResultList)
            {
                //对于||修饰的项
                if (expandedCollection.LogicType == "||")
                {
                    foreach (ArrayList expandedListTg in expandedCollection.ExpanedList)
                    {
                        if (bFirst) { bFirst = false; continue; }                        
                        epNodesSourceList = CombindByLogic(epNodesSourceList, expandedListTg, false);
                    }
                }
                //对于&&修饰的项
                if (expandedCollection.LogicType == "&&")
                {
                    foreach (ArrayList expandedListTg in expandedCollection.ExpanedList)
                    {
                        if (bFirst) { bFirst = false; continue; }              
                        epNodesSourceList = CombindByLogic(epNodesSourceList, expandedListTg, true);
                    }
                }
            }
            // AND merging can leave nothing, in which case there is nothing to prune or extend.
            if (epNodesSourceList.Count < 1) return epNodesSourceList;

            //去掉重复及被包含的节点，上层节点排在前面
            for (int i = 0; i < epNodesSourceList.Count; i++)
            {
                for (int j = i + 1; j < epNodesSourceList.Count; j++)
                {
                    bool bReSort = false;
                    ExpandedKnowNode kn1 = (ExpandedKnowNode)epNodesSourceList[i];
                    ExpandedKnowNode kn2 = (ExpandedKnowNode)epNodesSourceList[j];
                    switch (RelationshipOfKnowNodes(kn1.corKnode, kn2.corKnode))
                    {
                        case 0:
                            break;
                        case 1:
                            epNodesSourceList.RemoveAt(j); j--;
                            break;
                        case 2:
                            epNodesSourceList.RemoveAt(j); j--;
                            break;
                        case 3:
                            epNodesSourceList.RemoveAt(i);
                            epNodesSourceList.Insert(i, kn2);
                            epNodesSourceList.RemoveAt(j);
                            epNodesSourceList.Insert(j, kn1);
                            bReSort = true;
                            break;
                    }
                    if (bReSort)
                    { 
                        // Decrementing i before break makes the outer loop's increment revisit the
                        // same index, now holding the swapped-in node. This always terminates,
                        // because the next comparison of that pair removes one of them.
                        i--;break;
                    }
                }
            }
            //加入下层所有节点
            ArrayList allAddedNodes = new ArrayList();
            // For each kept node, collects the nodes returned by
            // Utilities.GetAllChildrenOfKnowNode for every direct child. Their Level is the
            // parent's Level plus "SUBNODE", for example "DIR" becomes "DIRSUBNODE", which matches
            // the cases in CategoryEpedNodes.
            for (int i = 0; i < epNodesSourceList.Count; i++)
            {
                ExpandedKnowNode kn = (ExpandedKnowNode)epNodesSourceList[i];
                foreach (Connet.KnowNode node in kn.corKnode.Children)
                {
                    ArrayList ndList = CYREZO.Utility.Utilities.GetAllChildrenOfKnowNode(node);
                    foreach (Connet.KnowNode tempNode in ndList)
                    {                        
                        ExpandedKnowNode expNode = new ExpandedKnowNode();
                        expNode.corKnode = tempNode;
                        expNode.Level = kn.Level + "SUBNODE";
                        allAddedNodes.Add(expNode);
                    }                    
                }
            }
            // The added descendants are appended after the pruned nodes without the duplicate
            // check above.
            epNodesSourceList.AddRange(allAddedNodes);
            return epNodesSourceList;
        }

        /// <summary>
        /// 处理查询词
        /// </summary>
        /// <returns>处理到一定程度后的查询词链表</returns>
        public ArrayList AnalysisRestrictionOnQuery(string querystring)
        {
            // Restrictions are analysed against PublicModel.domain, not the myDomain field used
            // for expansion.
            AttributesAnalysis attriAnalysis = new AttributesAnalysis(PublicModel.domain, querystring);
            attriResList = attriAnalysis.AttriRestriction;
            return attriResList;
        }

        /// <summary>
        /// 把属性限制逐个加入到attriResStr中，以字符串的形式表现出来，方便输出
        /// </summary>
        public void AttriRestrictionShow()
        {
            // With no restrictions the loop adds nothing and attriResStr becomes "". Two
            // restrictions give "(a)(b)", using each one's ShowAttriRes text.
            System.Text.StringBuilder attriResTemp = new System.Text.StringBuilder(10);
            foreach (AttriRestriction attriRes in attriResList)
            {
                attriResTemp.Append("(");
                attriResTemp.Append(attriRes.ShowAttriRes());
                attriResTemp.Append(")");
            }
            attriResStr = attriResTemp.ToString();
        }

        /// <summary>
        /// 查询的主要程序
        /// </summary>
        /// <param name="epNodesList">这个是经过求并后的结果</param>
        /// <param name="resTrictionList">限制条件</param>
        /// <returns></returns>
        public ArrayList GetLastEpResult(ArrayList epNodesList, ArrayList resTrictionList)
        {
            ArrayList returnList = new ArrayList();
            // A node is kept only if every restriction accepts it; the first restriction that
            // fails stops the check. With an empty restriction list every node is kept, and input
            // order is preserved.
            foreach(ExpandedKnowNode epNode in epNodesList)
            {
                bool filterdByRes = true;
                foreach(AttriRestriction attriRes in resTrictionList)
                {
                    if (!attriRes.StatisfyRestriction(epNode.corKnode))
                    {
                        filterdByRes = false;  //如果有一个限制条件不满足，则excludnode为假；
                        break;
                    }
                }
                if (filterdByRes)   //如果实体结点符合限制条件，则保存在结果列表中；
                {
                    returnList.Add(epNode);
                }
            }
            return returnList;
        }

        /// <summary>
        /// 扩展查询，程序主干
        /// </summary>
        public ArrayList ExpandedQueryStr()
        {
            //获得扩展后的查询词
            ArrayList expandedList = GetBasicResultExpansionedTerms();
            //逻辑处理后的实体结点的结果列表                   
            ArrayList epNodesListAfterGetRelationship = GetEpNodesAfterLogicProcess(expandedList);
            //处理限制条件
            ArrayList resTrictionList = AnalysisRestrictionOnQuery(queryStringInitial);
            //逻辑处理后的实体结点的最后输出结果
            ArrayList lastEpList = GetLastEpResult(epNodesListAfterGetRelationship, resTrictionList);

            //步骤6 把得到的最终结果输出成字符串形式。
            queryTerms = lastEpList;

            // CategoryEpedNodes appends, so the category lists keep entries from any earlier call
            // on this instance.
            CategoryEpedNodes();
            AttriRestrictionShow();
            return lastEpList;
        }

        /// <summary>
        /// 把querytems中的内容转移到4个arraylist中去，便于管理
        /// </summary>
        public void CategoryEpedNodes()
        {
            foreach (ExpandedKnowNode epNode in queryTerms)
            {
                // Nodes whose Level is none of the four strings are left out of every category
                // list.
                switch (epNode.Level)
                {
                    case "DIR":
                        dirList.Add(epNode);
                        break;
                    case "DIRSUBNODE":
                        dirSubList.Add(epNode);
                        break;
                    case "SYS":
                        sysList.Add(epNode);
                        break;
                    case "SYSSUBNODE":
                        sysSubList.Add(epNode);
                        break;
                }
            }
        }
        /// <summary>
        /// test
        /// </summary>
        /// <returns>都是四种扩展节点</returns>
        public string ShowResultString()
        {
            // Output starts with the restriction string and four spaces. Then each non-empty
            // category gives a labelled group of at most five names joined by "_". Example: seven
            // direct nodes give "(直接扩展节点：a_b_c_d_e)".
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(100);
            stringBuilder.Append(AttriResStr);
            stringBuilder.Append("    ");
            int indexTemp = 0;
            if (dirList.Count > 0)
            {
                stringBuilder.Append("(直接扩展节点：");
                foreach (ExpandedKnowNode expN in dirList)
                {
                    if (indexTemp < 5)//直接扩展节点只取前五个
                    {
                        stringBuilder.Append(expN.corKnode.Name);
                        stringBuilder.Append("_");
                    }
                    indexTemp++;
                }
                // The group is entered only when the list is non-empty, so at least one name and a
                // trailing "_" were appended, and this removes exactly that underscore.
                stringBuilder.Remove(stringBuilder.Length - 1, 1);
                stringBuilder.Append(")");
            }
            if (dirSubList.Count > 0)
            {
                stringBuilder.Append("(直接扩展节点子节点：");
                indexTemp = 0;
                foreach (ExpandedKnowNode expN in dirSubList)
                {
                    if (indexTemp < 5)//直接扩展节点的子结点只取前5个
                    {
                        stringBuilder.Append(expN.corKnode.Name);
                        stringBuilder.Append("_");
                    }
                    indexTemp++;
                }
                stringBuilder.Remove(stringBuilder.Length - 1, 1);
                stringBuilder.Append(")");
            }
            if (sysList.Count > 0)
            {
                stringBuilder.Append("(同义词扩展节点：");
                indexTemp = 0;
                foreach (ExpandedKnowNode expN in sysList)
                {
                    if (indexTemp < 5)//同义词扩展节点只取前5个
                    {
                        stringBuilder.Append(expN.corKnode.Name);
                        stringBuilder.Append("_");
                    }
                    indexTemp++;
                }
                stringBuilder.Remove(stringBuilder.Length - 1, 1);
                stringBuilder.Append(")");
            }
            if (sysSubList.Count > 0)
            {
                stringBuilder.Append("(同义词扩展节点子结点扩展：");
                indexTemp = 0;
                foreach (ExpandedKnowNode expN in sysSubList)
                {
                    if (indexTemp < 5)//同义词节点的子节点只取前5个
                    {
                        stringBuilder.Append(expN.corKnode.Name);
                        stringBuilder.Append("_");
                    }
                    indexTemp++;
                }
                stringBuilder.Remove(stringBuilder.Length - 1, 1);
                stringBuilder.Append(")");
            }
            return stringBuilder.ToString();
        }

        #region 私有程序
        //////私有程序///////////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// 查询串的逻辑处理，目的是处理查询串中的逻辑关系
        /// </summary>
        /// <param name="sourceStr">包含| 、& 、空格字符的查询串</param>
        /// <returns>ArrayList=｛&&ArrayList，||ArrayList｝，根据一定的逻辑先后</returns>
        private ArrayList LogicProcessQuery(string sourceStr)
        {
            // Turning "&&" into a space makes an explicit AND and a plain space the same
            // separator. Each space-separated piece becomes an AND term unless it contains a bar.
            sourceStr = sourceStr.Replace("&&", " ");  //将&&替换成空格，组成上述正确的搜索格式
            ArrayList resArrPP = new ArrayList();
            string[] strSplits = sourceStr.Split(' ');      //用空格分离字符串
            foreach(string strTemp in strSplits)
            {
                // Repeated spaces produce empty pieces, which are skipped here.
                if (strTemp == "")
                {
                    continue;
                }
                // "||" is folded to a single "|" so one Split on '|' handles both spellings.
                // Example: "cd||ef" becomes "cd|ef", giving "||cd" and "||ef".
                string strSplitsToConj = strTemp.Replace("||", "|");
                if (strSplitsToConj.IndexOf('|') == -1)
                {
                    strSplitsToConj = "&&" + strSplitsToConj;
                    resArrPP.Add(strSplitsToConj);
                }
                else
                {
                    // Empty pieces are not skipped on this path, so "a|" yields "||a" and a bare
                    // "||".
                    string[] strSplitsToConj2 = strSplitsToConj.Split('|');
                    foreach(string strTemp2 in strSplitsToConj2)
                    {
                        resArrPP.Add("||" + strTemp2);
                    }
                }
            }
            return resArrPP;
        }

        /// <summary>
        /// 解析的查询词parse
        /// </summary>
        /// <param name="text">要进行的解析的文本</param>
        /// <returns>解析后的一棵树，解析失败时为null</returns>
        private Text ParsingToParagraph(string text)
        {
            try
            {
                Text txt = new Text();
                // Domain is set on the Text type, not on txt, and is set before Parsing so the
                // parse runs against this instance's domain.
                Text.Domain = myDomain;
                txt.Parsing(text);
                return txt;
            }
            catch (System.Exception)
            {
                // Any parse exception becomes null; the caller then gets an empty word list for
                // the term.
                return null;
            }
        }

        /// <summary>
        /// 解析到串行化队列
        /// </summary>
        /// <param name="targetArrayList">串行化队列</param>
        /// <param name="ps">解析的文本</param>
        /// <returns></returns>
        private bool ConnetTxtToConpSerial(ArrayList targetArrayList, Connet.Parsing ps)
        {
            try
            {
                // Walks the parse tree depth-first. Text, Paragraph and SentGroup nodes are
                // recursed into, and only Sentence members are collected, in document order.
                foreach (object member in ps.Member)
                {
                    if (member is Text || member is Paragraph || member is SentGroup)
                    {
                        ConnetTxtToConpSerial(targetArrayList, (Connet.Parsing)member);    //递归
                    }
                    else if (member is Sentence)
                    {
                        for (int index = 0; index < ((Sentence)member).Member.Count; index++)
                        {
                            // A word is skipped when its ToString text is a key in
                            // Utilities.emptyWordHashTb. Contains removes repeats already in the
                            // target list, including ones from earlier sentences.
                            if (!Utilities.emptyWordHashTb.ContainsKey(((Sentence)member).Member[index].ToString()))
                            {
                                if (!targetArrayList.Contains(((Sentence)member).Member[index]))
                                {
                                    targetArrayList.Add(((Sentence)member).Member[index]);
                                }
                            }
                        }

                    }
                }
                return true;
            }
            catch (System.Exception)
            {
                // On an exception, entries added before the failure stay in targetArrayList.
                return false;
            }

        }

        /// <summary>
        /// 获取扩展的列表
        /// </summary>
        /// <param name="obj">等待扩展的对象，可能是实体词，也可能是字符串</param>
        /// <returns>扩展后的链表</returns>
        private ArrayList GetExpandedList(object obj)
        {
            ArrayList expandedList = new ArrayList();
            // A phrase yields, for each meaning, that concept and its knowledge nodes tagged
            // "DIR", then each synonym concept and its nodes tagged "SYS". Example: a meaning with
            // two nodes and one synonym with one node gives [Conp DIR, KN DIR, KN DIR, Conp SYS,
            // KN SYS].
            if (obj is Phrase)
            {
                foreach (Concept cp in ((Phrase)obj).Meaning)
                {
                    ExpandedConp expTemp = new ExpandedConp();
                    expTemp.coreCp = cp;
                    expTemp.Level = "DIR";
                    expandedList.Add(expTemp);
                   
                    ArrayList knList = GetAssocKnowNodeList(cp, myDomain);
                    foreach (Connet.KnowNode kn in knList)
                    {
                        ExpandedKnowNode knExpTemp = new ExpandedKnowNode();
                        knExpTemp.corKnode = kn;
                        knExpTemp.Level = "DIR";
                        expandedList.Add(knExpTemp);
                    }

                    ArrayList cpList = GetThesaurusConp(cp);
                    //设定各个结点的层次只是都是sys
                    foreach (Concept css in cpList)
                    {
                        ExpandedConp cpexpTemp = new ExpandedConp();
                        cpexpTemp.coreCp = css;
                        cpexpTemp.Level = "SYS";
                        expandedList.Add(cpexpTemp);
                        ArrayList knList2 = GetAssocKnowNodeList(css, myDomain);
                        foreach (Connet.KnowNode kn in knList2)
                        {
                            ExpandedKnowNode knExpTemp = new ExpandedKnowNode();
                            knExpTemp.corKnode = kn;
                            knExpTemp.Level = "SYS";
                            expandedList.Add(knExpTemp);
                        }
                    }
                }
            }
            else
            {
                // Non-phrase words are kept only as text. GetEpNodesAfterLogicProcess later
                // removes them, along with the concepts, so they add no nodes.
                expandedList.Add(obj.ToString());
            }
            return expandedList;
        }

        /// <summary>
        /// 获得同义词测列表，包含一种语义的各个同义词
        /// </summary>
        /// <param name="cp">一种语义</param>
        /// <returns>获取到的背扩展的内容</returns>
        private ArrayList GetThesaurusConp(Concept cp)
        {
            ArrayList ret = new ArrayList();
            // With no thesaurus, or no entry for cp in it, the result is empty.
            if (cp.Thesaurus != null)
            {
                SynonItem itemMain = cp.Thesaurus.GetSynItem(cp);
                if (itemMain != null)
                {
                    // If cp's own entry is the main one, every other entry marked IsSynon is
                    // returned.
                    if (itemMain.Main)
                    {
                        foreach (SynonItem sitem in cp.Thesaurus.SynonList)
                        {
                            if (!((Meaning)sitem.Concept).Equals(cp))
                            {
                                if (sitem.IsSynon)
                                {
                                    ret.Add(sitem.Concept);
                                }
                            }
                        }
                    }
                    else
                    {
                        // If cp is not the main entry, other main entries are returned only when
                        // cp's own entry is IsSynon. Other non-main entries are returned when they
                        // themselves are IsSynon. cp itself is always excluded.
                        foreach (SynonItem sitem in cp.Thesaurus.SynonList)
                        {
                            if (!((Meaning)sitem.Concept).Equals(cp))
                            {
                                if (sitem.Main)
                                {
                                    if (itemMain.IsSynon)
                                    {
                                        ret.Add(sitem.Concept);
                                    }
                                }
                                else if (sitem.IsSynon)
                                {
                                    ret.Add(sitem.Concept);
                                }
                            }
                        }
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// 得到领域中与该语义相关的所有知识树节点的列表
        /// </summary>
        /// <param name="mn">同义词语义</param>
        /// <param name="myDomain">目前所在的领域</param>
        /// <returns>相关知识树节点的列表</returns>
        private ArrayList GetAssocKnowNodeList(Meaning mn, Domain myDomain)
        {
            ArrayList returnList = new ArrayList();
            // Searches through this.myDomain, the field. The callers pass that same field as the
            // parameter, so both refer to the same domain.
            foreach (KnowTree kt in this.myDomain.KnowTreeList)
            {
                // Trees whose Comment contains "支撑知识树" are left out of the search.
                if (kt.Comment.Contains("支撑知识树"))
                {
                    continue;//不检索支撑知识树
                }
                ArrayList array = new ArrayList();
                kt.GetAssocKnowNode(mn, array);
                if (array.Count > 0)
                {
                    returnList.AddRange(array);
                }
            }
           
            return returnList;
        }
        /// <summary>
        /// 比较两个结点的关系
        /// </summary>
        /// <param name="kn1">结点1</param>
        /// <param name="kn2">结点2</param>
        /// <returns>0－不相关，1－相等，2－前者属于后者，3－后者属于前者</returns>
        private int RelationshipOfKnowNodes(KnowNode kn1, KnowNode kn2)
        {
            // Nodes in trees with different names are unrelated even if their serials match.
            if (kn1.KnowTree.TreeName != kn2.KnowTree.TreeName) return 0;
            if (kn1.Serial == kn2.Serial) return 1;
            // The test is a plain string-prefix check on Serial. Example: kn1 "0102" with kn2 "01"
            // gives 2; the reverse order gives 3; "0102" with "02" gives 0.
            if (kn1.Serial.Length > kn2.Serial.Length)
            {
                if (kn1.Serial.Substring(0, kn2.Serial.Length) == kn2.Serial) return 2;
            }
            if (kn1.Serial.Length < kn2.Serial.Length)
            {
                if (kn2.Serial.Substring(0, kn1.Serial.Length) == kn1.Serial) return 3;
            }
            return 0;
        }

        /// <summary>
        /// 为检索到的各节点加逻辑关系
        /// </summary>
        /// <param name="expandedListTg">已合并的节点集合</param>
        /// <param name="expandedList">待合并的节点集合</param>
        /// <param name="bAdd">逻辑类型是&&还是||</param>
        /// <returns></returns>
        private ArrayList CombindByLogic(ArrayList expandedListTg, ArrayList expandedList, bool bAdd)
        {
            // OR appends into expandedListTg itself and returns that same list, so the caller's
            // running list and the seed inside the collection both grow.
            if (!bAdd)
            {
                expandedListTg.AddRange(expandedList);
                return expandedListTg;
            }
            ArrayList ret = new ArrayList();
            //先去掉那些不同节点的情况，
            for (int i = 0; i < expandedListTg.Count;i++ )
            {
                ExpandedKnowNode kn1 = (ExpandedKnowNode)expandedListTg[i];
                for (int j = 0; j < expandedList.Count; j++)
                {
                    ExpandedKnowNode kn2 = (ExpandedKnowNode)expandedList[j];
                    switch (RelationshipOfKnowNodes(kn1.corKnode, kn2.corKnode))
                    {
                        case 0:
                            break;
                        case 1:
                            ret.Insert(ret.Count, kn1);
                            break;
                        case 2:
                            ret.Insert(ret.Count, kn1);
                            break;
                        case 3:
                            ret.Insert(ret.Count, kn2);
                            break;
                    }
                }
            }
            //再去掉同一节点的情况
            for (int i = 0; i < ret.Count - 1; i++)
            {
                for (int j = i + 1; j < ret.Count; j++)
                {
                    ExpandedKnowNode kn1 = (ExpandedKnowNode)ret[i];
                    ExpandedKnowNode kn2 = (ExpandedKnowNode)ret[j];
                    if (RelationshipOfKnowNodes(kn1.corKnode, kn2.corKnode) == 1)
                    {
                        ret.RemoveAt(j); j--;
                    }
                }
            }
            return ret;
        }
        #endregion
    }
}
