using Connet;

namespace CYREZO.Query
{
	/// <summary>
	/// 属性限制条件
	/// </summary>
	public abstract class AttriRestriction
	{
		/// <summary>
		/// 属性限制条件的判断函数
		/// </summary>
		/// <param name="kn"></param>
		/// <returns></returns>
		public abstract bool StatisfyRestriction(KnowNode kn);

		/// <summary>
		/// Every concrete subclass must supply its own text for this restriction.
		/// </summary>
		public abstract string ShowAttriRes();
	}
}
