/*
 * Turns a price range plus a range word into widened bounds, then tests whether a node's price
 * attribute falls within them. The constructor computes moneyLow and moneyHigh once through
 * GetLowMoney and GetHighMoney. StatisfyRestriction compares against those stored bounds, and
 * ShowAttriRes prints them. The logic string is only stored and exposed through its property.
 */
using System;
using Connet;

namespace CYREZO.Query
{
    public class MoneyRestriction : AttriRestriction
    {
        private string logic;
        private Double moneyLow;
        private Double moneyHigh;
        #region property
        public string Logic
        {
            get { return logic; }
        }
        public Double MoneyLow
        {
            get { return moneyLow; }
        }
        public Double MoneyHigh
        {
            get { return moneyHigh; }
        }
        #endregion
        public MoneyRestriction(double low, double high, string type, string logic)
        {
            moneyLow = GetLowMoney(low, high, type);
            moneyHigh = GetHighMoney(low, high, type);
            this.logic = logic;
        }
        /// <summary>
        /// Lower bound by range word: an empty word lowers it by 10%, 上下 and 左右 by 20%, and 大约 and
        /// 之间 keep low as given; for low 1000 and 左右 this gives 800. Any other word yields -1.
        /// </summary>
        private double GetLowMoney(double low, double high, string type)
        {
            double money = -1;
            switch (type)
            {
                case "": money = low - 0.1*low; break;
                case "上下": money = low - 0.2 * low; break;
                case "左右": money = low - 0.2 * low; break;
                case "大约": money = low; break;
                case "之间": money = low; break;
            }
            return money;
        }
        /// <summary>
        /// Upper bound: an empty word adds 10%, 上下 and 左右 add 30%, 大约 adds 20%, and 之间 keeps high;
        /// for high 1000 and 左右 this gives 1300. Any other word yields -1.
        /// </summary>
        private double GetHighMoney(double low, double high, string type)
        {
            double money = -1;
            switch (type)
            {
                case "": money = high+0.1*high; break;
                case "上下": money = high + 0.3 * high; break;
                case "左右": money = high + 0.3 * high; break;
                case "大约": money = high + 0.2 * high; break;
                case "之间": money = high; break;
            }
            return money;
        }
        /// <summary>
        /// 判断是否满足金钱的约束
        /// </summary>
        /// <param name="kn"></param>
        /// <returns></returns>
        public  override bool StatisfyRestriction(KnowNode kn)
        {
            if (kn.Attributes.Count < 1)
                return false;
            bool flag = false; 
            foreach (Connet.Attribute attri in kn.Attributes)
            {
                // Only an attribute whose name text, trimmed, equals 价格_1 is checked; all others
                // are skipped.
                if (attri.AttrName == null || !attri.AttrName.ToString().Trim().Equals("价格_1"))//名字不满足
                    continue;
                // A price attribute with no value ends the search with false, even if a later
                // attribute would match.
                if (attri.AttrValue == null)
                    return false;
                double money = Convert.ToDouble(attri.AttrValue);
                // Both bounds are inclusive: with bounds 800 and 1300, prices 800 and 1300 both
                // match.
                if (money <= moneyHigh && money >= moneyLow)//满足约束条件
                {
                    flag = true;
                    break;
                }
            }
            return flag;
        }
        public override String ShowAttriRes()
        {
            return "属性：价格，范围：" + moneyLow.ToString() + "-" + moneyHigh.ToString();
        }
    }
}
