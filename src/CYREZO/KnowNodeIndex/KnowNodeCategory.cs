/*
 * Declares a class whose constructor and DBCategory method have empty bodies, so calling
 * DBCategory does nothing.
 */
using VSESOA.Index;
using Connet;
using System.Data.SqlClient;

namespace CYREZO.KnowNodeIndex
{
    public class KnowNodeCategory
    {
        public KnowNodeCategory()
        { }

        /// <summary>
        /// 知识本体作分类
        /// </summary>
        public void DBCategory()
        {
           
         }
    }
}
