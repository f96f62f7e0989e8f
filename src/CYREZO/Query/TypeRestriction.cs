/*
 * Matches a node whose 型号 attribute value, as text, equals the given model string, and renders
 * that restriction as text.
 */
using System;
using Connet;

namespace CYREZO.Query
{
    public class TypeRestriction:AttriRestriction
    {
        private string type;
        public TypeRestriction(string type)
        {
            this.type = type;
        }
        /// <summary>
        /// 判断是否满足型号约束条件
        /// </summary>
        /// <param name="kn"></param>
        /// <returns></returns>
        public override bool StatisfyRestriction(KnowNode kn)
        {
            if (kn.Attributes.Count < 1)
                return false;
            bool flag = false;
            foreach (Connet.Attribute attri in kn.Attributes)
            {
                // Only attributes whose name is a Concept with ConcName 型号 count; names of any
                // other type are skipped.
                if (!(attri.AttrName is Concept))//名字不满足
                    continue;
                if (!(((Concept)(attri.AttrName)).ConcName == "型号"))
                    continue;
                // A 型号 attribute with no value ends the search with false.
                if (attri.AttrValue == null)
                    return false;
                // String.Equals is an exact ordinal comparison, with no trimming or case folding.
                if (attri.AttrValue.ToString().Equals(type))
                {
                    flag = true;
                    break;
                }
            }
            return flag;
        }
        public override String ShowAttriRes()
        {
            return "属性：型号；范围：" + type;
        }
    }
}
