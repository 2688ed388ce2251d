/*
 * Defines the ConfirmAndroidResult protocol buffer message and its Builder; the message's only
 * content is a repeated list of AndroidResultItem under field number 1. Messages are read by
 * creating a builder, merging bytes or another message into it, and finishing it. The Builder owns
 * a private message instance until BuildPartial freezes its item list and hands the message over.
 * After that, the builder refuses to build again until Clear is called. Equality, hashing,
 * printing and size are all derived from the item list.
 */
using Google.ProtocolBuffers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

#pragma warning disable 1591, 0612
#region Designer generated code

namespace Proto {
  public sealed class ConfirmAndroidResult : GeneratedMessageLite<ConfirmAndroidResult, ConfirmAndroidResult.Builder>
  {
    /// <summary>
    /// An empty message shared by all callers. MergeFrom compares against it by reference to skip
    /// merging nothing.
    /// </summary>
    private static readonly ConfirmAndroidResult defaultInstance = new Builder().BuildPartial();

    /// <summary>
    /// Calvaling the file descriptor forces the static setup of the Purchase proto file to run
    /// before this type is used.
    /// </summary>
    static ConfirmAndroidResult() {
      object.ReferenceEquals(Proto.Files.Purchase.Descriptor, null);
    }

    /// <summary>
    /// Written with the length-delimited wire type, field 1 gives the tag 1 &lt;&lt; 3 | 2 = 10
    /// that MergeFrom matches.
    /// </summary>
    public const int ItemsFieldNumber = 1;
    /// <summary>
    /// Stays mutable while a Builder owns it and is made read-only by BuildPartial, so a built
    /// message's items cannot be changed through ItemsList.
    /// </summary>
    private pb::Collections.PopsicleList<global::Proto.AndroidResultItem> items_ = new pb::Collections.PopsicleList<global::Proto.AndroidResultItem>();
    public IList<global::Proto.AndroidResultItem> ItemsList {
      get { return items_; }
    }
    public int ItemsCount {
      get { return items_.Count; }
    }
    public global::Proto.AndroidResultItem GetItems(int index) {
      return items_[index];
    }

    /// <summary>
    /// True for an empty list; otherwise false as soon as one item reports itself uninitialized.
    /// </summary>
    public override bool IsInitialized {
      get {
        foreach (AndroidResultItem element in ItemsList) {
          if (!element.IsInitialized) return false;
        }
        return true;
      }
    }

