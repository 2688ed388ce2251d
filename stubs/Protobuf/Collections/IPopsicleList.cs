// Stands in for the protobuf-csharp-port lite runtime: the list type of the builders' repeated fields.
using System.Collections.Generic;

namespace Google.ProtocolBuffers.Collections
{
    public interface IPopsicleList<T> : IList<T>
    {
    }
}
