// Stands in for the protobuf-csharp-port lite runtime: the message interface the service clients use.
using System.IO;

namespace Google.ProtocolBuffers
{
    public interface IMessageLite
    {
        int SerializedSize { get; }

        void WriteTo(CodedOutputStream output);

        void WriteTo(Stream output);

        byte[] ToByteArray();

        void PrintTo(TextWriter writer);
    }
}
