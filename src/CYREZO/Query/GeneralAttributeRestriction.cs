/*
 * Tests whether a knowledge node has an attribute whose value text contains a given string and
 * whose name matches one of a list of names, and renders that restriction as text.
 * StatisfyRestriction walks the node's attributes, turning both value and name into string lists
 * through Utilities.GetObjString, and stops at the first attribute that passes both checks.
 * ShowAttriRes only reads the two fields set by the constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Connet;
using CYREZO.Utility;


namespace CYREZO.Query
{
    /// <summary>
    /// 一般属性约束条件
    /// 满足条件为 当用户输入的属性值与属性名列表中的名都匹配时为真
    /// </summary>
    public class GeneralAttributeRestriction:AttriRestriction
    {
        private String value;
        /// <summary>
        /// Accepted attribute names, checked with ArrayList.Contains, so a name must be equal to a
        /// list entry, unlike the substring test used for the value.
        /// </summary>
        private ArrayList attriNameList;
        public GeneralAttributeRestriction(String value, ArrayList nameList)
        {
            this.value = value;
            attriNameList = nameList;
        }
        /// <summary>
        /// 一般属性约束
        /// </summary>
        /// <param name="kn"></param>
        /// <returns></returns>
        public override bool StatisfyRestriction(KnowNode kn)
        {
            // A node with no attributes can never match.
            if (kn.Attributes.Count < 1)
                return false;
            bool flag = false;
            foreach (Connet.Attribute attri in kn.Attributes)
            {
                //属性值必须有
                if (attri.AttrValue == null)
                {
                    continue;
                }
                //属性名必须有
                if (attri.AttrName == null)
                {
                    continue;
                }
                //查看属性值中是否包含value，一个节点的属性值可能是字符串集
                bool appereFlag = false;
                ArrayList attriValList = Utilities.GetObjString(attri.AttrValue);
                foreach (String attrVal in attriValList)
                {
                    // Substring test: with value "TCP", an attribute value "TCP/IP" passes.
                    if (attrVal.Contains(this.value))
                    {
                        appereFlag = true;
                        break;
                    }
                }
                if (!appereFlag)//属性值没有出现
                    continue;
                //查看属性名是否同属性名列表中匹配
                ArrayList attriNameList = Utilities.GetObjString(attri.AttrName);
                foreach (String attriName in attriNameList)
                {
                    // Any one of the attribute's names being in the list is enough.
                    if (this.attriNameList.Contains(attriName))
                    {
                        flag = true;
                        break;
                    }
                }

                // flag only becomes true inside the name loop, so once set it ends the search; an
                // attribute whose value matches but whose name does not leaves flag false and the
                // next attribute is tried.
                if (flag)
                    break;
            }
            return flag;
        }
        public override String ShowAttriRes()
        {
            StringBuilder str = new StringBuilder(10);
            str.Append("属性值：");
            str.Append(value);
            str.Append("，可能属性名：");
            foreach (String attri in attriNameList)
            {
                str.Append(attri);
                str.Append(",");
            }
            // Drops the comma appended after the last name.
            str.Remove(str.Length - 1, 1);
            return str.ToString();
        }
    }
}
