/*
 * Turns a JSON string into nested dictionaries by regular-expression matching instead of a full
 * parser. Text that starts with "[" is split into brace-delimited pieces. Each piece is parsed
 * recursively, and the resulting list is stored under the single key "List". Any other text is
 * scanned for "key": value pairs. Each pair becomes an entry whose value is a list of dictionaries
 * for an array, null for the literal null, or the raw matched text for anything else.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
namespace AlveNia.Common
{
    //将Json 数据转换为 Dictionary
    public static class JsonToDictionary
    {
        public static Dictionary<string, object> ToDictionary(string JsonData)
        {
            object outpust = null;
            Dictionary<string, object> MapJson = new Dictionary<string, object>();
            //判断数据是否是集合
            if (JsonData.StartsWith("["))
            {
                //转换为集合对象
                List<Dictionary<string, object>> ListDic = new List<Dictionary<string, object>>();
                //定义正则表达式对像 取得 一集合里面所有的｛｝对像  
                MatchCollection ListObj = Regex.Matches(JsonData, @"{[\s\S]+?}");
                foreach (Match ListObjMath in ListObj)
                {
                    //递归调用数据
                    ListDic.Add(ToDictionary(ListObjMath.ToString()));
                }
                outpust = ListDic;
                MapJson.Add("List", outpust);
            }
            else
            {
                //将匹配到的数据转换成对像
                MatchCollection MathJsonData = Regex.Matches(JsonData, "\"(.+?)\": {0,1}(\\[[\\s\\S]+?\\]|null|\".+?\"|-{0,1}\\d*)");
                foreach (Match MathJsonDataSin in MathJsonData)
                {
                    try
                    {
                        if (MathJsonDataSin.Groups[2].ToString().StartsWith("["))
                        {
                            //转换为集合对象
                            List<Dictionary<string, object>> ListDic = new List<Dictionary<string, object>>();
                            //定义正则表达式对像 取得 一集合里面所有的｛｝对像  
                            MatchCollection ListObj = Regex.Matches(MathJsonDataSin.Groups[2].ToString(), @"{[\s\S]+?}");
                            foreach (Match ListObjMath in ListObj)
                            {
                                ListDic.Add(ToDictionary(ListObjMath.ToString()));
                            }
                            outpust = ListDic;
                        }
                        else if (MathJsonDataSin.Groups[2].ToString().ToLower() == "null")
                        {
                            outpust = null;
                        }
                        else
                        {
                            outpust = MathJsonDataSin.Groups[2].ToString();
                        }
                        // Dictionary.Add throws on a repeated key, and the empty catch skips that
                        // pair, so the first occurrence of a key is the one kept.
                        MapJson.Add(MathJsonDataSin.Groups[1].ToString(), outpust);
                    }
                    catch { }
                }
            }
            return MapJson;
        }
    }
}
