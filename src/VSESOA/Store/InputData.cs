namespace VSESOA.Store
{
	/// <summary>
	/// InputData 的摘要说明。
	/// </summary>
	public class InputData
	{
		/// <summary>
		/// Only a parameterless constructor; the class holds no state.
		/// </summary>
		public InputData()
		{			
		}
	}
}
