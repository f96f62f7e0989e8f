/*
 * Checks whether a node's attribute named after a knowledge tree holds a value that mentions one
 * of the nodes gathered from the restriction node. The constructor stores that node.
 * StatisfyRestriction first picks the value of the attribute whose name equals the node's tree
 * name, then searches it for the names of the nodes that Utilities.GetAllChildrenOfKnowNode
 * returns; ShowAttriRes lists those same names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Connet;
using CYREZO.Utility;

namespace CYREZO.Query
{
    public class SupportTreeRestriction : AttriRestriction
    {
        private KnowNode supKnowTreeRestriction;
        public SupportTreeRestriction(KnowNode kn)
        {
            this.supKnowTreeRestriction = kn;
        }
        /// <summary>
        /// 判断属性是否属于相应的知识树，且满足知识树下的属性，如传输技术类：支持：TCP/IP，
        /// 则支持的值必须在TCP/IP以及其子知识节点中
        /// </summary>
        /// <param name="kn"></param>
        /// <returns></returns>
        public override bool StatisfyRestriction(KnowNode kn)
        {
            if (kn.Attributes.Count < 1)
                return false;
            Object o = null;
            foreach (Connet.Attribute attri in kn.Attributes)
            {
                if (attri.AttrName != null)
                {
                    ArrayList attrNameList = Utilities.GetObjString(attri.AttrName);
                    foreach (string attrName in attrNameList)
                    {
                        // Names are compared ignoring case and surrounding spaces; there is no
                        // break, so when several attributes match, the value of the last one is
                        // used.
                        if (attrName.Trim().ToLower() == this.supKnowTreeRestriction.KnowTree.TreeName.ToLower().Trim())
                            o = attri.AttrValue;
                    }
 
                }
            }
            // No attribute named after the tree means no match.
            if (o == null)
                return false;
            ArrayList attrChildrenList = Utilities.GetAllChildrenOfKnowNode(this.supKnowTreeRestriction);
            ArrayList attriValList = Utilities.GetObjString(o);
            bool flag = false;
            foreach (KnowNode childKn in attrChildrenList)
            {
                // Only the node name is lower-cased and trimmed; the attribute values are compared
                // as GetObjString returns them.
                string knName = childKn.Name.ToLower().Trim();
                foreach (string attriVal in attriValList)
                {
                    // The break only leaves the value loop; the outer loop still visits the
                    // remaining nodes, though the result stays true.
                    if (attriVal.Contains(knName))
                    {
                        flag = true;
                        break;
                    }
                }
            }
            return flag;
        }
        public override String ShowAttriRes()
        {
            // With no direct children, only the node's own name is shown; otherwise the gathered
            // names follow it in brackets, separated by |, as in 范围：X[A|B].
            if (supKnowTreeRestriction.Children.Count > 0)
            {
                StringBuilder childStr = new StringBuilder(10);
                childStr.Append("[");
                ArrayList array = Utilities.GetAllChildrenOfKnowNode(supKnowTreeRestriction);
                foreach (KnowNode childKn in array)
                {
                    childStr.Append(childKn.Name);
                    childStr.Append("|");
                }
                childStr.Remove(childStr.Length - 1, 1);
                childStr.Append("]");
                return "属性：" + this.supKnowTreeRestriction.KnowTree.TreeName + "，范围："+this.supKnowTreeRestriction.Name+childStr.ToString();
            }
            else
                return "属性：" + this.supKnowTreeRestriction.KnowTree.TreeName + "，范围：" + this.supKnowTreeRestriction.Name;
        }
    }
}
