/*
 * Serializable exception type with no state of its own; each constructor only passes the message,
 * inner exception or serialization data on to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace MacCleaner2.Jsvm
{
    [Serializable]
    public class JsNodeManagerException : Exception
    {
        public JsNodeManagerException() { }
        public JsNodeManagerException(string message) : base(message) { }
        public JsNodeManagerException(string message, Exception innerException) : base(message, innerException) { }
        protected JsNodeManagerException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
