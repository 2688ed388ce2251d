// Stands in for the protobuf-csharp-port lite runtime: namespaces the generated files name in using lines but take nothing from.
namespace Google.ProtocolBuffers.Descriptors
{
    internal static class NamespaceMarker
    {
    }
}

namespace Google.ProtocolBuffers.DescriptorProtos
{
    internal static class NamespaceMarker
    {
    }
}

namespace Google.ProtocolBuffers.Serialization
{
    internal static class NamespaceMarker
    {
    }
}
