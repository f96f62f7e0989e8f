/*
 * Holds a concept name, a serial and a weight, set once in the constructor. getWeight and the
 * weight property return the same stored value, which CollectionQueryTerm adds up.
 */
namespace CYREZO.Query
{
	public class SingleQueryTerm : AbsQueryTerm
	{
		private string _concept;
		private string _serial;
		private double _weight;
		public override double getWeight()
		{
			return this._weight;
		}
		public SingleQueryTerm(string conceptName, string serial, double weight)
		{
			this._concept = conceptName;
			this._serial = serial;
			this._weight = weight;
		}
		public string conceptName
		{
			get
			{
				return this._concept;
			}
		}
		public string serialNum
		{
			get
			{
				return this._serial;
			}
		}
		public double weight
		{
			get
			{
				return this._weight;
			}
		}
	}
}
