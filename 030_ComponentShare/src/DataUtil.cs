/*
 * Gathers stateless static helpers that keep no fields, so they can be called in any order from
 * any thread. They cover angle and unit conversion, hex text to and from bytes, regex-based string
 * checks, and marshalling between structs and byte arrays. They also wrap angles into fixed ranges
 * and split or assemble little-endian words and bit flags. The shorter overloads delegate to the
 * fuller ones: HexStr(bytes, len) supplies offset 0, and the BytesToStruct forms supply offset 0
 * and the marshalled size of T. StructToBytes(object) likewise supplies the size from
 * Marshal.SizeOf.
 */
using System;
using System.Data;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;


namespace Component.Share
{
    public static class DataUtil
    {
        /// <summary>
        /// 弧度转角度
        /// </summary>
        /// <param name="rad"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double Rad2Deg(double rad)
        {
            // 180/π is about 57.2958, so π radians gives 180 and 1 radian gives about 57.3.
            return rad * (180 / Math.PI) ;
        }
        /// <summary>
        /// 角度转弧度
        /// </summary>
        /// <param name="deg"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double Deg2Rad(double deg)
        {
            return deg * (Math.PI / 180);
        }
        /// <summary>
        /// 弧度转角度
        /// </summary>
        /// <param name="rad"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static float Rad2Deg(float rad)
        {
            // The float overloads compute in double and cast back, so their results are rounded to
            // float precision.
            return (float)(rad * (180 / Math.PI));
        }
        /// <summary>
        /// 角度转弧度
        /// </summary>
        /// <param name="deg"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static float Deg2Rad(float deg)
        {
            return (float)(deg * (Math.PI / 180));
        }


        /// <summary>
        /// 英尺 转 米
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double Feet2Meter(double val)
        {
            // 0.3048 is the exact length of a foot in metres: 10 ft gives 3.048 m.
            return val*0.3048;
        }

        /// <summary>
        /// 米 转 英尺
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double Meter2Feet(double val)
        {
            // 3.2808 is a rounded reciprocal of 0.3048, so a round trip is close but not exact: 1
            // m becomes 0.3048 ft-equivalent and then 0.99998784 m.
            return val*3.2808;
        }

        /// <summary>
        /// 英尺 转 米
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static float Feet2Meter(float val)
        {
            return (float)(val * 0.3048);
        }

        /// <summary>
        /// 米 转 英尺
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static float Meter2Feet(float val)
        {
            return (float)(val * 3.2808);
        }
        /// <summary>
        /// 公里/小时 转 英尺/秒
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double Kmph2Ftps(double val)
        {
            // 1000 m per 3600 s, divided by 0.3048, is about 0.91134 ft/s per km/h, so 100 km/h
            // gives 91.13 ft/s.
            return val * 0.9113;
        }

        /// <summary>
        /// 英尺/秒 转 公里/小时
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double Ftps2Kmph(double val)
        {
            // 0.3048 × 3.6 = 1.09728, rounded to 1.0973; 10 ft/s gives about 10.97 km/h.
            return val * 1.0973;
        }


        /// <summary>
        /// 节 转 英尺/秒
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double Kts2Ftps(double val)
        {
            // A knot is 1852 m per hour, and 1852 / 3600 / 0.3048 is about 1.68781 ft/s.
            return val * 1.6878;
        }

        /// <summary>
        /// 英尺/秒 转 节
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double Ftps2Kts(double val)
        {
            // 0.5925 approximates 1/1.6878, which is about 0.59249.
            return val * 0.5925;
        }

        /// <summary>
        /// 节 转 公里/小时
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double Kts2Kmph(double val)
        {
            // 1.852 is exact because a nautical mile is 1852 m; 10 kts gives 18.52 km/h.
            return val * 1.852;
        }

        /// <summary>
        /// 公里/小时 转 节
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double Kmph2Kts(double val)
        {
            // 0.5399 approximates 1/1.852, which is about 0.53996.
            return val * 0.5399;
        }

        /// <summary>
        /// 公里/小时 转 米/秒
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double Kmph2Mps(double val)
        {
            // Divides by 3.6 (3600 s per hour over 1000 m per km): 36 km/h gives 10 m/s.
            return (val/3.6);
        }

