/*
 * Walks each field of a CYREZO document and reads its FieldData into a local; no result is
 * returned or stored.
 */
using System;
using CYREZO.Documents;

namespace CYREZO.Index
{
	/// <summary>
	/// Summary description for IndexMethod.
	/// </summary>
	public class IndexMethod
	{        
		public IndexMethod()
		{
			
		}
		
        public void InvertDocument(CYREZO.Documents.Document prd)
        {
            foreach (Field f in prd.GetFields())
            {
                Object fieldData = f.FieldData;
            }
        }
	}
}
