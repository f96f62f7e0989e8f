/*
 * Holds per-node data for the knowledge node index: the node itself, its corpus count and a
 * KnowNodeToFile object used to reach that node's file.
 */
namespace CYREZO.KnowNodeIndex
{
    //存放知识节点信息的类
    public class KnowNodeInfos
    {
        private Connet.KnowNode _Node;     //知识节点
        private int _FileCount;            //该知识节点的语料数目
        private KnowNodeToFile _FilePointer;   //访问该知识节点文件的指针
        /// <summary>
        /// The constructor sets nothing, so Node and FilePointer stay null and FileCount stays 0
        /// until callers fill them through the setters.
        /// </summary>
        public KnowNodeInfos()
        {
        }

        public Connet.KnowNode Node
        {
            get { return _Node; }
            set { _Node = value; }
        }

        public int FileCount
        {
            get { return _FileCount; }
            set { _FileCount = value; }
        }

        public KnowNodeToFile FilePointer
        {
            get { return _FilePointer; }
            set { _FilePointer = value; }
        }

       
    }
}
