// Stands in for the protobuf-csharp-port lite runtime: base class of the generated messages.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Google.ProtocolBuffers
{
    /// <summary>
    /// A message is immutable once its builder hands it over; the generated class writes its own
    /// fields, this base turns that into bytes and text.
    /// </summary>
    public abstract class GeneratedMessageLite<TMessage, TBuilder> : IMessageLite
        where TMessage : GeneratedMessageLite<TMessage, TBuilder>
        where TBuilder : GeneratedBuilderLite<TMessage, TBuilder>
    {
        protected abstract TMessage ThisMessage { get; }

        public abstract TMessage DefaultInstanceForType { get; }

        public abstract bool IsInitialized { get; }

        public abstract int SerializedSize { get; }

        public abstract void WriteTo(CodedOutputStream output);

        public abstract void PrintTo(TextWriter writer);

        public abstract TBuilder ToBuilder();

        public abstract TBuilder CreateBuilderForType();

        public byte[] ToByteArray()
        {
            var data = new byte[SerializedSize];
            var output = CodedOutputStream.CreateInstance(data);
            WriteTo(output);
            output.CheckNoSpaceLeft();
            return data;
        }

        public void WriteTo(Stream output)
        {
            var codedOutput = CodedOutputStream.CreateInstance(output);
            WriteTo(codedOutput);
            codedOutput.Flush();
        }

        public sealed override string ToString()
        {
            var writer = new StringWriter(CultureInfo.InvariantCulture);
            PrintTo(writer);
            return writer.ToString();
        }

        protected static void PrintField(string name, bool hasValue, object value, TextWriter writer)
        {
            if (hasValue)
            {
                PrintValue(name, value, writer);
            }
        }

        protected static void PrintField<T>(string name, IList<T> value, TextWriter writer)
        {
            foreach (T element in value)
            {
                PrintValue(name, element, writer);
            }
        }

        /// <summary>
        /// Writes "name: value" lines in the protobuf text form: a nested message goes between
        /// braces, strings and bytes in quotes with anything outside printable ASCII as an octal
        /// escape.
        /// </summary>
        private static void PrintValue(string name, object value, TextWriter writer)
        {
            var message = value as IMessageLite;
            var text = value as string;
            var bytes = value as ByteString;
            if (message != null)
            {
                writer.WriteLine("{0} {{", name);
                message.PrintTo(writer);
                writer.WriteLine("}");
            }
            else if (text != null || bytes != null)
            {
                writer.WriteLine("{0}: \"{1}\"", name, Escape(text != null ? Encoding.UTF8.GetBytes(text) : bytes.ToByteArray()));
            }
            else if (value is bool)
            {
                writer.WriteLine("{0}: {1}", name, (bool)value ? "true" : "false");
            }
            else
            {
                writer.WriteLine("{0}: {1}", name, Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }

        private static string Escape(byte[] bytes)
        {
            var builder = new StringBuilder();
            foreach (var b in bytes)
            {
                if (b == '"' || b == '\\')
                {
                    builder.Append('\\').Append((char)b);
                }
                else if (b >= 0x20 && b < 0x7f)
                {
                    builder.Append((char)b);
                }
                else
                {
                    // Control bytes come out as three-digit octal, so a newline prints as \012 and
                    // a tab as \011; the library's text escaping gives the short C forms such as
                    // \n and \t for these and also escapes a single quote, which this stub prints
                    // unchanged.
                    builder.Append('\\').Append(Convert.ToString(b, 8).PadLeft(3, '0'));
                }
            }
            return builder.ToString();
        }
    }
}
