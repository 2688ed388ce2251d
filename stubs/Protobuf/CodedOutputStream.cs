// Stands in for the protobuf-csharp-port lite runtime: writes fields through Google.Protobuf's CodedOutputStream.
using System.IO;
using WireType = Google.Protobuf.WireFormat.WireType;

namespace Google.ProtocolBuffers
{
    /// <summary>
    /// Each Write* puts the field's tag before its value; each Compute*Size counts both.
    /// </summary>
    public sealed class CodedOutputStream
    {
        private readonly Google.Protobuf.CodedOutputStream _output;

        private CodedOutputStream(Google.Protobuf.CodedOutputStream output)
        {
            _output = output;
        }

        public static CodedOutputStream CreateInstance(Stream output)
        {
            return new CodedOutputStream(new Google.Protobuf.CodedOutputStream(output, true));
        }

        public static CodedOutputStream CreateInstance(byte[] data)
        {
            return new CodedOutputStream(new Google.Protobuf.CodedOutputStream(data));
        }

        public void WriteInt32(int fieldNumber, int value)
        {
            _output.WriteTag(fieldNumber, WireType.Varint);
            _output.WriteInt32(value);
        }

        public void WriteInt64(int fieldNumber, long value)
        {
            _output.WriteTag(fieldNumber, WireType.Varint);
            _output.WriteInt64(value);
        }

        public void WriteDouble(int fieldNumber, double value)
        {
            _output.WriteTag(fieldNumber, WireType.Fixed64);
            _output.WriteDouble(value);
        }

        public void WriteBool(int fieldNumber, bool value)
        {
            _output.WriteTag(fieldNumber, WireType.Varint);
            _output.WriteBool(value);
        }

        public void WriteEnum(int fieldNumber, int value)
        {
            _output.WriteTag(fieldNumber, WireType.Varint);
            _output.WriteEnum(value);
        }

        public void WriteString(int fieldNumber, string value)
        {
            _output.WriteTag(fieldNumber, WireType.LengthDelimited);
            _output.WriteString(value);
        }

        public void WriteBytes(int fieldNumber, ByteString value)
        {
            _output.WriteTag(fieldNumber, WireType.LengthDelimited);
            _output.WriteBytes(value.Bytes);
        }

        public void WriteMessage(int fieldNumber, IMessageLite value)
        {
            _output.WriteTag(fieldNumber, WireType.LengthDelimited);
            _output.WriteLength(value.SerializedSize);
            value.WriteTo(this);
        }

        /// <summary>
        /// Internal in this stub, as is CheckNoSpaceLeft below, so only this runtime's own classes
        /// can call them; the library's CodedOutputStream has both as public methods.
        /// </summary>
        internal void Flush()
        {
            _output.Flush();
        }

        internal void CheckNoSpaceLeft()
        {
            _output.CheckNoSpaceLeft();
        }

        public static int ComputeInt32Size(int fieldNumber, int value)
        {
            return Google.Protobuf.CodedOutputStream.ComputeTagSize(fieldNumber) + Google.Protobuf.CodedOutputStream.ComputeInt32Size(value);
        }

        public static int ComputeInt64Size(int fieldNumber, long value)
        {
            return Google.Protobuf.CodedOutputStream.ComputeTagSize(fieldNumber) + Google.Protobuf.CodedOutputStream.ComputeInt64Size(value);
        }

        public static int ComputeDoubleSize(int fieldNumber, double value)
        {
            return Google.Protobuf.CodedOutputStream.ComputeTagSize(fieldNumber) + Google.Protobuf.CodedOutputStream.ComputeDoubleSize(value);
        }

        public static int ComputeBoolSize(int fieldNumber, bool value)
        {
            return Google.Protobuf.CodedOutputStream.ComputeTagSize(fieldNumber) + Google.Protobuf.CodedOutputStream.ComputeBoolSize(value);
        }

        public static int ComputeEnumSize(int fieldNumber, int value)
        {
            return Google.Protobuf.CodedOutputStream.ComputeTagSize(fieldNumber) + Google.Protobuf.CodedOutputStream.ComputeEnumSize(value);
        }

        public static int ComputeStringSize(int fieldNumber, string value)
        {
            return Google.Protobuf.CodedOutputStream.ComputeTagSize(fieldNumber) + Google.Protobuf.CodedOutputStream.ComputeStringSize(value);
        }

        public static int ComputeBytesSize(int fieldNumber, ByteString value)
        {
            return Google.Protobuf.CodedOutputStream.ComputeTagSize(fieldNumber) + Google.Protobuf.CodedOutputStream.ComputeBytesSize(value.Bytes);
        }

        public static int ComputeMessageSize(int fieldNumber, IMessageLite value)
        {
            var size = value.SerializedSize;
            return Google.Protobuf.CodedOutputStream.ComputeTagSize(fieldNumber) + Google.Protobuf.CodedOutputStream.ComputeLengthSize(size) + size;
        }
    }
}
