/*
 * Builds the continent and country lists for the phone area-code picker from two fixed string
 * tables. Each row holds a Chinese and an English name. NameColumn reads CultureHelper.lang on
 * every call, so lists built after a language change follow the new language. Country rows point
 * to their continent by its index in the continent table.
 */
using System.Collections.Generic;

namespace ixvatro.component
{
    /// <summary>
    /// 国家/地区（手机号区号）
    /// </summary>
    public class Country
    {
        /// <summary>所属大洲，即大洲在 GetContinentList 中的位置</summary>
        public int ContinentId { get; set; }
        public string CountryCode { get; set; }
        public string CountryName { get; set; }
    }

    /// <summary>
    /// 绑定手机时选择区号用的大洲与国家列表，名称随界面语言
    /// </summary>
    public static class CountryHelper
    {
        // 大洲：中文名, 英文名
        private static readonly string[,] Continents =
        {
            { "亚洲", "Asia" }, { "欧洲", "Europe" }, { "北美洲", "N.America" },
            { "南美洲", "S.America" }, { "非洲", "Africa" }, { "大洋洲", "Oceania" }
        };

        // 大洲序号, 区号, 中文名, 英文名
        private static readonly string[,] Countries =
        {
            { "0", "86", "中国", "China" }, { "0", "852", "中国香港", "Hong Kong" }, { "0", "853", "中国澳门", "Macao" },
            { "0", "886", "中国台湾", "Taiwan" }, { "0", "81", "日本", "Japan" }, { "0", "82", "韩国", "Korea" },
            { "0", "65", "新加坡", "Singapore" }, { "0", "60", "马来西亚", "Malaysia" }, { "0", "66", "泰国", "Thailand" },
            { "0", "91", "印度", "India" },
            { "1", "44", "英国", "UK" }, { "1", "49", "德国", "Germany" }, { "1", "33", "法国", "France" },
            { "1", "39", "意大利", "Italy" }, { "1", "34", "西班牙", "Spain" }, { "1", "7", "俄罗斯", "Russia" },
            { "2", "1", "美国", "USA" }, { "2", "1", "加拿大", "Canada" }, { "2", "52", "墨西哥", "Mexico" },
            { "3", "55", "巴西", "Brazil" }, { "3", "54", "阿根廷", "Argentina" }, { "3", "56", "智利", "Chile" },
            { "4", "27", "南非", "South Africa" }, { "4", "20", "埃及", "Egypt" }, { "4", "234", "尼日利亚", "Nigeria" },
            { "5", "61", "澳大利亚", "Australia" }, { "5", "64", "新西兰", "New Zealand" }
        };

        private static int NameColumn
        {
            // Only en-us selects the English column (1); zh-cn and tw-cn both use the Chinese
            // column (0).
            get { return CultureHelper.lang == CultureHelper.langenus ? 1 : 0; }
        }

        public static List<Country> GetContinentList()
        {
            var list = new List<Country>();
            for (int i = 0; i < Continents.GetLength(0); i++)
            {
                // ContinentId is the row index, so Europe gets 1. CountryCode stays null for
                // continent entries.
                list.Add(new Country { ContinentId = i, CountryName = Continents[i, NameColumn] });
            }
            return list;
        }

        public static List<Country> GetCountryList()
        {
            var list = new List<Country>();
            for (int i = 0; i < Countries.GetLength(0); i++)
            {
                // Column 0 parses to the continent index, and the name comes from column 2 or 3.
                // For example, with en-us the row for code 44 gives ContinentId 1 and "UK". USA
                // and Canada both have code "1", so the code alone does not identify a country. A
                // non-numeric first column would make int.Parse throw.
                list.Add(new Country { ContinentId = int.Parse(Countries[i, 0]), CountryCode = Countries[i, 1], CountryName = Countries[i, 2 + NameColumn] });
            }
            return list;
        }
    }
}