        /// <summary>
        /// 米/秒 转 公里/小时
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double Mps2Kmph(double val)
        {
            return (val*3.6);
        }

        /// <summary>
        /// 米每秒转英尺每秒
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double Mps2Fts(double val)
        {
            // Divides by the exact foot length rather than multiplying by 3.2808, so 1 m/s gives
            // about 3.28084 ft/s.
            return val / 0.3048;
        }


        #region 字节转5FPC_HEX
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string HexStr(byte[] bytes)
        {
            // Formats each byte as two uppercase hex digits: {0x0A, 0xFF} gives "0A FF", and an
            // empty array gives "".
            var sb = new StringBuilder();
            foreach (var b in bytes)
            {
                // The separator is added only once something has been written, so there is no
                // leading or trailing space.
                if (sb.Length > 0)
                    sb.Append(' ');
                sb.Append(string.Format("{0:X2}", b));
            }
            return sb.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string HexStr(byte[] bytes, int len, char delimiter = ' ')
        {
            // Starts at offset 0 and uses the given delimiter instead of the fixed space.
            return HexStr(bytes, 0, len, delimiter);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string HexStr(byte[] bytes, int offset, int len, char delimiter = ' ')
        {
            // A range running past the end is cut to the bytes that remain: with 5 bytes, offset 3
            // and len 10, len becomes 2.
            if (!(offset + len <= bytes.Length))
                len = bytes.Length - offset;

            var sb = new StringBuilder();
            for (var i = offset; i < offset + len; ++i)
            {
                if (sb.Length > 0)
                    sb.Append(delimiter);
                sb.Append(string.Format("{0:X2}", bytes[i]));
            }

            return sb.ToString();
        }
        #endregion


        #region 5FPC_HEX字符串转字节
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] HexStrToByte(string hexStr)
        {
            // An odd-length string is padded with '0' on the right, so "ABC" becomes "ABC0", which
            // yields {0xAB, 0xC0}.
            if ((hexStr.Length & 1) != 0)
                hexStr += '0';

            var hexbytes = new byte[hexStr.Length / 2];
            for (var i = 0;
                 i < hexStr.Length / 2;
                 ++i)
            {
                // Each byte comes from one two-character slice read as base 16, so the input must
                // be bare hex digits with no separators. Both upper and lower case are accepted.
                hexbytes[i] = Convert.ToByte(hexStr.Substring(2*i, 2), 16);
            }

            return hexbytes;
        }
        #endregion

        /// <summary>
        /// 是否为大于0的正整数
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsInt(string value)
        {
            // Allows an optional leading '+' and requires a first digit from 1 to 9: "+12" passes,
            // while "0" and "012" fail. There is no length limit.
            return Regex.IsMatch(value, @"^\+?[1-9][0-9]*$");
        }

        /// <summary>
        /// 是否为0和大于0的正整数
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsUnsign(string value)
        {
            // Differs from IsInt only in that the first digit may be 0, so "0", "+0" and "007"
            // pass, while "-1" fails.
            return Regex.IsMatch(value, @"^\+?[0-9][0-9]*$");
        }
        /// <summary>
        /// 判断输入的字符串是否为空或只包含空白字符
        /// </summary>
        /// <param name="strInput"></param>
        /// <returns>true为空</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsBlank(string strInput)
        {
            // Trim strips all whitespace, so a string such as "  \t" counts as blank.
            if (strInput == null || strInput.Trim() == string.Empty)
                return true;

            return false;
        }

        /// <summary>
        /// 判断输入的字符串是否只包含数字
        /// </summary>
        /// <param name="strInput"></param>
        /// <returns>true纯数字</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsNumeric(string strInput)
        {
            // All four tests must agree: only digits, '.' and '-' may appear; two dots anywhere
            // fail; two minus signs anywhere fail; and the whole string must match the real or
            // integer form.
            Regex objNotNumberPattern = new Regex("[^0-9.-]");
            Regex objTwoDotPattern = new Regex("[0-9]*[.].*[.][0-9]*");
            Regex objTwoMinusPattern = new Regex("[0-9]*[-].*[-][0-9]*");
            String strValidRealPattern = "^([-]|[.]|[-.]|[0-9])[0-9]*[.]*[0-9]+$";
            String strValidIntegerPattern = "^([-]|[0-9])[0-9]*$";
            Regex objNumberPattern = new Regex("(" + strValidRealPattern + ")|(" + strValidIntegerPattern + ")");

            // Examples: "-1.5" and "-.5" pass. "1.2.3" fails on the two-dot test, "1." fails
            // because the real form needs a final digit, and "" fails because no form matches.
            return !objNotNumberPattern.IsMatch(strInput) &&
                   !objTwoDotPattern.IsMatch(strInput) &&
                   !objTwoMinusPattern.IsMatch(strInput) &&
                   objNumberPattern.IsMatch(strInput);
        }

        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsIpAddr(string strInput)
        {
            // Null, empty or all-whitespace input returns false before the regex runs; other
            // surrounding spaces still fail because of the anchors.
            if (strInput == null || strInput.Trim() == "")
                return false;

            String num = "(25[0-5]|2[0-4]\\d|[0-1]\\d{2}|[1-9]?\\d)";
            return Regex.IsMatch(strInput, ("^" + num + "\\." + num + "\\." + num + "\\." + num + "$"));
        }
        /// <summary>
        /// 判断是否是日期时间格式，如 2015-04-05 14:23:56
        /// </summary>
        /// <param name="strDate"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsDateTime(string strDate)
        {
            // Years run from 1600 to 9999, and days are limited per month group, with February 29
            // allowed only in leap years. Date parts may be joined by '/', '-' or any run of
            // spaces, including none, so "20150405 14:23:56" passes. The leap-day branch needs '-'
            // separators: "2016-02-29 00:00:00" passes, but "2016/02/29 00:00:00" and "2015-02-29
            // 00:00:00" fail. Hours run 0 to 23, and minutes and seconds 0 to 59.
            String strRegex = @"^(((((1[6-9]|[2-9]\d)\d{2})(\/|-|[ ]*)(0?[13578]|1[02])(\/|-|[ ]*)(0?[1-9]|[12]\d|3[01]))|(((1[6-9]|[2-9]\d)\d{2})(\/|-|[ ]*)(0?[13456789]|1[012])(\/|-|[ ]*)(0?[1-9]|[12]\d|30))|(((1[6-9]|[2-9]\d)\d{2})(\/|-|[ ]*)(0?2)(\/|-|[ ]*)(0?[1-9]|1[0-9]|2[0-8]))|(((1[6-9]|[2-9]\d)(0[48]|[2468][048]|[13579][26])|((16|[2468][048]|[3579][26])00))[ ]*-[ ]*(0?2)-[ ]*29))\s+(0?[0-9]|1[0-9]|2[0123]):(0?[0-9]|[1-5][0-9]):(0?[0-9]|[1-5][0-9]))$";
            Regex r = new Regex(strRegex);
            return r.IsMatch(strDate);
        }

        /// <summary>
        /// 是否接近0float
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsZero(float val)
        {
            // Uses an absolute tolerance of 1e-6: 5e-7 counts as zero and 2e-6 does not, whatever
            // the size of the values being compared.
            return Math.Abs(val) < 0.000001;
        }
        /// <summary>
        /// 是否接近0double
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsZero(double val)
        {
            return Math.Abs(val) < 0.000001;
        }

        /// <summary>
        /// 验证邮箱的合法性
        /// </summary>
        /// <param name="email"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsEmail(string email)
        {
            //@\w* ：表示可以匹配@
            //((.\w*[a-zA-Z0-9]+\w*)|([a-zA-Z0-9]+\w*))：((.\w*[a-zA-Z0-9]+\w*)|([a-zA-Z0-9]+\w*))
            //（.\w*[a-zA-Z0-9]+\w*）：(.\w*[a-zA-Z0-9]+\w*)：匹配.abc或者.126abc：以点开头，可匹配多次，后面接0个或者多个字母或者数字，然后至少一个字母或数字，在后面接任意个字符
            //（[a-zA-Z0-9]+\w*）：[a-zA-Z0-9]+\w*匹配abc,126abc：大小写英文字母或者数字开头，至少一个以上，后面任意个字符
            return Regex.IsMatch(email, @"^((.\w*[a-zA-Z0-9]+\w*)|([a-zA-Z0-9]+\w*))@((.\w*[a-zA-Z0-9]+\w*)|([a-zA-Z0-9]+\w*)).((\w*[a-zA-Z]+\w*))$");
        }

        /// <summary>
        /// 判断某个字符串是否是Base64字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsBase64String(string str)
        {
            //A-Z, a-z, 0-9, +, /, =
            string pattern = "^[A-Za-z0-9\\+\\/\\=]+$";
            // Checks only that every character is in the Base64 alphabet or '='. Length and the
            // position of '=' are not examined, so "abc" passes and "" fails.
            Regex reg = new Regex(pattern);
            return reg.IsMatch(str);
        }

        /// <summary>
        /// 结构体转byte数组
        /// </summary>
        /// <param name="structObj">要转换的结构体</param>
        /// <returns>转换后的byte数组</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] StructToBytes(object structObj)
        {
            //得到结构体的大小
            var size = Marshal.SizeOf(structObj);
            // The size comes from the marshalled layout of the boxed struct's type.
            return StructToBytes(structObj, size);
        }

        /// <summary>
        /// 结构体转byte数组
        /// </summary>
        /// <param name="structObj">要转换的结构体</param>
        /// <param name="size">结构体大小</param>
        /// <returns>转换后的byte数组</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] StructToBytes(object structObj, int size)
        {
            //创建byte数组
            var bytes = new byte[size];
            //分配结构体大小的内存空间
            var structPtr = Marshal.AllocHGlobal(size);
            //将结构体拷到分配好的内存空间
            Marshal.StructureToPtr(structObj, structPtr, false);
            //从内存空间拷到byte数组
            Marshal.Copy(structPtr, bytes, 0, size);
            //释放内存空间
            Marshal.FreeHGlobal(structPtr);
            //返回byte数组
            return bytes;
        }

        /// <summary>
        /// byte数组转结构体
        /// </summary>
        /// <param name="bytes">byte数组</param>
        /// <param name="startIndex">结构在数组中的开始位置</param>
        /// <param name="length">结构体长度</param>
        /// <returns>转换后的结构体</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T BytesToStruct<T>(byte[] bytes, int startIndex, int length)
        {
            //byte数组长度小于结构体
            if (bytes.Length - startIndex < Marshal.SizeOf(typeof (T)))
                return default(T);

            //分配结构体大小的内存空间
            var structPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof (T)));
            //将byte数组拷到分配好的内存空间
            Marshal.Copy(bytes, startIndex, structPtr, Marshal.SizeOf(typeof (T)));
            //将内存空间转换为目标结构体
            var result = Marshal.PtrToStructure<T>(structPtr);
            //释放内存空间

