/*
 * Holds plain value types for query handling. StaticInfo's fields start at year 1 or -1 to mark a
 * value not yet set, and StaticInfoMobil holds three public lists. Money turns a low and a high
 * amount plus a qualifier word into a numeric range when it is constructed.
 */
using System;
using System.Collections;
using Connet;
using VSESOA.Index;
using VSESOA.Store;
using System.Data.SqlClient;

namespace CYREZO.Query
{
    public class StaticInfo
    {
        //属性间会有优先级		
        private DateTime _time = new DateTime(1, 1, 1); //时间
        /// <summary>
        /// A TimeTour equal to new DateTime(1, 1, 1), which is DateTime.MinValue, means no time was
        /// given.
        /// </summary>
        public DateTime TimeTour
        {
            get { return _time; }
            set { _time = value; }
        }
        /// <summary>
        /// A value of -1 marks an unset price, and the day and person counts below use -1 the same
        /// way.
        /// </summary>
        private double _price = -1; //价格
        public double Price
        {
            get { return _price; }
            set { _price = value; }
        }
        private int _daysCount = -1; //旅游天数
        public int DaysTour
        {
            get { return _daysCount; }
            set { _daysCount = value; }
        }
        private int _menCount = -1; //旅游人数 
        public int MenCout
        {
            get { return _menCount; }
            set { _menCount = value; }
        }
    }

    public class StaticInfoMobil
    {
        public ArrayList MoneyList = new ArrayList();//保存价格范围
        public ArrayList TypeList = new ArrayList();//保存类型
        public ArrayList ColorList = new ArrayList();//保存颜色
    }

    public class Money
    {
        private String logic; //金额逻辑
        public String Logic
        {
            get { return logic; }
        }
        private double moneyLow; //金额下限
        public double MoneyLow
        {
            get { return moneyLow; }
        }
        private double moneyHigh; //金额上限
        public double MoneyHigh
        {
            get { return moneyHigh; }
        }
        /// <summary>
        /// The two bounds are computed independently: the low bound uses only low and the high
        /// bound uses only high, each scaled according to the qualifier in type.
        /// </summary>
        public Money(double low, double high, String type, String logic)
        {
            moneyLow = GetLowMoney(low, high, type);
            moneyHigh = GetHighMoney(low, high, type);
            this.logic = logic;
        }
        
        //计算范围低点
        private double GetLowMoney(double low, double high, String type)
        {
            // For any type not listed, mlow stays -1. Example with low 1000: "" gives 900, "上下" or
            // "左右" give 800, and "大约" or "之间" give 1000.
            double mlow = -1;
            switch (type)
            {
                case "":
                     mlow= low - 0.1 * low;
                     break;
                case "上下":
                      mlow = low - 0.2 * low;
                      break;
                case "左右":
                      mlow = low - 0.2 * low;
                      break;
                case "大约":
                      mlow = low;
                      break;
                case "之间":
                      mlow = low;
                      break;
                
            }
            return mlow;
        }
        //计算范围高点
        private double GetHighMoney(double low, double high, String type)
        {
            // For any type not listed, mhigh stays -1. Example with high 1000: "" gives 1100, "上下"
            // or "左右" give 1300, "大约" gives 1200 and "之间" gives 1000, so widened ranges stretch
            // further upward than downward.
            double mhigh = -1;
            switch (type)
            {
                case "":
                    mhigh = high + 0.1 * high;
                    break;
                case "上下":
                    mhigh = high + 0.3 * high;
                    break;
                case "左右":
                    mhigh = high + 0.3 * high;
                    break;
                case "大约":
                    mhigh = high + 0.2 * high;
                    break;
                case "之间":
                    mhigh = high;
                    break;

            }
            return mhigh;
        }   
    }
}
