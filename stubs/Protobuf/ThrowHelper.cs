// Stands in for the protobuf-csharp-port lite runtime: the argument check of the generated setters.
using System;

namespace Google.ProtocolBuffers
{
    public static class ThrowHelper
    {
        public static void ThrowIfNull(object value, string name)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }
    }
}