            Marshal.FreeHGlobal(structPtr);
            //返回结构体           
            return result;
        }

        /// <summary>
        /// byte数组转结构体
        /// </summary>
        /// <param name="bytes">byte数组</param>
        /// <returns>转换后的结构体</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T BytesToStruct<T>(byte[] bytes)
        {
            // Reads from index 0; when the array is shorter than the marshalled size of T, the
            // three-argument form returns default(T).
            return  BytesToStruct<T>(bytes, 0,  Marshal.SizeOf(typeof(T)));
        }

        /// <summary>
        /// byte数组转结构体
        /// </summary>
        /// <param name="bytes">byte数组</param>
        /// <param name="offset">结构在数组中的开始位置</param>
        /// <returns>转换后的结构体</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T BytesToStruct<T>(byte[] bytes, int offset)
        {
            // Same as the two-argument form but starts at offset, so a struct that ends past the
            // array end also yields default(T).
            return BytesToStruct<T>(bytes, offset, Marshal.SizeOf(typeof(T)));
        }

        /// <summary>
        /// 根据反射获取指定T结构中的所有的属性
        /// </summary>
        /// <param name="tabName"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable Reflect2DataTable<T>(string tabName) where T : struct
        {
            // Builds an empty table with one column per public field of T, named after the field.
            DataTable dataTable = new DataTable(tabName);
            var test = new T();
            var datatType = test.GetType();
            FieldInfo[] fieldInfos = datatType.GetFields();

            foreach (var field in fieldInfos)
            {
                var column = new DataColumn();
                if (field.FieldType.Name == "Byte[]")
                {
                    column.DataType = Type.GetType("System.Byte[]");
                }
                else if (field.FieldType.Name == "Single[]")
                {
                    column.DataType = Type.GetType("System.Single[]");
                }
                else
                {
                    // The column type is found by prefixing the field type's short name with
                    // "System.", as in Int32 giving System.Int32. This relies on the field type
                    // living in the System namespace.
                    column.DataType = Type.GetType("System." + field.FieldType.Name);
                }
                column.ColumnName = field.Name;
                dataTable.Columns.Add(column);
            }
            return dataTable;
        }


