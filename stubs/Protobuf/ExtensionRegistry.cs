// Stands in for the protobuf-csharp-port lite runtime: the lite messages declare no extensions, so only the empty registry exists.
namespace Google.ProtocolBuffers
{
    public sealed class ExtensionRegistry
    {
        private static readonly ExtensionRegistry _empty = new ExtensionRegistry();

        private ExtensionRegistry()
        {
        }

        public static ExtensionRegistry Empty
        {
            get { return _empty; }
        }
    }
}
