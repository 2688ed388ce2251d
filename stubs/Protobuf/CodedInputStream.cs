// Stands in for the protobuf-csharp-port lite runtime: reads fields through Google.Protobuf's CodedInputStream.
using System.IO;

namespace Google.ProtocolBuffers
{
    /// <summary>
    /// The generated parsers read a tag, then the value its field number and wire type announce.
    /// A nested message is read as its length-delimited bytes and parsed from a stream of its own.
    /// </summary>
    public sealed class CodedInputStream
    {
        private readonly Google.Protobuf.CodedInputStream _input;
        private uint _lastTag;

        internal CodedInputStream(Google.Protobuf.CodedInputStream input)
        {
            _input = input;
        }

        public static CodedInputStream CreateInstance(Stream input)
        {
            return new CodedInputStream(new Google.Protobuf.CodedInputStream(input, true));
        }

        public static CodedInputStream CreateInstance(byte[] data)
        {
            return new CodedInputStream(new Google.Protobuf.CodedInputStream(data));
        }

        /// <summary>
        /// Returns 0 at the end of the input.
        /// </summary>
        public uint ReadTag()
        {
            _lastTag = _input.ReadTag();
            return _lastTag;
        }

        public int ReadInt32()
        {
            return _input.ReadInt32();
        }

        public long ReadInt64()
        {
            return _input.ReadInt64();
        }

        public double ReadDouble()
        {
            return _input.ReadDouble();
        }

        public bool ReadBool()
        {
            return _input.ReadBool();
        }

        public int ReadEnum()
        {
            return _input.ReadEnum();
        }

        public string ReadString()
        {
            return _input.ReadString();
        }

        public ByteString ReadBytes()
        {
            return new ByteString(_input.ReadBytes());
        }

        public void ReadMessage(IBuilderLite builder, ExtensionRegistry extensionRegistry)
        {
            var input = new CodedInputStream(_input.ReadBytes().CreateCodedInput());
            builder.WeakMergeFrom(input, extensionRegistry);
            input.CheckLastTagWas(0);
        }

        /// <summary>
        /// Skips the field whose tag was read last; an end-group tag has nothing to skip.
        /// </summary>
        public bool SkipField(uint tag)
        {
            if (WireFormat.IsEndGroupTag(tag))
            {
                return false;
            }
            _input.SkipLastField();
            return true;
        }

        /// <summary>
        /// A parse that stopped on an end-group tag instead of the end of its input was malformed.
        /// </summary>
        internal void CheckLastTagWas(uint value)
        {
            if (_lastTag != value)
            {
                throw new InvalidProtocolBufferException("Protocol message end-group tag did not match expected tag.");
            }
        }

        /// <summary>
        /// Reads the varint length prefix of a delimited message byte by byte, so the stream is
        /// not read past it.
        /// </summary>
        internal static int ReadLength(Stream input)
        {
            var prefix = new byte[10];
            var count = 0;
            int b;
            do
            {
                b = input.ReadByte();
                if (b < 0 || count == prefix.Length)
                {
                    throw new InvalidProtocolBufferException("Truncated or malformed length prefix.");
                }
                prefix[count++] = (byte)b;
            }
            while ((b & 0x80) != 0);
            return new Google.Protobuf.CodedInputStream(prefix, 0, count).ReadLength();
        }
    }
}
