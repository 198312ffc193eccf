/*
 * Small helpers: a time-plus-random number, and zero or MinValue defaults for null ints and dates.
 */
using System;

namespace Right.Code
{
    public class Common
    {
        /// <summary>
        /// 生成一个时间加随机数的编号
        /// </summary>
        public static string CreateNo()
        {
            // 21 characters: 17 digits of local time to the millisecond, then a random 1000 to
            // 9999.
            return DateTime.Now.ToString("yyyyMMddHHmmssfff") + Random.Shared.Next(1000, 10000);
        }
    }

    public static class Ext
    {
        /// <summary>
        /// 空值转为 0
        /// </summary>
        public static int ToInt(this int? value)
        {
            return value ?? 0;
        }

        /// <summary>
        /// 空值转为 DateTime.MinValue
        /// </summary>
        public static DateTime ToDate(this DateTime? value)
        {
            return value ?? DateTime.MinValue;
        }
    }
}
