namespace CYREZO.Query
{
	/// <summary>
	/// Summary description for ExpandedConp.
	/// </summary>
	public class ExpandedConp
	{
		/// <summary>
		/// Concept an expanded entry is built from, with its level as text.
		/// </summary>
		public Connet.Concept coreCp;
		public string Level;
		public ExpandedConp()
		{
		
		}
	}
}
