/*
 * AddProduct forwards a product document to InvertDocument, whose body is empty.
 */
using System;

namespace CYREZO.Index
{
	public class ProductWriter
	{
		public ProductWriter()
		{
		}

		public void AddProduct(CYREZO.Documents.Document prd)
		{
			InvertDocument(prd);
		}

		public void InvertDocument(CYREZO.Documents.Document prd)
		{
		}
	}
}
