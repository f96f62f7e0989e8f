/*
 * Base type for query terms; each one reports a weight through getWeight.
 */
namespace CYREZO.Query
{
	public abstract class AbsQueryTerm
	{
		public abstract double getWeight();
	}
}
