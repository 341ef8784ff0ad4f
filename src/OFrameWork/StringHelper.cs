using System;

namespace OFrameWork
{
    public class StringHelper
    {
        /// <summary>
        /// 0 for text that is not a number.
        /// </summary>
        public static int ConvertToInt(string value)
        {
            int result;
            int.TryParse(value.Trim(), out result);
            return result;
        }

        /// <summary>
        /// The enum value by name; the first value (None) for an unknown name.
        /// </summary>
        public static T ConvertToEnum<T>(string value) where T : struct
        {
            T result;
            Enum.TryParse(value.Trim(), out result);
            return result;
        }
    }
}
