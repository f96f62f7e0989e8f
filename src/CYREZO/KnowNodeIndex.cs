/*
 * Builds an in-memory inverted map from category nodes to the files that mention them.
 * AddDocument(int) looks the file's location up in filesTable, has Parser extract its text, runs
 * Categorization over that text, and files each resulting CateToken under its Node as a
 * FileKnowNode posting, growing one singly linked chain per node. SortTable gathers the chain
 * heads into an array and hands it to QuickSort. KnowNodeToFile is a separate linked record
 * pairing a file id with a float score.
 */
using System;
using System.Collections;
using System.IO;
using CYREZO.Parsing;
using System.Data.SqlClient;



using CYREZO.SemCategorization;
using Lucene.Net.Index;
using Lucene.Net.Documents;
using Lucene.Net.Analysis;
using Lucene.Net.Search;





namespace CYREZO.KnowNodeIndex
{
	/// <summary>
	/// Indexer for KnowNodeInfo.
	/// </summary>
    public class KnowNodeIndex
    {
        /// <summary>
        /// Key is a CateToken's Node and value is the head FileKnowNode of that node's chain; the
        /// Synchronized wrapper makes each single operation take the table's lock.
        /// </summary>
        Hashtable nodesTable=Hashtable.Synchronized(new Hashtable());
        /// <summary>
        /// Maps a file id, boxed as an int key, to the location that AddDocument(int) passes to
        /// Parser.Parse.
        /// </summary>
        Hashtable filesTable=new Hashtable();
        public KnowNodeIndex()
        {
            nodesTable.Clear();            
        }
        public KnowNodeIndex(bool bIncrement)
        {
            nodesTable.Clear();           
        }
         public void AddDocument(FileInfo fi)
        {
            
        }

        public void AddDocument(string strContent)
        {
            
        }
        public void AddDocument(int fileId)
        {
            
            string fUrl=(string)filesTable[fileId];
            string content=Parser.Parse(fUrl);
            TextReader reader = new StringReader(content); 
            Categorization _categorization=new Categorization(null,reader);

            // One posting is added per token, so a node that occurs in several tokens of the same
            // file gets several postings for that file.
            foreach (CateToken cateToken in _categorization.Results())
            {
                if(nodesTable.Contains(cateToken.Node))
                {
                    FileKnowNode temp=(FileKnowNode)nodesTable[cateToken.Node];
                    // New postings go right after the head, so the head stays the first posting
                    // ever added and the rest run newest first: adding files 1, 2 and 3 for one
                    // node gives 1 → 3 → 2.
                    temp.SetNext(new FileKnowNode(fileId,cateToken,temp.Next()));
                }
                else
                {
                    FileKnowNode fkn=new FileKnowNode(fileId,cateToken);
                    nodesTable.Add(cateToken.Node,fkn);
                }
               
            }
            
        }
        private void SortTable()
        {
            // The array is sized from Count and filled in the Hashtable's own enumeration order,
            // which is unspecified; an empty table gives a zero-length array and QuickSort
            // receives lo 0 and hi -1.
            FileKnowNode[] nodes=new FileKnowNode[nodesTable.Count];
            IEnumerator fkns=nodesTable.Values.GetEnumerator();
            int i=0;
            while(fkns.MoveNext())
            {
                nodes[i]=(FileKnowNode)fkns.Current;
                i++;
            }
                QuickSort(nodes,0,nodes.Length-1);
        }

        private void QuickSort(FileKnowNode[] postings,int lo,int hi)                                                   
        {
        }
        

        private bool Close()
        {
            return false;
        }
        public void Open()
        {

        }

        public bool Save()
        {
            return false;
        }    
    }
   
    
	/// <summary>
	/// A posting in a per-node chain, holding the source file, the matching token and the next
	/// posting; the fields are public and are also reachable through Next and SetNext.
	/// </summary>
	public sealed class FileKnowNode
	{
		public int fileId;
		public CateToken cateToken;
		public FileKnowNode next;
        public FileKnowNode(int fId):this(fId,null,null)
        {
        }
        public FileKnowNode(int fId, CateToken token) : this(fId, token, null)
		{}

        public FileKnowNode(int fId, CateToken token, FileKnowNode next)
		{
			fileId = fId;
			cateToken = token;
			this.next = next;
		}

       public FileKnowNode Next() {
           return next;
       }

       public void SetNext(FileKnowNode next) {
           this.next = next;
       }



	}

    /// <summary>
    /// A linked record of a file id and a float score whose properties read and write the backing
    /// fields with no checks.
    /// </summary>
    public class KnowNodeToFile
    {
        private int _FileId;
        private float _Score;
        private KnowNodeToFile _Next;

        public KnowNodeToFile()
        { }

        public int FileId
        {
            get
            {
                return _FileId;
            }
            set
            {
                this._FileId = value;
            }
        }
        public float Score
        {
            get
            {
                return _Score;
            }
            set
            {
                this._Score = value;
            }
        }
        public KnowNodeToFile Next
        {
            get
            {
                return _Next;
            }
            set
            {
                this._Next = value;
            }
        }
    }
}