        /// <summary>
        /// 将任意值转换为0 ~ 360 范围内的浮点数
        /// </summary>
        /// <param name="bearing"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static float Wrap360(float bearing)
        {
            // NaN and infinity return 0, since infinity minus 360 stays infinite and the loops
            // below would never end.
            if (float.IsNaN(bearing) || float.IsInfinity(bearing))
            {
                return 0;
            }
            // The loops give the range [0, 360): 725 becomes 5, -30 becomes 330, and 360 becomes
            // 0.
            while (bearing >= 360)
            {
                bearing -= 360;
            }
            while (bearing < 0)
            {
                bearing += 360;
            }
            return bearing;
        }

        /// <summary>
        /// 将任意值转换为 -180 ~ 180 范围内的浮点数
        /// </summary>
        /// <param name="bearing"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static float Wrap180(float bearing)
        {
            if (float.IsNaN(bearing) || float.IsInfinity(bearing))
            {
                return 0;
            }
            // The strict comparisons leave both 180 and -180 unchanged: 190 becomes -170, and 540
            // becomes 180.
            while (bearing > 180)
            {
                bearing -= 360;
            }
            while (bearing < -180)
            {
                bearing += 360;
            }
            return bearing;
        }

        /// <summary>
        /// 将值转换为 -Math.PI ~ Math.PI 范围内的浮点数
        /// </summary>
        /// <param name="radian"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double WrapPI(double radian)
        {
            if (double.IsNaN(radian) || double.IsInfinity(radian))
            {
                return 0;
            }
            // The range is [-π, π), so π itself maps to -π.
            while (radian >= Math.PI)
            {
                radian -= 2 * Math.PI;
            }
            while (radian < -Math.PI)
            {
                radian += 2 * Math.PI;
            }
            return radian;
        }