    /// <summary>
    /// Each item is written as its own field-1 message in list order, which is how a repeated field
    /// is encoded.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      foreach (global::Proto.AndroidResultItem element in ItemsList) {
        output.WriteMessage(1, element);
      }
    }

    /// <summary>
    /// -1 marks the size as not yet computed. The first read sums each item's framed size and
    /// caches it, which stays correct only because a built message's list no longer changes.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        foreach (global::Proto.AndroidResultItem element in ItemsList) {
          size += pb::CodedOutputStream.ComputeMessageSize(1, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    public static ConfirmAndroidResult DefaultInstance {
      get { return defaultInstance; }
    }

    public override ConfirmAndroidResult DefaultInstanceForType {
      get { return DefaultInstance; }
    }

    protected override ConfirmAndroidResult ThisMessage {
      get { return this; }
    }

    /// <summary>
    /// XOR makes the hash independent of item order. Equals needs the same items in the same order,
    /// so equal messages still give equal hashes.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
    foreach(AndroidResultItem i in items_)
      hash ^= i.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Two messages are equal when they have the same number of items and each pair at the same
    /// index is equal. Null or another type gives false.
    /// </summary>
    public override bool Equals(object obj) {
      ConfirmAndroidResult other = obj as ConfirmAndroidResult;
      if (other == null)
        return false;
      if (items_.Count != other.items_.Count) return false;
      for (int ix = 0; ix < items_.Count; ix++)
        if (!items_[ix].Equals(other.items_[ix])) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("Items", items_, writer);
    }

    /// <summary>
    /// Every ParseFrom and ParseDelimitedFrom overload starts a new builder, merges the input into
    /// it and finishes with BuildParsed. The registry overloads pass the extension registry through
    /// to the merge.
    /// </summary>
    public static ConfirmAndroidResult ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ConfirmAndroidResult ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static ConfirmAndroidResult ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ConfirmAndroidResult ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static ConfirmAndroidResult ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ConfirmAndroidResult ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// The delimited form reads a length prefix before the message, so several messages can follow
    /// one another on one stream.
    /// </summary>
    public static ConfirmAndroidResult ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static ConfirmAndroidResult ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static ConfirmAndroidResult ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ConfirmAndroidResult ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// A built message is read-only, so changes go through a new builder that has this message's
    /// items merged into it.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(ConfirmAndroidResult prototype) {
      return new Builder().MergeFrom(prototype);
    }

    public sealed class Builder : GeneratedBuilderLite<ConfirmAndroidResult, Builder>
    {
      /// <summary>
      /// The message being filled. BuildPartial sets it to null, which is how a second build is
      /// detected.
      /// </summary>
      private ConfirmAndroidResult result = new ConfirmAndroidResult();

      public Builder() {}

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override ConfirmAndroidResult MessageBeingBuilt {
        get { return result; }
      }

      /// <summary>
      /// Replacing the message instead of emptying it also makes the builder usable again after
      /// BuildPartial.
      /// </summary>
      public override Builder Clear() {
        result = new ConfirmAndroidResult();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override ConfirmAndroidResult DefaultInstanceForType {
        get { return global::Proto.ConfirmAndroidResult.DefaultInstance; }
      }

      /// <summary>
      /// Freezes the item list, hands the message to the caller and drops the builder's reference,
      /// so a second call throws InvalidOperationException.
      /// </summary>
      public override ConfirmAndroidResult BuildPartial() {
        if (result == null) {
          throw new System.InvalidOperationException("build() has already been called on this Builder");
        }
        result.items_.MakeReadOnly();
        ConfirmAndroidResult returnMe = result;
        result = null;
        return returnMe;
      }

      /// <summary>
      /// Another ConfirmAndroidResult takes the typed merge below; any other message type is left
      /// to the base builder.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is ConfirmAndroidResult) {
          return MergeFrom((ConfirmAndroidResult) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Repeated fields are appended, not replaced. For example, a builder holding 2 items that
      /// merges a message with 3 items ends with 5.
      /// </summary>
      public override Builder MergeFrom(ConfirmAndroidResult other) {
        if (other == global::Proto.ConfirmAndroidResult.DefaultInstance) return this;
        if (other.items_.Count != 0) {
          base.AddRange(other.items_, result.items_);
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Reads tags until tag 0 (end of input) or an end-group tag, which ends a nested group. Tag
      /// 10 adds one item, so items keep their stream order, and any other field goes to
      /// ParseUnknownField. The order of the case labels does not affect which one matches.
      /// </summary>
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          uint tag = input.ReadTag();
          switch (tag) {
            case 0: {
              return this;
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            case 10: {
              // The nested item is read as a length-bounded message into its own builder and
              // finished with BuildPartial, so its fields are not checked here.
              global::Proto.AndroidResultItem.Builder subBuilder = global::Proto.AndroidResultItem.CreateBuilder();
              input.ReadMessage(subBuilder, extensionRegistry);
              AddItems(subBuilder.BuildPartial());
              break;
            }
          }
        }
      }


        /// <summary>
        /// Returns the builder's live list, so changes made through it go straight into the message
        /// being built.
        /// </summary>
        public pbc::IPopsicleList<global::Proto.AndroidResultItem> ItemsList {
          get { return result.items_; }
        }
        public int ItemsCount {
          get { return result.ItemsCount; }
        }
        public global::Proto.AndroidResultItem GetItems(int index) {
          return result.GetItems(index);
        }
        /// <summary>
        /// Replaces the item at index. A null value throws, and an index outside the list throws
        /// from the list.
        /// </summary>
        public Builder SetItems(int index, global::Proto.AndroidResultItem value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          result.items_[index] = value;
          return this;
        }
        /// <summary>
        /// The Builder overloads finish the item with Build, which checks its initialization,
        /// unlike the parse path above.
        /// </summary>
        public Builder SetItems(int index, global::Proto.AndroidResultItem.Builder builderForValue) {
          pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
          result.items_[index] = builderForValue.Build();
          return this;
        }
        public Builder AddItems(global::Proto.AndroidResultItem value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          result.items_.Add(value);
          return this;
        }
        public Builder AddItems(global::Proto.AndroidResultItem.Builder builderForValue) {
          pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
          result.items_.Add(builderForValue.Build());
          return this;
        }
        /// <summary>
        /// Appends every value, in the given order, through the base helper.
        /// </summary>
        public Builder AddRangeItems(scg::IEnumerable<global::Proto.AndroidResultItem> values) {
          base.AddRange(values, result.items_);
          return this;
        }
        /// <summary>
        /// Empties the list in place; the builder keeps its current message.
        /// </summary>
        public Builder ClearItems() {
          result.items_.Clear();
          return this;
        }
    }
  }

}

#endregion


#pragma warning restore 1591, 0612
