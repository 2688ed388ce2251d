// Stands in for the protobuf-csharp-port lite runtime: thrown when parsed data is malformed or lacks required fields.
using System.IO;

namespace Google.ProtocolBuffers
{
    public sealed class InvalidProtocolBufferException : IOException
    {
        internal InvalidProtocolBufferException(string message) : base(message)
        {
        }
    }
}
