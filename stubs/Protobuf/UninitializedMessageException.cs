// Stands in for the protobuf-csharp-port lite runtime: thrown by Build when a required field is unset.
using System;

namespace Google.ProtocolBuffers
{
    public sealed class UninitializedMessageException : Exception
    {
        internal UninitializedMessageException(IMessageLite message)
            : base("Message " + message.GetType().Name + " is missing required fields.")
        {
        }
    }
}
