// Stands in for the protobuf-csharp-port lite runtime: tag helpers, answered by Google.Protobuf's WireFormat.
namespace Google.ProtocolBuffers
{
    public static class WireFormat
    {
        public static bool IsEndGroupTag(uint tag)
        {
            return Google.Protobuf.WireFormat.GetTagWireType(tag) == Google.Protobuf.WireFormat.WireType.EndGroup;
        }
    }
}
