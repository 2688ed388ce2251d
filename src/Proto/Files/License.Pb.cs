// Messages of the License service (holder Proto.Files.License), in the layout of Purchase.Pb.cs.

using pb = global::Google.ProtocolBuffers;

#region Messages
namespace Proto {

  /// <summary>
  /// Request with two fields, a device id string as field 1 and a start timestamp as field 2, and
  /// IsInitialized requires both. Other code reads it through the getters only; the nested Builder
  /// is what writes its private fields, and every ParseFrom overload also goes through that
  /// Builder.
  /// </summary>
  public sealed class TrialRequest : pb::GeneratedMessageLite<TrialRequest, TrialRequest.Builder> {
    /// <summary>
    /// Shared instance with no field set, made once by the static constructor; Builder.MergeFrom
    /// returns at once when handed it.
    /// </summary>
    private static readonly TrialRequest defaultInstance;
    /// <summary>
    /// Field numbers on the wire; WriteTo, SerializedSize and the parse loop use the same numbers
    /// as literals, so a change here has to be made there as well.
    /// </summary>
    public const int DeviceUIdFieldNumber = 1;
    /// <summary>
    /// Presence flag, set only by the builder's setter; it lets HasDeviceUId tell an explicitly set
    /// value from the initial one, which the getter returns alike.
    /// </summary>
    private bool hasDeviceUId;
    private string deviceUId_ = "";
    public const int StartTimestampFieldNumber = 2;
    private bool hasStartTimestamp;
    private long startTimestamp_;
    /// <summary>
    /// Builds the default instance from an empty builder, then reads
    /// Proto.Files.License.Descriptor; reading that static member runs the holder class's static
    /// initialization if it hasn't run yet, and the comparison's result is discarded.
    /// </summary>
    static TrialRequest() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::Proto.Files.License.Descriptor, null);
    }

    /// <summary>
    /// -1 means not yet computed; the first read of SerializedSize stores the size here and every
    /// later read returns it without recounting.
    /// </summary>
    private int memoizedSerializedSize = -1;

    public static TrialRequest DefaultInstance {
      get { return defaultInstance; }
    }

    public override TrialRequest DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override TrialRequest ThisMessage {
      get { return this; }
    }

    /// <summary>
    /// Check this before relying on DeviceUId, since the getter gives the same result for an unset
    /// field and for one set to its initial value.
    /// </summary>
    public bool HasDeviceUId {
      get { return hasDeviceUId; }
    }
    public string DeviceUId {
      get { return deviceUId_; }
    }

    public bool HasStartTimestamp {
      get { return hasStartTimestamp; }
    }
    public long StartTimestamp {
      get { return startTimestamp_; }
    }

    /// <summary>
    /// False unless both fields were set; an empty TrialRequest, such as the default instance, is
    /// not initialized.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasDeviceUId) return false;
        if (!hasStartTimestamp) return false;
        return true;
      }
    }

    /// <summary>
    /// Writes only fields whose presence flag is set, in field-number order; a field explicitly set
    /// to its initial value is still written, because only the flag is tested.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (HasDeviceUId) {
        output.WriteString(1, DeviceUId);
      }
      if (HasStartTimestamp) {
        output.WriteInt64(2, StartTimestamp);
      }
    }

    /// <summary>
    /// Counts the same fields WriteTo writes, each Compute call including the tag as well as the
    /// value. Once stored, the size is never recounted, so it depends on the message not changing
    /// after the first read.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (HasDeviceUId) {
          size += pb::CodedOutputStream.ComputeStringSize(1, DeviceUId);
        }
        if (HasStartTimestamp) {
          size += pb::CodedOutputStream.ComputeInt64Size(2, StartTimestamp);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// Starts from the type's hash and XORs in each present field, so messages that Equals accepts
    /// always hash alike. String hashes can differ between processes, so this value is not fit to
    /// store.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasDeviceUId) hash ^= deviceUId_.GetHashCode();
      if (hasStartTimestamp) hash ^= startTimestamp_.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Equal only to another TrialRequest with the same presence flags and, for each present field,
    /// an equal value; values of absent fields are never compared.
    /// </summary>
    public override bool Equals(object obj) {
      TrialRequest other = obj as TrialRequest;
      if (other == null) return false;
      if (hasDeviceUId != other.hasDeviceUId || (hasDeviceUId && !deviceUId_.Equals(other.deviceUId_))) return false;
      if (hasStartTimestamp != other.hasStartTimestamp || (hasStartTimestamp && !startTimestamp_.Equals(other.startTimestamp_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("DeviceUId", hasDeviceUId, deviceUId_, writer);
      PrintField("StartTimestamp", hasStartTimestamp, startTimestamp_, writer);
    }

    /// <summary>
    /// Each ParseFrom overload merges the input into a fresh builder and finishes with BuildParsed.
    /// The ByteString, byte array and Stream merges are inherited from the builder's base type,
    /// hence the cast back to Builder.
    /// </summary>
    public static TrialRequest ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static TrialRequest ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static TrialRequest ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    /// <summary>
    /// Reads a length prefix before the message, so several delimited messages can follow one
    /// another in one stream.
    /// </summary>
    public static TrialRequest ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static TrialRequest ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// Copies this message's set fields into a new builder; building from it yields a new message
    /// and leaves this one as it was.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(TrialRequest prototype) {
      return (Builder) new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Collects values in one private message and hands that object out once. After BuildPartial
    /// the builder holds null: setters and a second build fail until Clear gives it a new message.
    /// </summary>
    public sealed class Builder : pb::GeneratedBuilderLite<TrialRequest, Builder> {
      /// <summary>
      /// The setters write straight into this message's private fields, which a nested class may
      /// reach.
      /// </summary>
      private TrialRequest result = new TrialRequest();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override TrialRequest MessageBeingBuilt {
        get { return result; }
      }

      /// <summary>
      /// Swaps in a new message instead of resetting fields, which also makes a builder usable
      /// again after it has built.
      /// </summary>
      public override Builder Clear() {
        result = new TrialRequest();
        return this;
      }

      /// <summary>
      /// The copy gets its own message through MergeFrom, so later changes to either builder don't
      /// reach the other.
      /// </summary>
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      /// <summary>
      /// Points at the type's shared default instance, not at the message this builder is filling.
      /// </summary>
      public override TrialRequest DefaultInstanceForType {
        get { return global::Proto.TrialRequest.DefaultInstance; }
      }

      /// <summary>
      /// Returns the message itself, not a copy, and drops the reference, so no later setter call
      /// through this builder can change a message already handed out.
      /// </summary>
      public override TrialRequest BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        TrialRequest returnMe = result;
        result = null;
        return returnMe;
      }

      /// <summary>
      /// A TrialRequest takes the typed merge below; any other message type is passed to the base
      /// implementation.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is TrialRequest) {
          return MergeFrom((TrialRequest) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Copies only the fields set in other, overwriting this builder's values for them; fields
      /// unset in other keep what the builder had. The default instance has none set, so merging it
      /// is skipped outright.
      /// </summary>
      public override Builder MergeFrom(TrialRequest other) {
        if (other == global::Proto.TrialRequest.DefaultInstance) return this;
        if (other.HasDeviceUId) {
          DeviceUId = other.DeviceUId;
        }
        if (other.HasStartTimestamp) {
          StartTimestamp = other.StartTimestamp;
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        // Parses with an empty extension registry, so no extension is recognised.
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Loops until ReadTag returns 0 at the end of the input, or until an end-group tag ends an
      /// enclosing group. A tag is the field number times eight plus the wire type: 10 = 1 × 8 + 2
      /// is field 1 as a length-delimited string, and 16 = 2 × 8 + 0 is field 2 as a varint.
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
              // Any other tag is handed to ParseUnknownField and the loop goes on, so an
              // unrecognised field doesn't end the parse.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            case 10: {
              // Assigning through the property sets the presence flag too; if field 1 occurs
              // twice, the later value wins.
              DeviceUId = input.ReadString();
              break;
            }
            case 16: {
              StartTimestamp = input.ReadInt64();
              break;
            }
          }
        }
      }

      public string DeviceUId {
        get { return result.DeviceUId; }
        set { SetDeviceUId(value); }
      }
      /// <summary>
      /// Rejects null before touching the message, so the flag is never raised for a null value.
      /// </summary>
      public Builder SetDeviceUId(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasDeviceUId = true;
        result.deviceUId_ = value;
        return this;
      }

      public long StartTimestamp {
        get { return result.StartTimestamp; }
        set { SetStartTimestamp(value); }
      }
      /// <summary>
      /// A long can't be null, so there is no check; every value, zero and negatives included, is
      /// stored and flagged.
      /// </summary>
      public Builder SetStartTimestamp(long value) {
        result.hasStartTimestamp = true;
        result.startTimestamp_ = value;
        return this;
      }
    }
  }

  /// <summary>
  /// Request with a device id (field 1) and a session key (field 2). Only the device id is
  /// required, so a VerifyRequest without a session key still passes IsInitialized; when set, the
  /// key is written like any other field.
  /// </summary>
  public sealed class VerifyRequest : pb::GeneratedMessageLite<VerifyRequest, VerifyRequest.Builder> {
    private static readonly VerifyRequest defaultInstance;
    public const int DeviceUIdFieldNumber = 1;
    private bool hasDeviceUId;
    private string deviceUId_ = "";
    public const int SessionKeyFieldNumber = 2;
    private bool hasSessionKey;
    /// <summary>
    /// The session key starts unset; while absent it is left off the wire and IsInitialized doesn't
    /// look at it.
    /// </summary>
    private string sessionKey_ = "";
    /// <summary>
    /// Same start-up as TrialRequest: the default instance comes from an empty builder, and the
    /// Descriptor read then runs the holder's static initialization if it hasn't run.
    /// </summary>
    static VerifyRequest() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::Proto.Files.License.Descriptor, null);
    }

    private int memoizedSerializedSize = -1;

    public static VerifyRequest DefaultInstance {
      get { return defaultInstance; }
    }

    public override VerifyRequest DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override VerifyRequest ThisMessage {
      get { return this; }
    }

    public bool HasDeviceUId {
      get { return hasDeviceUId; }
    }
    public string DeviceUId {
      get { return deviceUId_; }
    }

    public bool HasSessionKey {
      get { return hasSessionKey; }
    }
    public string SessionKey {
      get { return sessionKey_; }
    }

    /// <summary>
    /// Checks field 1 only; the session key may be absent.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasDeviceUId) return false;
        return true;
      }
    }

    /// <summary>
    /// Both fields are strings and go out length-delimited under field numbers 1 and 2; an unset
    /// field adds no bytes.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (HasDeviceUId) {
        output.WriteString(1, DeviceUId);
      }
      if (HasSessionKey) {
        output.WriteString(2, SessionKey);
      }
    }

    /// <summary>
    /// Sums the same two optional strings that WriteTo writes; the cache makes every later read
    /// return the first result.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (HasDeviceUId) {
          size += pb::CodedOutputStream.ComputeStringSize(1, DeviceUId);
        }
        if (HasSessionKey) {
          size += pb::CodedOutputStream.ComputeStringSize(2, SessionKey);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// XOR of the type hash and each present string's hash; absent fields leave the hash untouched,
    /// matching Equals, which ignores their values.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasDeviceUId) hash ^= deviceUId_.GetHashCode();
      if (hasSessionKey) hash ^= sessionKey_.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Compares presence flags first, then the strings by value with string.Equals, which is
    /// ordinal.
    /// </summary>
    public override bool Equals(object obj) {
      VerifyRequest other = obj as VerifyRequest;
      if (other == null) return false;
      if (hasDeviceUId != other.hasDeviceUId || (hasDeviceUId && !deviceUId_.Equals(other.deviceUId_))) return false;
      if (hasSessionKey != other.hasSessionKey || (hasSessionKey && !sessionKey_.Equals(other.sessionKey_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("DeviceUId", hasDeviceUId, deviceUId_, writer);
      PrintField("SessionKey", hasSessionKey, sessionKey_, writer);
    }

    public static VerifyRequest ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VerifyRequest ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static VerifyRequest ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    /// <summary>
    /// Like the other ParseDelimitedFrom methods, expects a length prefix before the message bytes.
    /// </summary>
    public static VerifyRequest ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static VerifyRequest ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    /// <summary>
    /// Starts a fresh builder and merges the prototype into it, so the prototype itself is never
    /// changed.
    /// </summary>
    public static Builder CreateBuilder(VerifyRequest prototype) {
      return (Builder) new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Same single-use lifecycle as TrialRequest.Builder: one message filled by setters, handed out
    /// by BuildPartial, replaced by Clear.
    /// </summary>
    public sealed class Builder : pb::GeneratedBuilderLite<VerifyRequest, Builder> {
      private VerifyRequest result = new VerifyRequest();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override VerifyRequest MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new VerifyRequest();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override VerifyRequest DefaultInstanceForType {
        get { return global::Proto.VerifyRequest.DefaultInstance; }
      }

      /// <summary>
      /// Throws InvalidOperationException once the message has been handed out, since result is
      /// then null.
      /// </summary>
      public override VerifyRequest BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        VerifyRequest returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is VerifyRequest) {
          return MergeFrom((VerifyRequest) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Copies set fields only; a set session key in other overwrites the builder's, an unset one
      /// leaves it alone.
      /// </summary>
      public override Builder MergeFrom(VerifyRequest other) {
        if (other == global::Proto.VerifyRequest.DefaultInstance) return this;
        if (other.HasDeviceUId) {
          DeviceUId = other.DeviceUId;
        }
        if (other.HasSessionKey) {
          SessionKey = other.SessionKey;
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Tag 10 is field 1 and tag 18 is field 2 (2 × 8 + 2), both length-delimited strings; tag 0
      /// ends the loop at the end of input.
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
              DeviceUId = input.ReadString();
              break;
            }
            case 18: {
              SessionKey = input.ReadString();
              break;
            }
          }
        }
      }

      public string DeviceUId {
        get { return result.DeviceUId; }
        set { SetDeviceUId(value); }
      }
      public Builder SetDeviceUId(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasDeviceUId = true;
        result.deviceUId_ = value;
        return this;
      }

      public string SessionKey {
        get { return result.SessionKey; }
        set { SetSessionKey(value); }
      }
      /// <summary>
      /// Like SetDeviceUId, null is rejected before the flag is set, so HasSessionKey is true only
      /// for a non-null key.
      /// </summary>
      public Builder SetSessionKey(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasSessionKey = true;
        result.sessionKey_ = value;
        return this;
      }
    }
  }

  /// <summary>
  /// Reply to StartTrial and Verify; License is the encrypted LicenseInfo, present when Result is OK.
  /// </summary>
  public sealed class LicenseResult : pb::GeneratedMessageLite<LicenseResult, LicenseResult.Builder>, global::IOperationResult {
    /// <summary>
    /// Default instance with neither field set: Result reads as OK and License as ByteString.Empty,
    /// while both presence flags are false.
    /// </summary>
    private static readonly LicenseResult defaultInstance;
    public const int ResultFieldNumber = 1;
    private bool hasResult;
    /// <summary>
    /// Because the initial value is OK, a reply lacking field 1 still reads as OK through Result;
    /// only HasResult shows whether the sender set it.
    /// </summary>
    private global::Proto.Result result_ = global::Proto.Result.OK;
    public const int LicenseFieldNumber = 2;
    private bool hasLicense;
    /// <summary>
    /// Starts as ByteString.Empty; SetLicense stores the ByteString it is given.
    /// </summary>
    private pb::ByteString license_ = pb::ByteString.Empty;
    static LicenseResult() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::Proto.Files.License.Descriptor, null);
    }

    /// <summary>
    /// -1 until SerializedSize first runs; from then on the stored size is returned.
    /// </summary>
    private int memoizedSerializedSize = -1;

    public static LicenseResult DefaultInstance {
      get { return defaultInstance; }
    }

    public override LicenseResult DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override LicenseResult ThisMessage {
      get { return this; }
    }

    public bool HasResult {
      get { return hasResult; }
    }
    public global::Proto.Result Result {
      get { return result_; }
    }

    public bool HasLicense {
      get { return hasLicense; }
    }
    public pb::ByteString License {
      get { return license_; }
    }

    /// <summary>
    /// Neither field is required, so any LicenseResult, even an empty one, passes.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }

    /// <summary>
    /// Result goes out as its int value through WriteEnum under field 1, and License as
    /// length-delimited bytes under field 2.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (HasResult) {
        output.WriteEnum(1, (int) Result);
      }
      if (HasLicense) {
        output.WriteBytes(2, License);
      }
    }

    /// <summary>
    /// Counts the enum by its int value and the bytes by their length, plus a tag for each present
    /// field, just as WriteTo writes them.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (HasResult) {
          size += pb::CodedOutputStream.ComputeEnumSize(1, (int) Result);
        }
        if (HasLicense) {
          size += pb::CodedOutputStream.ComputeBytesSize(2, License);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// The enum and ByteString hashes join the type hash by XOR only when their flags are set.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasResult) hash ^= result_.GetHashCode();
      if (hasLicense) hash ^= license_.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Presence must match first; then License is compared with ByteString.Equals, which compares
    /// the bytes, and Result by enum value.
    /// </summary>
    public override bool Equals(object obj) {
      LicenseResult other = obj as LicenseResult;
      if (other == null) return false;
      if (hasResult != other.hasResult || (hasResult && !result_.Equals(other.result_))) return false;
      if (hasLicense != other.hasLicense || (hasLicense && !license_.Equals(other.license_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("Result", hasResult, result_, writer);
      PrintField("License", hasLicense, license_, writer);
    }

    public static LicenseResult ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static LicenseResult ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static LicenseResult ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    /// <summary>
    /// Reads one length-prefixed LicenseResult from the stream.
    /// </summary>
    public static LicenseResult ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static LicenseResult ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(LicenseResult prototype) {
      return (Builder) new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Same single-use builder as above; MergeFrom and the parse loop both write through the Result
    /// and License setters.
    /// </summary>
    public sealed class Builder : pb::GeneratedBuilderLite<LicenseResult, Builder> {
      private LicenseResult result = new LicenseResult();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override LicenseResult MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new LicenseResult();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override LicenseResult DefaultInstanceForType {
        get { return global::Proto.LicenseResult.DefaultInstance; }
      }

      /// <summary>
      /// The message returned here is the one the setters filled; the builder keeps no reference to
      /// it.
      /// </summary>
      public override LicenseResult BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        LicenseResult returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is LicenseResult) {
          return MergeFrom((LicenseResult) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Copies Result and License from other only where set, so merging a reply without a license
      /// keeps any license already in the builder.
      /// </summary>
      public override Builder MergeFrom(LicenseResult other) {
        if (other == global::Proto.LicenseResult.DefaultInstance) return this;
        if (other.HasResult) {
          Result = other.Result;
        }
        if (other.HasLicense) {
          License = other.License;
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Tag 8 is field 1 as a varint, and tag 18 is field 2 as length-delimited bytes. The number
      /// from ReadEnum is cast to Proto.Result without a range check, so a number with no named
      /// member is stored as it is.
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
            case 8: {
              Result = (global::Proto.Result) input.ReadEnum();
              break;
            }
            case 18: {
              License = input.ReadBytes();
              break;
            }
          }
        }
      }

      public global::Proto.Result Result {
        get { return result.Result; }
        set { SetResult(value); }
      }
      /// <summary>
      /// No null check is needed for an enum; any value, named or not, is stored and flagged.
      /// </summary>
      public Builder SetResult(global::Proto.Result value) {
        result.hasResult = true;
        result.result_ = value;
        return this;
      }

      public pb::ByteString License {
        get { return result.License; }
        set { SetLicense(value); }
      }
      /// <summary>
      /// Null is rejected; an empty ByteString is accepted and marks License as present.
      /// </summary>
      public Builder SetLicense(pb::ByteString value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasLicense = true;
        result.license_ = value;
        return this;
      }
    }
  }

  /// <summary>
  /// The licence as stored on the device (encrypted); timestamps are UTC DateTime ticks.
  /// </summary>
  public sealed class LicenseInfo : pb::GeneratedMessageLite<LicenseInfo, LicenseInfo.Builder> {
    /// <summary>
    /// Default instance with all five fields unset; it fails IsInitialized, since every field is
    /// required.
    /// </summary>
    private static readonly LicenseInfo defaultInstance;
    public const int DeviceUIdFieldNumber = 1;
    private bool hasDeviceUId;
    private string deviceUId_ = "";
    public const int StartTimestampFieldNumber = 2;
    private bool hasStartTimestamp;
    private long startTimestamp_;
    public const int ExpireTimestampFieldNumber = 3;
    private bool hasExpireTimestamp;
    private long expireTimestamp_;
    public const int LicenseTypeFieldNumber = 4;
    private bool hasLicenseType;
    /// <summary>
    /// Reads as Trial while unset; HasLicenseType tells that apart from an explicit Trial.
    /// </summary>
    private global::Calvalin.CoinKeeper.Logic.License.LicenseType licenseType_ = global::Calvalin.CoinKeeper.Logic.License.LicenseType.Trial;
    public const int IsSyncedFieldNumber = 5;
    private bool hasIsSynced;
    /// <summary>
    /// Reads false while unset, which the getter can't tell from an explicit false; HasIsSynced
    /// can.
    /// </summary>
    private bool isSynced_;
    static LicenseInfo() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::Proto.Files.License.Descriptor, null);
    }

    private int memoizedSerializedSize = -1;

    public static LicenseInfo DefaultInstance {
      get { return defaultInstance; }
    }

    public override LicenseInfo DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override LicenseInfo ThisMessage {
      get { return this; }
    }

    public bool HasDeviceUId {
      get { return hasDeviceUId; }
    }
    public string DeviceUId {
      get { return deviceUId_; }
    }

    public bool HasStartTimestamp {
      get { return hasStartTimestamp; }
    }
    public long StartTimestamp {
      get { return startTimestamp_; }
    }

    public bool HasExpireTimestamp {
      get { return hasExpireTimestamp; }
    }
    public long ExpireTimestamp {
      get { return expireTimestamp_; }
    }

    public bool HasLicenseType {
      get { return hasLicenseType; }
    }
    public global::Calvalin.CoinKeeper.Logic.License.LicenseType LicenseType {
      get { return licenseType_; }
    }

    public bool HasIsSynced {
      get { return hasIsSynced; }
    }
    public bool IsSynced {
      get { return isSynced_; }
    }

    /// <summary>
    /// Every one of the five fields is required; a message lacking any of them, such as one built
    /// from a partly filled builder, reports false.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasDeviceUId) return false;
        if (!hasStartTimestamp) return false;
        if (!hasExpireTimestamp) return false;
        if (!hasLicenseType) return false;
        if (!hasIsSynced) return false;
        return true;
      }
    }

    /// <summary>
    /// Writes fields 1 to 5 in order: a string, two int64 values as varints, the LicenseType enum
    /// as its int value, and a bool. Unset fields are left out.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (HasDeviceUId) {
        output.WriteString(1, DeviceUId);
      }
      if (HasStartTimestamp) {
        output.WriteInt64(2, StartTimestamp);
      }
      if (HasExpireTimestamp) {
        output.WriteInt64(3, ExpireTimestamp);
      }
      if (HasLicenseType) {
        output.WriteEnum(4, (int) LicenseType);
      }
      if (HasIsSynced) {
        output.WriteBool(5, IsSynced);
      }
    }

    /// <summary>
    /// Sums the five fields by the same rules WriteTo uses; the stored value is reused on every
    /// later read.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (HasDeviceUId) {
          size += pb::CodedOutputStream.ComputeStringSize(1, DeviceUId);
        }
        if (HasStartTimestamp) {
          size += pb::CodedOutputStream.ComputeInt64Size(2, StartTimestamp);
        }
        if (HasExpireTimestamp) {
          size += pb::CodedOutputStream.ComputeInt64Size(3, ExpireTimestamp);
        }
        if (HasLicenseType) {
          size += pb::CodedOutputStream.ComputeEnumSize(4, (int) LicenseType);
        }
        if (HasIsSynced) {
          size += pb::CodedOutputStream.ComputeBoolSize(5, IsSynced);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// Each present field's hash is XORed into the type hash; since XOR ignores order, the sequence
    /// of these lines doesn't affect the result.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasDeviceUId) hash ^= deviceUId_.GetHashCode();
      if (hasStartTimestamp) hash ^= startTimestamp_.GetHashCode();
      if (hasExpireTimestamp) hash ^= expireTimestamp_.GetHashCode();
      if (hasLicenseType) hash ^= licenseType_.GetHashCode();
      if (hasIsSynced) hash ^= isSynced_.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Five checks, one per field, each requiring matching presence and, when present, an equal
    /// value; the first mismatch returns false.
    /// </summary>
    public override bool Equals(object obj) {
      LicenseInfo other = obj as LicenseInfo;
      if (other == null) return false;
      if (hasDeviceUId != other.hasDeviceUId || (hasDeviceUId && !deviceUId_.Equals(other.deviceUId_))) return false;
      if (hasStartTimestamp != other.hasStartTimestamp || (hasStartTimestamp && !startTimestamp_.Equals(other.startTimestamp_))) return false;
      if (hasExpireTimestamp != other.hasExpireTimestamp || (hasExpireTimestamp && !expireTimestamp_.Equals(other.expireTimestamp_))) return false;
      if (hasLicenseType != other.hasLicenseType || (hasLicenseType && !licenseType_.Equals(other.licenseType_))) return false;
      if (hasIsSynced != other.hasIsSynced || (hasIsSynced && !isSynced_.Equals(other.isSynced_))) return false;
      return true;
    }

    /// <summary>
    /// Prints all five fields in field-number order, each passed along with its presence flag.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("DeviceUId", hasDeviceUId, deviceUId_, writer);
      PrintField("StartTimestamp", hasStartTimestamp, startTimestamp_, writer);
      PrintField("ExpireTimestamp", hasExpireTimestamp, expireTimestamp_, writer);
      PrintField("LicenseType", hasLicenseType, licenseType_, writer);
      PrintField("IsSynced", hasIsSynced, isSynced_, writer);
    }

    public static LicenseInfo ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static LicenseInfo ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static LicenseInfo ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    /// <summary>
    /// Reads a length prefix and then one LicenseInfo of that length from the stream.
    /// </summary>
    public static LicenseInfo ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static LicenseInfo ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    /// <summary>
    /// The returned builder is independent of prototype: it owns a new message into which the set
    /// fields were copied.
    /// </summary>
    public static Builder CreateBuilder(LicenseInfo prototype) {
      return (Builder) new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Builder for the stored licence; it follows the same single-use rules as the request
    /// builders, with one setter per field.
    /// </summary>
    public sealed class Builder : pb::GeneratedBuilderLite<LicenseInfo, Builder> {
      private LicenseInfo result = new LicenseInfo();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override LicenseInfo MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new LicenseInfo();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override LicenseInfo DefaultInstanceForType {
        get { return global::Proto.LicenseInfo.DefaultInstance; }
      }

      /// <summary>
      /// Hands out the filled message and clears the builder's reference; a second call throws.
      /// </summary>
      public override LicenseInfo BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        LicenseInfo returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is LicenseInfo) {
          return MergeFrom((LicenseInfo) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// The field-by-field copy lets a caller lay a message holding, for instance, only a new
      /// ExpireTimestamp and IsSynced over an existing licence while the other three fields keep
      /// their values.
      /// </summary>
      public override Builder MergeFrom(LicenseInfo other) {
        if (other == global::Proto.LicenseInfo.DefaultInstance) return this;
        if (other.HasDeviceUId) {
          DeviceUId = other.DeviceUId;
        }
        if (other.HasStartTimestamp) {
          StartTimestamp = other.StartTimestamp;
        }
        if (other.HasExpireTimestamp) {
          ExpireTimestamp = other.ExpireTimestamp;
        }
        if (other.HasLicenseType) {
          LicenseType = other.LicenseType;
        }
        if (other.HasIsSynced) {
          IsSynced = other.IsSynced;
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Tags 10, 16, 24, 32 and 40 are fields 1 to 5, each the field number times eight plus the
      /// wire type, which is 2 for the string and 0 for the varints; 24 = 3 × 8 + 0, for example,
      /// is the expire timestamp.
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
              DeviceUId = input.ReadString();
              break;
            }
            case 16: {
              StartTimestamp = input.ReadInt64();
              break;
            }
            case 24: {
              ExpireTimestamp = input.ReadInt64();
              break;
            }
            case 32: {
              // The enum number is cast to LicenseType without a range check, so a number with no
              // named member is kept as it is.
              LicenseType = (global::Calvalin.CoinKeeper.Logic.License.LicenseType) input.ReadEnum();
              break;
            }
            case 40: {
              // ReadBool decodes a varint; the flag is set whether the value read is true or
              // false.
              IsSynced = input.ReadBool();
              break;
            }
          }
        }
      }

      public string DeviceUId {
        get { return result.DeviceUId; }
        set { SetDeviceUId(value); }
      }
      /// <summary>
      /// Rejects null, so a present device id is never null.
      /// </summary>
      public Builder SetDeviceUId(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasDeviceUId = true;
        result.deviceUId_ = value;
        return this;
      }

      public long StartTimestamp {
        get { return result.StartTimestamp; }
        set { SetStartTimestamp(value); }
      }
      /// <summary>
      /// Any long is stored and flagged; no ordering against ExpireTimestamp is checked here.
      /// </summary>
      public Builder SetStartTimestamp(long value) {
        result.hasStartTimestamp = true;
        result.startTimestamp_ = value;
        return this;
      }

      public long ExpireTimestamp {
        get { return result.ExpireTimestamp; }
        set { SetExpireTimestamp(value); }
      }
      /// <summary>
      /// Like SetStartTimestamp, stores any long, earlier or later than the start, and sets the
      /// flag.
      /// </summary>
      public Builder SetExpireTimestamp(long value) {
        result.hasExpireTimestamp = true;
        result.expireTimestamp_ = value;
        return this;
      }

      public global::Calvalin.CoinKeeper.Logic.License.LicenseType LicenseType {
        get { return result.LicenseType; }
        set { SetLicenseType(value); }
      }
      /// <summary>
      /// Stores any LicenseType value, named or not, and marks it present.
      /// </summary>
      public Builder SetLicenseType(global::Calvalin.CoinKeeper.Logic.License.LicenseType value) {
        result.hasLicenseType = true;
        result.licenseType_ = value;
        return this;
      }

      public bool IsSynced {
        get { return result.IsSynced; }
        set { SetIsSynced(value); }
      }
      /// <summary>
      /// Sets the flag for false as well as true, so HasIsSynced becomes true either way.
      /// </summary>
      public Builder SetIsSynced(bool value) {
        result.hasIsSynced = true;
        result.isSynced_ = value;
        return this;
      }
    }
  }

  /// <summary>
  /// Request with no fields: it writes no bytes, its size is 0, it is always initialized, and any
  /// two instances are equal.
  /// </summary>
  public sealed class PriceRequest : pb::GeneratedMessageLite<PriceRequest, PriceRequest.Builder> {
    private static readonly PriceRequest defaultInstance;
    /// <summary>
    /// The default instance is built from an empty builder, then the Descriptor read runs the
    /// holder's static initialization if it hasn't run.
    /// </summary>
    static PriceRequest() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::Proto.Files.License.Descriptor, null);
    }

    private int memoizedSerializedSize = -1;

    public static PriceRequest DefaultInstance {
      get { return defaultInstance; }
    }

    public override PriceRequest DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override PriceRequest ThisMessage {
      get { return this; }
    }

    public override bool IsInitialized {
      get {
        return true;
      }
    }

    /// <summary>
    /// Nothing to write; the serialized message is zero bytes long.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
    }

    /// <summary>
    /// Always yields 0; the cache only spares the repeated assignment.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// Only the type's hash, so every PriceRequest hashes alike, as Equals treats them all as
    /// equal.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      return hash;
    }

    /// <summary>
    /// Any PriceRequest is equal to any other; null and other types are not.
    /// </summary>
    public override bool Equals(object obj) {
      PriceRequest other = obj as PriceRequest;
      if (other == null) return false;
      return true;
    }

    /// <summary>
    /// No fields, so nothing is printed.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
    }

    public static PriceRequest ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static PriceRequest ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static PriceRequest ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    /// <summary>
    /// Still consumes a length prefix, which for this message is followed by no bytes of its own.
    /// </summary>
    public static PriceRequest ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static PriceRequest ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(PriceRequest prototype) {
      return (Builder) new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Builder with no setters; it only creates, clears, merges and hands out an empty
    /// PriceRequest.
    /// </summary>
    public sealed class Builder : pb::GeneratedBuilderLite<PriceRequest, Builder> {
      private PriceRequest result = new PriceRequest();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override PriceRequest MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new PriceRequest();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override PriceRequest DefaultInstanceForType {
        get { return global::Proto.PriceRequest.DefaultInstance; }
      }

      /// <summary>
      /// The single-use rule holds here too: a second call throws InvalidOperationException.
      /// </summary>
      public override PriceRequest BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        PriceRequest returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is PriceRequest) {
          return MergeFrom((PriceRequest) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Nothing to copy, so both paths return the builder unchanged.
      /// </summary>
      public override Builder MergeFrom(PriceRequest other) {
        if (other == global::Proto.PriceRequest.DefaultInstance) return this;
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// With no known fields, every tag other than 0 and an end-group tag goes to
      /// ParseUnknownField before the loop reads the next tag.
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
          }
        }
      }
    }
  }

  /// <summary>
  /// Reply carrying a Result status as its only field, field 1; it declares IOperationResult like
  /// the other result messages in this file.
  /// </summary>
  public sealed class PriceResult : pb::GeneratedMessageLite<PriceResult, PriceResult.Builder>, global::IOperationResult {
    private static readonly PriceResult defaultInstance;
    public const int ResultFieldNumber = 1;
    private bool hasResult;
    /// <summary>
    /// A reply lacking field 1 reads as OK through Result; HasResult shows whether it was sent.
    /// </summary>
    private global::Proto.Result result_ = global::Proto.Result.OK;
    static PriceResult() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::Proto.Files.License.Descriptor, null);
    }

    private int memoizedSerializedSize = -1;

    public static PriceResult DefaultInstance {
      get { return defaultInstance; }
    }

    public override PriceResult DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override PriceResult ThisMessage {
      get { return this; }
    }

    public bool HasResult {
      get { return hasResult; }
    }
    public global::Proto.Result Result {
      get { return result_; }
    }

    /// <summary>
    /// No field is required, so even an empty PriceResult is initialized.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }

    /// <summary>
    /// Field 1 goes out as the enum's int value, and only when HasResult is set.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (HasResult) {
        output.WriteEnum(1, (int) Result);
      }
    }

    /// <summary>
    /// Either 0 for an empty message or the size of one enum field with its tag.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (HasResult) {
          size += pb::CodedOutputStream.ComputeEnumSize(1, (int) Result);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// The type hash alone when Result is unset, otherwise XORed with the enum's hash.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasResult) hash ^= result_.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Two PriceResults are equal when both lack Result or both carry the same value.
    /// </summary>
    public override bool Equals(object obj) {
      PriceResult other = obj as PriceResult;
      if (other == null) return false;
      if (hasResult != other.hasResult || (hasResult && !result_.Equals(other.result_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("Result", hasResult, result_, writer);
    }

    public static PriceResult ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static PriceResult ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static PriceResult ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static PriceResult ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static PriceResult ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    /// <summary>
    /// Merges the prototype into a new builder; an unset Result in the prototype leaves the new
    /// builder's Result unset too.
    /// </summary>
    public static Builder CreateBuilder(PriceResult prototype) {
      return (Builder) new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Builder with a single setter, for Result; the usual single-use lifecycle applies.
    /// </summary>
    public sealed class Builder : pb::GeneratedBuilderLite<PriceResult, Builder> {
      private PriceResult result = new PriceResult();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override PriceResult MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new PriceResult();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override PriceResult DefaultInstanceForType {
        get { return global::Proto.PriceResult.DefaultInstance; }
      }

      /// <summary>
      /// After this call the builder's setters and Clone have no message to work on until Clear
      /// runs.
      /// </summary>
      public override PriceResult BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        PriceResult returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is PriceResult) {
          return MergeFrom((PriceResult) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Copies Result only if other has it set.
      /// </summary>
      public override Builder MergeFrom(PriceResult other) {
        if (other == global::Proto.PriceResult.DefaultInstance) return this;
        if (other.HasResult) {
          Result = other.Result;
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Tag 8 is field 1 (1 × 8 + 0), a varint holding the enum number, which is cast to
      /// Proto.Result without a check.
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
            case 8: {
              Result = (global::Proto.Result) input.ReadEnum();
              break;
            }
          }
        }
      }

      public global::Proto.Result Result {
        get { return result.Result; }
        set { SetResult(value); }
      }
      /// <summary>
      /// Any Proto.Result value is stored and flagged, OK included, so HasResult becomes true even
      /// for OK.
      /// </summary>
      public Builder SetResult(global::Proto.Result value) {
        result.hasResult = true;
        result.result_ = value;
        return this;
      }
    }
  }

  /// <summary>
  /// Same two fields as VerifyRequest, a device id (field 1) and a session key (field 2), but here
  /// IsInitialized requires both.
  /// </summary>
  public sealed class ShareBonusRequest : pb::GeneratedMessageLite<ShareBonusRequest, ShareBonusRequest.Builder> {
    private static readonly ShareBonusRequest defaultInstance;
    public const int DeviceUIdFieldNumber = 1;
    private bool hasDeviceUId;
    private string deviceUId_ = "";
    public const int SessionKeyFieldNumber = 2;
    private bool hasSessionKey;
    private string sessionKey_ = "";
    /// <summary>
    /// Static setup as in the other messages: the empty default instance first, then the Descriptor
    /// read.
    /// </summary>
    static ShareBonusRequest() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::Proto.Files.License.Descriptor, null);
    }

    private int memoizedSerializedSize = -1;

    public static ShareBonusRequest DefaultInstance {
      get { return defaultInstance; }
    }

    public override ShareBonusRequest DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override ShareBonusRequest ThisMessage {
      get { return this; }
    }

    public bool HasDeviceUId {
      get { return hasDeviceUId; }
    }
    public string DeviceUId {
      get { return deviceUId_; }
    }

    public bool HasSessionKey {
      get { return hasSessionKey; }
    }
    public string SessionKey {
      get { return sessionKey_; }
    }

    /// <summary>
    /// Unlike VerifyRequest, a missing session key makes this false.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasDeviceUId) return false;
        if (!hasSessionKey) return false;
        return true;
      }
    }

    /// <summary>
    /// Writes the two strings length-delimited, device id first; either one is left out when unset.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (HasDeviceUId) {
        output.WriteString(1, DeviceUId);
      }
      if (HasSessionKey) {
        output.WriteString(2, SessionKey);
      }
    }

    /// <summary>
    /// Must stay in step with WriteTo: both count the same two optional strings.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (HasDeviceUId) {
          size += pb::CodedOutputStream.ComputeStringSize(1, DeviceUId);
        }
        if (HasSessionKey) {
          size += pb::CodedOutputStream.ComputeStringSize(2, SessionKey);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// XORs the present strings' hashes into the type hash.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasDeviceUId) hash ^= deviceUId_.GetHashCode();
      if (hasSessionKey) hash ^= sessionKey_.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Presence flags must match, then each present string must be equal.
    /// </summary>
    public override bool Equals(object obj) {
      ShareBonusRequest other = obj as ShareBonusRequest;
      if (other == null) return false;
      if (hasDeviceUId != other.hasDeviceUId || (hasDeviceUId && !deviceUId_.Equals(other.deviceUId_))) return false;
      if (hasSessionKey != other.hasSessionKey || (hasSessionKey && !sessionKey_.Equals(other.sessionKey_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("DeviceUId", hasDeviceUId, deviceUId_, writer);
      PrintField("SessionKey", hasSessionKey, sessionKey_, writer);
    }

    public static ShareBonusRequest ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ShareBonusRequest ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ShareBonusRequest ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ShareBonusRequest ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static ShareBonusRequest ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    /// <summary>
    /// Creates a builder seeded with the prototype's set fields.
    /// </summary>
    public static Builder CreateBuilder(ShareBonusRequest prototype) {
      return (Builder) new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Builder with setters for the two strings, both of which reject null.
    /// </summary>
    public sealed class Builder : pb::GeneratedBuilderLite<ShareBonusRequest, Builder> {
      private ShareBonusRequest result = new ShareBonusRequest();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override ShareBonusRequest MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new ShareBonusRequest();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override ShareBonusRequest DefaultInstanceForType {
        get { return global::Proto.ShareBonusRequest.DefaultInstance; }
      }

      /// <summary>
      /// Hands out the message once; calling it again throws.
      /// </summary>
      public override ShareBonusRequest BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        ShareBonusRequest returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is ShareBonusRequest) {
          return MergeFrom((ShareBonusRequest) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Field-by-field copy; fields unset in other leave the builder's values as they are.
      /// </summary>
      public override Builder MergeFrom(ShareBonusRequest other) {
        if (other == global::Proto.ShareBonusRequest.DefaultInstance) return this;
        if (other.HasDeviceUId) {
          DeviceUId = other.DeviceUId;
        }
        if (other.HasSessionKey) {
          SessionKey = other.SessionKey;
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Tags 10 and 18 are fields 1 and 2 as length-delimited strings; any other tag goes to
      /// ParseUnknownField.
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
              DeviceUId = input.ReadString();
              break;
            }
            case 18: {
              SessionKey = input.ReadString();
              break;
            }
          }
        }
      }

      public string DeviceUId {
        get { return result.DeviceUId; }
        set { SetDeviceUId(value); }
      }
      /// <summary>
      /// Null throws before any change, so in that case the builder keeps its previous device id.
      /// </summary>
      public Builder SetDeviceUId(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasDeviceUId = true;
        result.deviceUId_ = value;
        return this;
      }

      public string SessionKey {
        get { return result.SessionKey; }
        set { SetSessionKey(value); }
      }
      /// <summary>
      /// As with the device id, a null key throws and leaves the builder as it was.
      /// </summary>
      public Builder SetSessionKey(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasSessionKey = true;
        result.sessionKey_ = value;
        return this;
      }
    }
  }

  /// <summary>
  /// Reply with only a Result status in field 1, laid out like PriceResult.
  /// </summary>
  public sealed class ShareBonusResult : pb::GeneratedMessageLite<ShareBonusResult, ShareBonusResult.Builder>, global::IOperationResult {
    private static readonly ShareBonusResult defaultInstance;
    public const int ResultFieldNumber = 1;
    private bool hasResult;
    /// <summary>
    /// The initial value is OK, so an unset Result reads as OK; check HasResult to tell the two
    /// apart.
    /// </summary>
    private global::Proto.Result result_ = global::Proto.Result.OK;
    static ShareBonusResult() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::Proto.Files.License.Descriptor, null);
    }

    private int memoizedSerializedSize = -1;

    public static ShareBonusResult DefaultInstance {
      get { return defaultInstance; }
    }

    public override ShareBonusResult DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override ShareBonusResult ThisMessage {
      get { return this; }
    }

    public bool HasResult {
      get { return hasResult; }
    }
    public global::Proto.Result Result {
      get { return result_; }
    }

    /// <summary>
    /// Always initialized, since the only field is optional.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }

    /// <summary>
    /// Writes field 1 only if set, as the enum's int value.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (HasResult) {
        output.WriteEnum(1, (int) Result);
      }
    }

    /// <summary>
    /// Size of the single enum field plus its tag, or 0 when Result is unset.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (HasResult) {
          size += pb::CodedOutputStream.ComputeEnumSize(1, (int) Result);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// Type hash, XORed with the Result hash when present.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasResult) hash ^= result_.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Equal when presence matches and, if present, the Result values match.
    /// </summary>
    public override bool Equals(object obj) {
      ShareBonusResult other = obj as ShareBonusResult;
      if (other == null) return false;
      if (hasResult != other.hasResult || (hasResult && !result_.Equals(other.result_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("Result", hasResult, result_, writer);
    }

    public static ShareBonusResult ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ShareBonusResult ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ShareBonusResult ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ShareBonusResult ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static ShareBonusResult ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(ShareBonusResult prototype) {
      return (Builder) new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Single-use builder holding one ShareBonusResult.
    /// </summary>
    public sealed class Builder : pb::GeneratedBuilderLite<ShareBonusResult, Builder> {
      private ShareBonusResult result = new ShareBonusResult();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override ShareBonusResult MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new ShareBonusResult();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override ShareBonusResult DefaultInstanceForType {
        get { return global::Proto.ShareBonusResult.DefaultInstance; }
      }

      /// <summary>
      /// A second call throws, because the first one left result null.
      /// </summary>
      public override ShareBonusResult BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        ShareBonusResult returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is ShareBonusResult) {
          return MergeFrom((ShareBonusResult) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Skips the default instance; otherwise copies Result when set.
      /// </summary>
      public override Builder MergeFrom(ShareBonusResult other) {
        if (other == global::Proto.ShareBonusResult.DefaultInstance) return this;
        if (other.HasResult) {
          Result = other.Result;
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Tag 8 reads field 1, the enum number, cast to Proto.Result without a check.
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
            case 8: {
              Result = (global::Proto.Result) input.ReadEnum();
              break;
            }
          }
        }
      }

      public global::Proto.Result Result {
        get { return result.Result; }
        set { SetResult(value); }
      }
      /// <summary>
      /// Stores and flags the value, so even an explicit OK makes HasResult true.
      /// </summary>
      public Builder SetResult(global::Proto.Result value) {
        result.hasResult = true;
        result.result_ = value;
        return this;
      }
    }
  }

  /// <summary>
  /// Empty request like PriceRequest: no fields, zero bytes on the wire, always initialized, and
  /// every instance equal to every other.
  /// </summary>
  public sealed class LicenseInfoRequest : pb::GeneratedMessageLite<LicenseInfoRequest, LicenseInfoRequest.Builder> {
    private static readonly LicenseInfoRequest defaultInstance;
    static LicenseInfoRequest() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::Proto.Files.License.Descriptor, null);
    }

    private int memoizedSerializedSize = -1;

    public static LicenseInfoRequest DefaultInstance {
      get { return defaultInstance; }
    }

    public override LicenseInfoRequest DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override LicenseInfoRequest ThisMessage {
      get { return this; }
    }

    public override bool IsInitialized {
      get {
        return true;
      }
    }

    /// <summary>
    /// No fields, so nothing is written.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
    }

    /// <summary>
    /// The size computed and stored here is always 0.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// Type hash only, in line with Equals accepting any instance.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      return hash;
    }

    /// <summary>
    /// Equal to any other LicenseInfoRequest; null or another type gives false.
    /// </summary>
    public override bool Equals(object obj) {
      LicenseInfoRequest other = obj as LicenseInfoRequest;
      if (other == null) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
    }

    public static LicenseInfoRequest ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static LicenseInfoRequest ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static LicenseInfoRequest ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static LicenseInfoRequest ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static LicenseInfoRequest ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(LicenseInfoRequest prototype) {
      return (Builder) new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Builder without setters; it can only clear, merge, clone and build an empty message.
    /// </summary>
    public sealed class Builder : pb::GeneratedBuilderLite<LicenseInfoRequest, Builder> {
      private LicenseInfoRequest result = new LicenseInfoRequest();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override LicenseInfoRequest MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new LicenseInfoRequest();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override LicenseInfoRequest DefaultInstanceForType {
        get { return global::Proto.LicenseInfoRequest.DefaultInstance; }
      }

      /// <summary>
      /// Single use: the first call returns the message, and the next one throws until Clear.
      /// </summary>
      public override LicenseInfoRequest BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        LicenseInfoRequest returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is LicenseInfoRequest) {
          return MergeFrom((LicenseInfoRequest) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Nothing to copy, whether or not other is the default instance.
      /// </summary>
      public override Builder MergeFrom(LicenseInfoRequest other) {
        if (other == global::Proto.LicenseInfoRequest.DefaultInstance) return this;
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Every tag except 0 and an end-group tag is unknown to this message and goes to
      /// ParseUnknownField.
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
          }
        }
      }
    }
  }

  /// <summary>
  /// Reply carrying only a Result status in field 1, in the same layout as PriceResult and
  /// ShareBonusResult.
  /// </summary>
  public sealed class LicenseInfoResult : pb::GeneratedMessageLite<LicenseInfoResult, LicenseInfoResult.Builder>, global::IOperationResult {
    private static readonly LicenseInfoResult defaultInstance;
    public const int ResultFieldNumber = 1;
    private bool hasResult;
    /// <summary>
    /// An unset Result reads as OK; HasResult tells whether field 1 was present.
    /// </summary>
    private global::Proto.Result result_ = global::Proto.Result.OK;
    static LicenseInfoResult() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::Proto.Files.License.Descriptor, null);
    }

    /// <summary>
    /// Starts at -1 so the first SerializedSize read computes and stores the size.
    /// </summary>
    private int memoizedSerializedSize = -1;

    public static LicenseInfoResult DefaultInstance {
      get { return defaultInstance; }
    }

    public override LicenseInfoResult DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override LicenseInfoResult ThisMessage {
      get { return this; }
    }

    public bool HasResult {
      get { return hasResult; }
    }
    public global::Proto.Result Result {
      get { return result_; }
    }

    /// <summary>
    /// Never false, since Result is optional.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }

    /// <summary>
    /// Field 1 is written as the enum's int value, and only when HasResult is set.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (HasResult) {
        output.WriteEnum(1, (int) Result);
      }
    }

    /// <summary>
    /// One enum field plus its tag when set, else 0; stored after the first read.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (HasResult) {
          size += pb::CodedOutputStream.ComputeEnumSize(1, (int) Result);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// Type hash XORed with the Result hash when present.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasResult) hash ^= result_.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Presence must match first, then the Result values.
    /// </summary>
    public override bool Equals(object obj) {
      LicenseInfoResult other = obj as LicenseInfoResult;
      if (other == null) return false;
      if (hasResult != other.hasResult || (hasResult && !result_.Equals(other.result_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("Result", hasResult, result_, writer);
    }

    public static LicenseInfoResult ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static LicenseInfoResult ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static LicenseInfoResult ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static LicenseInfoResult ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static LicenseInfoResult ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    /// <summary>
    /// A new builder seeded from prototype; the prototype stays unchanged.
    /// </summary>
    public static Builder CreateBuilder(LicenseInfoResult prototype) {
      return (Builder) new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Single-use builder for LicenseInfoResult with one setter, for Result.
    /// </summary>
    public sealed class Builder : pb::GeneratedBuilderLite<LicenseInfoResult, Builder> {
      private LicenseInfoResult result = new LicenseInfoResult();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override LicenseInfoResult MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new LicenseInfoResult();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override LicenseInfoResult DefaultInstanceForType {
        get { return global::Proto.LicenseInfoResult.DefaultInstance; }
      }

      /// <summary>
      /// Hands out the message once and forgets it; later calls throw InvalidOperationException.
      /// </summary>
      public override LicenseInfoResult BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        LicenseInfoResult returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is LicenseInfoResult) {
          return MergeFrom((LicenseInfoResult) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Copies Result only when other has it set.
      /// </summary>
      public override Builder MergeFrom(LicenseInfoResult other) {
        if (other == global::Proto.LicenseInfoResult.DefaultInstance) return this;
        if (other.HasResult) {
          Result = other.Result;
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Tag 8 (1 × 8 + 0) is the Result varint; the loop ends on tag 0 or an end-group tag.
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
            case 8: {
              Result = (global::Proto.Result) input.ReadEnum();
              break;
            }
          }
        }
      }

      public global::Proto.Result Result {
        get { return result.Result; }
        set { SetResult(value); }
      }
      /// <summary>
      /// Stores any Proto.Result and sets the flag, so HasResult turns true even for OK.
      /// </summary>
      public Builder SetResult(global::Proto.Result value) {
        result.hasResult = true;
        result.result_ = value;
        return this;
      }
    }
  }

}

#endregion
