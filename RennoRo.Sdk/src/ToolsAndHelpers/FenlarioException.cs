/*
 * Serves as the SDK's serializable base exception, carrying an obsolete ErrorType that defaults to
 * SdkUsageError for every public constructor. The type survives serialization under the "type"
 * key, and ToString prefixes it only when the exception is exactly this class.
 */
using System;
using System.Runtime.Serialization;

namespace RennoRo.Sdk.ToolsAndHelpers
{
    [Serializable]
    public class FenlarioException : Exception
    {
        [Obsolete("This property will be removed in future version of the SDK.")]
        public ErrorType Type { get; }

        [Obsolete("This constructor will be removed in future version of the SDK and is left for backward compatibility.")]
        protected FenlarioException(string message, ErrorType type) : this(message, null, type)
        {
        }

        public FenlarioException() : this(null)
        {
        }

        public FenlarioException(string message) : this(message, null)
        {
        }

        /// <summary>
        /// All public constructors funnel here, so Type is SdkUsageError unless a derived class
        /// uses the obsolete protected overloads.
        /// </summary>
        public FenlarioException(string message, Exception innerException) : this(message, innerException, ErrorType.SdkUsageError)
        {
        }

        [Obsolete("This constructor will be removed in future version of the SDK and is left for backward compatibility.")]
        protected FenlarioException(string message, Exception innerException, ErrorType type) : base(message, innerException)
        {
            Type = type;
        }

        protected FenlarioException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Reads back the "type" entry that GetObjectData stores, so both sides must use the
            // same key.
            Type = (ErrorType)info.GetValue("type", typeof(ErrorType));
        }

        public override string ToString()
        {
            if (IsDeprecatedUsage())
            {
                // For example, a direct instance renders as "SdkUsageError: " followed by the base
                // text.
                return $"{Type}: {base.ToString()}";
            }
            return base.ToString();
        }
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("type", Type);
        }

        /// <summary>
        /// Only an instance of exactly FenlarioException prefixes Type in ToString. Subclasses get
        /// the base text.
        /// </summary>
        private bool IsDeprecatedUsage()
        {
            return GetType() == typeof(FenlarioException);
        }
    }
}
