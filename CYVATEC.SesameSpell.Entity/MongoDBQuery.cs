/*
 * Turns filter descriptors into legacy MongoDB driver IMongoQuery objects. Each descriptor holds a
 * field name, operator text, value and a joining word. The single-item overload converts the value
 * to a BsonValue and maps the operator string to one Query builder call. The list overload runs
 * each descriptor through it and sorts the results by Requirement into an AND group and an OR
 * group. It then combines the two groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson;
using MongoDB.Driver.Builders;
using MongoDB.Driver;

namespace CYVATEC.SesameSpell.Entity
{
    public class MongoDBQuery
    {
        /// <summary>
        /// 字段名
        /// </summary>
        public string Fields { get; set; }
        /// <summary>
        /// 操作符
        /// </summary>
        public string Operate { get; set; }
        /// <summary>
        /// 字段值
        /// </summary>
        public Object Vlaue { get; set; }
        /// <summary>
        /// 条件
        /// </summary>
        public string Requirement { get; set; }
        /// <summary>
        /// 执行条件
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static IMongoQuery MongoDBQueryData(MongoDBQuery info)
        {
            IMongoQuery querys = null;
            string[] splitVlaue = null;
            List<BsonValue> splitVlaueLists = null;
            // The value is converted once up front and may be replaced by the two checks below;
            // every operator except Exists reads only VlaueBson.
            BsonValue VlaueBson = BsonValue.Create(info.Vlaue);
            List<IMongoQuery> mores = new List<IMongoQuery>();
            if (info.Fields == "_id")
            {
                // For "_id" the value's text is parsed as an ObjectId so it can match stored ids;
                // text that ObjectId.Parse cannot read fails here instead of producing a query.
                VlaueBson = ObjectId.Parse(info.Vlaue.ToString());
            }
            // This runs after the _id step, so a null value reaches the comparison operators as
            // BSON null.
            if (info.Vlaue == null)
            {
                VlaueBson = BsonNull.Value;
            }
            // Operator matching is exact and case-sensitive, so "In" matches but "in" does not;
            // any unmatched operator reaches default and the method returns null.
            switch (info.Operate)
            {
                #region
                case "=":
                    querys = Query.EQ(info.Fields, VlaueBson);
                    break;
                case "Exists":
                    querys = Query.Exists(info.Fields);
                    break;
                case ">":
                    querys = Query.GT(info.Fields, VlaueBson);
                    break;
                case ">=":
                    querys = Query.GTE(info.Fields, VlaueBson);
                    break;
                case "In":
                    // In expects a comma-separated string: "1,2,3" becomes three string values
                    // "1", "2" and "3", none converted to numbers, and spaces after commas stay
                    // part of each piece.
                    splitVlaue = VlaueBson.ToString().Split(',');
                    splitVlaueLists = new List<BsonValue>();
                    foreach (string item in splitVlaue)
                    {
                        splitVlaueLists.Add(item);
                    }
                    querys = Query.In(info.Fields, splitVlaueLists);
                    break;
                case "<":
                    querys = Query.LT(info.Fields, VlaueBson);
                    break;
                case "<=":
                    querys = Query.LTE(info.Fields, VlaueBson);
                    break;
                case "<>":
                    querys = Query.NE(info.Fields, VlaueBson);
                    break;
                case "NotIn":
                    // The value is split as for In, but the pieces are used for exclusion.
                    splitVlaue = VlaueBson.ToString().Split(',');
                    splitVlaueLists = new List<BsonValue>();
                    foreach (string item in splitVlaue)
                    {
                        splitVlaueLists.Add(item);
                    }
                    querys = Query.NotIn(info.Fields, splitVlaueLists);
                    break;
                //正则表达式
                case "like":
                    // The value's text is used as a regular expression pattern, so "abc" matches
                    // any field text containing abc; regex characters in it are not escaped.
                    querys = Query.Matches(info.Fields, VlaueBson.ToString());
                    break;
                case "Or":
                    #region
                    // mores is filled only here, and with a single regex clause, so this Or
                    // filters the same documents as "like".
                    mores.Add(Query.Matches(info.Fields, VlaueBson.ToString()));
                    querys = Query.Or(mores);
                    #endregion
                    break;
                #endregion
                default:
                    break;
            }
            return querys;
        }

        /// <summary>
        /// 执行条件
        /// </summary>
        /// <param name="queryList"></param>
        /// <returns></returns>
        public static IMongoQuery MongoDBQueryData(IList<MongoDBQuery> queryList)
        {
            IMongoQuery querys = Query.Null;
            List<IMongoQuery> andList = new List<IMongoQuery>();
            List<IMongoQuery> orList = new List<IMongoQuery>();

            foreach (MongoDBQuery item in queryList)
            {
                // Only "and", in any letter case, joins the AND group; any other text, such as
                // "or" or "", puts the item in the OR group.
                if (item.Requirement.ToLower() == "and")
                {
                    andList.Add(MongoDBQueryData(item));
                }
                else
                {
                    orList.Add(MongoDBQueryData(item));
                }

            }
            // The result is all AND conditions plus at least one OR condition. For example, "a
            // and, b or, c or" gives a AND (b OR c). No condition at all gives Query.Null (all).
            if (andList.Count > 0 && orList.Count > 0)
                querys = Query.And(
                    new IMongoQuery[]
                    {
                         Query.And(andList),
                         Query.Or(orList)
                    }
                    );
            else if (andList.Count > 0 && orList.Count <= 0)
                querys = Query.And(andList);
            else if (orList.Count > 0)
                querys = Query.Or(orList);
            // The order of items in queryList changes only the order of clauses inside each group,
            // not which group an item joins.
            return querys;
        }
    }
}
