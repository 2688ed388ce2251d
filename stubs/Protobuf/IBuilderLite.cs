// Stands in for the protobuf-csharp-port lite runtime: the builder interface CodedInputStream.ReadMessage fills.
namespace Google.ProtocolBuffers
{
    public interface IBuilderLite
    {
        IBuilderLite WeakMergeFrom(CodedInputStream input, ExtensionRegistry extensionRegistry);
    }
}
