namespace CYREZO.Query
{
	/// <summary>
	/// Summary description for ExpandedKnowNode.
	/// </summary>
	public class ExpandedKnowNode
	{
		/// <summary>
		/// Knowledge node an expanded entry is built from, with its level as text.
		/// </summary>
		public Connet.KnowNode corKnode;
		public string Level;
		public ExpandedKnowNode()
		{
			
		}
	}
}
