// Stands in for the protobuf-csharp-port lite runtime: immutable bytes, kept in a Google.Protobuf ByteString.
using System;

namespace Google.ProtocolBuffers
{
    public sealed class ByteString : IEquatable<ByteString>
    {
        private static readonly ByteString _empty = new ByteString(Google.Protobuf.ByteString.Empty);

        private readonly Google.Protobuf.ByteString _bytes;

        internal ByteString(Google.Protobuf.ByteString bytes)
        {
            _bytes = bytes;
        }

        public static ByteString Empty
        {
            get { return _empty; }
        }

        internal Google.Protobuf.ByteString Bytes
        {
            get { return _bytes; }
        }

        public static ByteString CopyFrom(byte[] bytes)
        {
            return new ByteString(Google.Protobuf.ByteString.CopyFrom(bytes));
        }

        public byte[] ToByteArray()
        {
            return _bytes.ToByteArray();
        }

        public CodedInputStream CreateCodedInput()
        {
            return new CodedInputStream(_bytes.CreateCodedInput());
        }

        public bool Equals(ByteString other)
        {
            return other != null && _bytes.Equals(other._bytes);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ByteString);
        }

        public override int GetHashCode()
        {
            return _bytes.GetHashCode();
        }
    }
}
