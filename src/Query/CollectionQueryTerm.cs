/*
 * Groups SingleQueryTerm items and reports their summed weight, so a collection can stand where
 * any AbsQueryTerm weight is expected.
 */
using System.Collections;
namespace CYREZO.Query
{
	public class CollectionQueryTerm : AbsQueryTerm
	{
		private System.Collections.ArrayList _queryTermList = new System.Collections.ArrayList();
		public System.Collections.ArrayList queryTermList 
		{
			get 
			{
				return _queryTermList;
			}
		}
		public bool Add (SingleQueryTerm singleQueryTerm)
		{
			try
			{
				this._queryTermList.Add (singleQueryTerm);
				return true;
			}
			catch
			{
				return false;
			}
		}
		public override double    getWeight()
		{
			double weight = 0.0;
            // An empty list gives 0.0. The foreach casts each item to SingleQueryTerm, so any
            // other object placed through queryTermList throws here.
            foreach (SingleQueryTerm term in this._queryTermList)
			{
				weight+=term.getWeight();
			}
			return weight;
		}
	}
}
