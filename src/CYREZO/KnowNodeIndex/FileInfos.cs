/*
 * Pairs a file id with a KnowNode and a float weight. Three non-generic IComparer classes order
 * such pairs ascending by node Serial, by weight, or by file id, for use with ArrayList.Sort.
 */
using System;
using System.Collections.Generic;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Analysis; 

using Lucene.Net.Search;

using System.Data.Common;
using Connet ;
using CYREZO.Index ;
using System.Collections ;
using CYREZO.SemCategorization ;


//分类的时候顺便得出知识节点的信息
namespace CYREZO.KnowNodeIndex
{
    public class FileInfos
    {
        private int _FileId;
        private KnowNode _KNode;
        private float _fWeight;
        /// <summary>
        /// The weight is assigned through the fWeight property setter, which writes _fWeight.
        /// </summary>
        public FileInfos(int fileId, KnowNode node,float weight)
        {
            _FileId = fileId;
            _KNode = node;
            fWeight = weight;
        }
        public int FileId
        {
            get { return _FileId; }
            set { _FileId = value; }
        }
        public KnowNode KNode
        {
            get { return _KNode; }
            set { _KNode = value; }
        }
        public float fWeight
        {
            get { return _fWeight; }
            set { _fWeight = value; }
        }
    }
    /// <summary>
    /// 按照FileInfo对象中的KnowNode的精确名称升序
    /// </summary>
    public class SortedByKnowNode : IComparer
    {
        /// <summary>
        /// Each comparer casts both arguments to FileInfos, so any other object type throws
        /// InvalidCastException; here a null KNode also throws NullReferenceException.
        /// </summary>
        public int Compare(object x, object y)
        {
            return ((FileInfos)x).KNode.Serial.CompareTo(((FileInfos)y).KNode.Serial);
        }
    }
    /// <summary>
    ///显著性升序
    /// </summary>
    public class SortedByRelative : IComparer
    {
        public int Compare(object x, object y)
        {
            return ((FileInfos)x).fWeight.CompareTo(((FileInfos)y).fWeight);
        }
    }
    /// <summary>
    /// Orders ascending by FileId, and equal ids compare as 0.
    /// </summary>
    public class SortedByFile : IComparer
    {
        public int Compare(object x, object y)
        {
            return ((FileInfos)x).FileId.CompareTo(((FileInfos)y).FileId);
        }
    }
}
