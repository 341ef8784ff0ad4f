    /// <summary>
    /// Shifts each character of the input up by the key character at the same index, cycling
    /// through stringKey, and DecryString subtracts the same key characters to undo it. For
    /// example, with a 3-character key, index 4 uses key index 1 (4 mod 3).
    /// </summary>
    public class Encryption
    {
        public static string stringKey = "ENCRYPTION_KEY";
        public static string EncryString(string srcContext)
        {
            string destContext = string.Empty;
            for (int i = 0; i < srcContext.Length; i++)
            {
                char charSrc = srcContext[i];
                int z = charSrc + stringKey[i % stringKey.Length];
                destContext += (char)z;
            }
            return destContext;
        }

        public static string DecryString(string encryContext)
        {
            string destContext = string.Empty;
            for (int i = 0; i < encryContext.Length; i++)
            {
                char charSrc = encryContext[i];
                int z = charSrc - stringKey[i % stringKey.Length];
                destContext += (char)z;
            }
            return destContext;
        }
    }
