/*
 * Holds fixed message texts as public static fields and looks any text up by field name through
 * reflection, optionally formatting it with arguments. Every overload ends in the type-and-key
 * lookup, which searches the given type, or Messages itself when the type is null. When no text is
 * found, the lookup returns the key.
 */
namespace Rebex.Net
{
    internal class Messages
    {
        public static readonly string ArgumentEmptyHostname;
        public static readonly string ArgumentEmptyPath;
        public static readonly string ArgumentEmptyString;
        public static readonly string ArgumentIllegalPath;
        public static readonly string ArgumentInvalidOffset;
        public static readonly string ArgumentNullBuffer;
        public static readonly string ArgumentNullHostname;
        public static readonly string ArgumentNullPath;
        public static readonly string ArgumentNullSocket;
        public static readonly string ArgumentNullStream;
        public static readonly string ArgumentUnsupportedCredential;
        public static readonly string ArgumentZeroLengthCommand;
        public static readonly string AsyncCallException;
        public static readonly string AsyncCallPending;
        public static readonly string EndAlreadyCalled;
        public static readonly string InvalidAsyncCall;
        public static readonly string InvalidEndCall;

        /// <summary>
        /// Every field is assigned here once, and static fields are set before the class is first
        /// used, so GetString always sees them filled.
        /// </summary>
        static Messages()
        {
            InvalidAsyncCall = "Unable to asynchronously call non-existant method {0}.";
            InvalidEndCall = "The IAsyncResult object for the End{0} was not returned from the corresponding Begin{0} method on this class.";
            EndAlreadyCalled = "End{0} can only be called once for each asynchronous operation.";
            AsyncCallPending = "Another asynchronous operation is pending.";
            AsyncCallException = "Asynchronous call exception.";
            ArgumentIllegalPath = "Illegal characters in path.";
            ArgumentNullBuffer = "Buffer cannot be null.";
            ArgumentNullSocket = "Socket cannot be null.";
            ArgumentNullPath = "Path cannot be null.";
            ArgumentNullStream = "Stream cannot be null.";
            ArgumentNullHostname = "Hostname cannot be null.";
            ArgumentEmptyPath = "Path cannot be empty.";
            ArgumentEmptyString = "String cannot have zero length.";
            ArgumentEmptyHostname = "Hostname cannot be empty.";
            ArgumentZeroLengthCommand = "Command has zero length.";
            ArgumentInvalidOffset = "Invalid offset.";
            ArgumentUnsupportedCredential = "Unsupported credential type.";
        }

        public static string GetString(string key)
        {
            return GetString(null, key);
        }

        /// <summary>
        /// Default-type overload with arguments; the null is passed on as the type to the
        /// formatting overload.
        /// </summary>
        public static string GetString(string key, params object[] values)
        {
            return GetString(null, key, values);
        }

        /// <summary>
        /// A missing field leaves info null, so the resulting exception is caught and the key
        /// itself is returned; a field holding null also yields the key.
        /// </summary>
        public static string GetString(System.Type type, string key)
        {
            try
            {
                if (type == null)
                {
                    type = typeof(Messages);
                }

                System.Reflection.FieldInfo info = type.GetField(key);
                object value = info.GetValue(null);
                if (value == null)
                {
                    return key;
                }

                return value.ToString();
            }
            catch
            {
                return key;
            }
        }

        /// <summary>
        /// Formats the looked-up text with the arguments. InvalidEndCall with "GetResponse" yields
        /// "The IAsyncResult object for the EndGetResponse was not returned from the corresponding
        /// BeginGetResponse method on this class." When the lookup falls back to a key with no
        /// placeholders, the key comes back unchanged.
        /// </summary>
        public static string GetString(System.Type type, string key, params object[] values)
        {
            string format = GetString(type, key);
            if (format == null)
            {
                return key;
            }

            return string.Format(format, values);
        }
    }
}