        /// <summary>
        /// 将值转换为 0 ~ 2 * Math.PI 范围内的浮点数
        /// </summary>
        /// <param name="radian"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double Wrap2PI(double radian)
        {
            // The check is made on the value cast to float, so a finite double beyond float range,
            // such as 1e300, also returns 0.
            if (float.IsNaN((float)radian) || float.IsInfinity((float)radian))
            {
                return 0;
            }
            // The result lies in [0, 2π): 7 becomes about 0.7168, and -1 becomes about 5.2832.
            while (radian < 0)
            {
                radian += 2 * Math.PI;
            }
            while (radian >= 2 * Math.PI)
            {
                radian -= 2 * Math.PI;
            }
            return radian;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte WORD_LO(ushort a)
        {
            // The byte cast keeps the low 8 bits: 0x1234 gives 0x34, and WORD_HI gives 0x12.
            return (byte)a;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte WORD_HI(ushort a)
        {
            return (byte)(((uint)a) >> 8);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte DWORD_B1(uint a)
        {
            // B1 is the least significant byte: 0x11223344 gives 0x44, 0x33, 0x22 and 0x11 from B1
            // through B4.
            return (byte)a;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte DWORD_B2(uint a)
        {
            return (byte)(a >> 8);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte DWORD_B3(uint a)
        {
            return (byte)(a >> 16);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte DWORD_B4(uint a)
        {
            return (byte)(a >> 24);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte DWORD_B1(int a)
        {
            // The int overloads shift arithmetically, but the byte cast still keeps the low 8 bits
            // in the default unchecked context, so -1 gives 0xFF for every byte.
            return (byte)a;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte DWORD_B2(int a)
        {
            return (byte)(a >> 8);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte DWORD_B3(int a)
        {
            return (byte)(a >> 16);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte DWORD_B4(int a)
        {
            return (byte)(a >> 24);
        }



        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte BIT8_SET(byte x, int n)
        {
            // n is a bit index from 0: BIT8_SET(0x01, 3) gives 0x09. C# masks a uint shift count
            // to 5 bits, so n = 32 acts like n = 0.
            return (byte)(x | ((uint)1 << n));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool BIT8_TST(byte x, int n)
        {
            // BIT8_TST(0x04, 2) is true, while BIT8_TST(0x04, 1) is false.
            return ((x & ((uint)1 << n)) != 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte BIT8_CLR(byte x, int n)
        {
            // BIT8_CLR(0x0F, 0) gives 0x0E; clearing a bit that is already 0 leaves x unchanged.
            return (byte)(x & ~((uint)1 << n));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ushort BIT16_SET(ushort x, int n)
        {
            // Same scheme as the 8-bit helpers with indices 0 to 15: BIT16_SET(0, 15) gives
            // 0x8000.
            return (ushort)(x | ((uint)1 << n));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool BIT16_TST(ushort x, int n)
        {
            return ((x & ((uint)1 << n)) != 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ushort BIT16_CLR(ushort x, int n)
        {
            return (ushort)(x & ~((uint)1 << n));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static uint BIT32_SET(uint x, int n)
        {
            // Indices 0 to 31 cover the whole word: BIT32_SET(0, 31) gives 0x80000000.
            return (uint)(x | ((uint)1 << n));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool BIT32_TST(uint x, int n)
        {
            return ((x & ((uint)1 << n)) != 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static uint BIT32_CLR(uint x, int n)
        {
            return (uint)(x & ~((uint)1 << n));
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ushort GEN_WORD(byte lo, byte hi)
        {
            // The first argument is the low byte: GEN_WORD(0x34, 0x12) gives 0x1234.
            return (ushort)(lo | ((uint)hi << 8));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static short GEN_WORD_S(byte lo, byte hi)
        {
            // The same bits are reinterpreted as signed, so GEN_WORD_S(0xFF, 0xFF) gives -1.
            return (short)(lo | ((uint)hi << 8));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GEN_INT32(byte b1, byte b2)
        {
            return (b1 | ((int)b2 << 8));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GEN_INT32(byte b1, byte b2, byte b3)
        {
            // No sign extension is applied: (0xFF, 0xFF, 0xFF) gives 16777215, not -1.
            return (b1 | ((int)b2 << 8) | ((int)b3 << 16));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GEN_INT32(byte b1, byte b2, byte b3, byte b4)
        {
            // b4 lands in the sign bit, so (0, 0, 0, 0x80) gives int.MinValue.
            return (b1 | ((int)b2 << 8) | ((int)b3 << 16) | ((int)b4 << 24));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static uint GEN_UINT32(byte b1, byte b2, byte b3, byte b4)
        {
            return (uint)(b1 | ((int)b2 << 8) | ((int)b3 << 16) | ((int)b4 << 24));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static uint GEN_UINT32(byte[] b, int offset = 0)
        {
            var buf = new byte[4];
            // Copies exactly four bytes from offset; Buffer.BlockCopy throws when fewer than four
            // remain.
            Buffer.BlockCopy(b, offset, buf, 0, 4);
            // BitConverter follows the machine's byte order, whereas the four-byte overloads
            // always treat b1 as the low byte. The two give the same result on little-endian
            // machines.
            return BitConverter.ToUInt32(buf, 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GEN_INT32(byte[] b, int offset = 0)
        {
            var buf = new byte[4];
            Buffer.BlockCopy(b, offset, buf, 0, 4);
            // Same as GEN_UINT32(byte[], int) but with a signed result, so { 0xFF, 0xFF, 0xFF,
            // 0xFF } gives -1 on a little-endian machine.
            return BitConverter.ToInt32(buf, 0);
        }
    }
}
