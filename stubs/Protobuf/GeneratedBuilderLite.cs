// Stands in for the protobuf-csharp-port lite runtime: base class of the generated builders.
using System.Collections.Generic;
using System.IO;

namespace Google.ProtocolBuffers
{
    /// <summary>
    /// The generated builder merges fields from a message or a CodedInputStream; this base adds the
    /// other input forms, the required-field checks and list copying.
    /// </summary>
    public abstract class GeneratedBuilderLite<TMessage, TBuilder> : IBuilderLite
        where TMessage : GeneratedMessageLite<TMessage, TBuilder>
        where TBuilder : GeneratedBuilderLite<TMessage, TBuilder>
    {
        protected abstract TBuilder ThisBuilder { get; }

        protected abstract TMessage MessageBeingBuilt { get; }

        public abstract TMessage DefaultInstanceForType { get; }

        public abstract TBuilder Clear();

        public abstract TBuilder Clone();

        public abstract TMessage BuildPartial();

        public abstract TBuilder MergeFrom(TMessage other);

        public abstract TBuilder MergeFrom(CodedInputStream input, ExtensionRegistry extensionRegistry);

        public bool IsInitialized
        {
            get { return MessageBeingBuilt.IsInitialized; }
        }

        public TMessage Build()
        {
            if (!IsInitialized)
            {
                throw new UninitializedMessageException(MessageBeingBuilt);
            }
            return BuildPartial();
        }

        /// <summary>
        /// Finishes a parse: data that lacks a required field is rejected as malformed.
        /// </summary>
        public TMessage BuildParsed()
        {
            if (!IsInitialized)
            {
                throw new InvalidProtocolBufferException("Message " + typeof(TMessage).Name + " is missing required fields.");
            }
            return BuildPartial();
        }

        /// <summary>
        /// A message of another type is merged by its fields' numbers, through its encoding.
        /// </summary>
        public virtual TBuilder MergeFrom(IMessageLite other)
        {
            return MergeFrom(other.ToByteArray());
        }

        public virtual TBuilder MergeFrom(CodedInputStream input)
        {
            return MergeFrom(input, ExtensionRegistry.Empty);
        }

        public TBuilder MergeFrom(ByteString data)
        {
            return MergeFrom(data, ExtensionRegistry.Empty);
        }

        public TBuilder MergeFrom(ByteString data, ExtensionRegistry extensionRegistry)
        {
            return MergeWhole(data.CreateCodedInput(), extensionRegistry);
        }

        public TBuilder MergeFrom(byte[] data)
        {
            return MergeFrom(data, ExtensionRegistry.Empty);
        }

        public TBuilder MergeFrom(byte[] data, ExtensionRegistry extensionRegistry)
        {
            return MergeWhole(CodedInputStream.CreateInstance(data), extensionRegistry);
        }

        public TBuilder MergeFrom(Stream input)
        {
            return MergeFrom(input, ExtensionRegistry.Empty);
        }

        public TBuilder MergeFrom(Stream input, ExtensionRegistry extensionRegistry)
        {
            return MergeWhole(CodedInputStream.CreateInstance(input), extensionRegistry);
        }

        public TBuilder MergeDelimitedFrom(Stream input)
        {
            return MergeDelimitedFrom(input, ExtensionRegistry.Empty);
        }

        /// <summary>
        /// Reads a varint length, then exactly that many bytes, so several messages can share one
        /// stream.
        /// </summary>
        public TBuilder MergeDelimitedFrom(Stream input, ExtensionRegistry extensionRegistry)
        {
            var data = new byte[CodedInputStream.ReadLength(input)];
            var offset = 0;
            while (offset < data.Length)
            {
                var read = input.Read(data, offset, data.Length - offset);
                if (read <= 0)
                {
                    throw new InvalidProtocolBufferException("Truncated delimited message.");
                }
                offset += read;
            }
            return MergeFrom(data, extensionRegistry);
        }

        IBuilderLite IBuilderLite.WeakMergeFrom(CodedInputStream input, ExtensionRegistry extensionRegistry)
        {
            return MergeFrom(input, extensionRegistry);
        }

        protected virtual bool ParseUnknownField(CodedInputStream input, ExtensionRegistry extensionRegistry, uint tag)
        {
            return input.SkipField(tag);
        }

        /// <summary>
        /// Appends every element of source; a null source or null element throws before anything
        /// is added.
        /// </summary>
        protected void AddRange<T>(IEnumerable<T> source, IList<T> destination)
        {
            ThrowHelper.ThrowIfNull(source, "source");
            var items = new List<T>(source);
            foreach (T item in items)
            {
                ThrowHelper.ThrowIfNull(item, "source");
            }
            foreach (T item in items)
            {
                destination.Add(item);
            }
        }

        private TBuilder MergeWhole(CodedInputStream input, ExtensionRegistry extensionRegistry)
        {
            MergeFrom(input, extensionRegistry);
            input.CheckLastTagWas(0);
            return ThisBuilder;
        }
    }
}
