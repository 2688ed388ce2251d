// Messages of the Sync service (holder Proto.Files.Sync), in the layout of Purchase.Pb.cs.

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

#region Messages
namespace Proto {

  /// <summary>
  /// Holds the four sign-in values. Each one is written only when its has-flag is set.
  /// IsInitialized demands all four, so ParseFrom, which ends in BuildParsed, refuses bytes that
  /// lack any of them. A built instance is not changed afterwards. The nested Builder writes into
  /// its own fresh instance and gives it away once.
  /// </summary>
  public sealed class LoginRequest : pb::GeneratedMessageLite<LoginRequest, LoginRequest.Builder> {
    /// <summary>
    /// Shared empty instance with every has-flag false. The typed MergeFrom compares against it by
    /// reference and returns at once when it is passed, so merging the default costs nothing.
    /// </summary>
    private static readonly LoginRequest defaultInstance;
    /// <summary>
    /// Field numbers are the wire identities of the fields. The parser's tag cases come from them:
    /// tag is number × 8 + wire type, so field 1 as a string gives 10. Changing a number here means
    /// changing WriteTo, SerializedSize and the parser cases together.
    /// </summary>
    public const int EmailFieldNumber = 1;
    /// <summary>
    /// Presence is kept apart from the value. email_ starts as an empty string, so an unset Email
    /// still reads as "". Only hasEmail tells unset from set-to-empty, and IsInitialized, WriteTo,
    /// Equals and GetHashCode all go by the flag.
    /// </summary>
    private bool hasEmail;
    private string email_ = "";
    public const int PasswordFieldNumber = 2;
    private bool hasPassword;
    private string password_ = "";
    public const int VersionFieldNumber = 3;
    private bool hasVersion;
    /// <summary>
    /// Starts at 0 with hasVersion false, and Version returns 0 either way. A caller must check
    /// HasVersion before treating 0 as a value that was actually sent.
    /// </summary>
    private int version_;
    public const int DeviceUIdFieldNumber = 4;
    private bool hasDeviceUId;
    private string deviceUId_ = "";
    /// <summary>
    /// Builds the shared default from a fresh Builder, whose message has all four flags false.
    /// BuildPartial is used because it skips the IsInitialized check, and that empty message would
    /// fail it.
    /// </summary>
    static LoginRequest() {
      defaultInstance = new Builder().BuildPartial();
      // Reads the Descriptor property of Proto.Files.Sync only for its side effect. Touching a
      // static member runs that class's type initializer before this message is used. The
      // comparison result is discarded.
      object.ReferenceEquals(global::Proto.Files.Sync.Descriptor, null);
    }

    /// <summary>
    /// -1 means "not computed yet". SerializedSize fills the field on first read and returns the
    /// cached value after that. The cache stays right because a built message keeps its field
    /// values; ToBuilder and CreateBuilder copy into a new message instead of editing this one.
    /// </summary>
    private int memoizedSerializedSize = -1;

    public static LoginRequest DefaultInstance {
      get { return defaultInstance; }
    }

    public override LoginRequest DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override LoginRequest ThisMessage {
      get { return this; }
    }

    public bool HasEmail {
      get { return hasEmail; }
    }
    public string Email {
      get { return email_; }
    }

    public bool HasPassword {
      get { return hasPassword; }
    }
    public string Password {
      get { return password_; }
    }

    public bool HasVersion {
      get { return hasVersion; }
    }
    public int Version {
      get { return version_; }
    }

    public bool HasDeviceUId {
      get { return hasDeviceUId; }
    }
    public string DeviceUId {
      get { return deviceUId_; }
    }

    /// <summary>
    /// True only when all four flags are set. Values are not inspected, so an Email of "" that was
    /// explicitly set counts as present. A request built with BuildPartial can fail this check and
    /// still exist.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasEmail) return false;
        if (!hasPassword) return false;
        if (!hasVersion) return false;
        if (!hasDeviceUId) return false;
        return true;
      }
    }

    /// <summary>
    /// Writes each present field in ascending field number as a tag followed by its value; absent
    /// fields add no bytes. The byte count has to agree with SerializedSize, because a length
    /// prefix computed from that size comes before this body when the message is nested or written
    /// delimited.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (HasEmail) {
        output.WriteString(1, Email);
      }
      if (HasPassword) {
        output.WriteString(2, Password);
      }
      if (HasVersion) {
        // Int32 goes out as a varint. Version 3 takes one byte after the tag, while a negative
        // Version is sign-extended and takes ten.
        output.WriteInt32(3, Version);
      }
      if (HasDeviceUId) {
        output.WriteString(4, DeviceUId);
      }
    }

    /// <summary>
    /// Sums the wire size of every present field and caches the total. Example: Email "ab" plus
    /// Version 3, nothing else, gives 4 (tag, length byte, two bytes) + 2 (tag, one varint byte) =
    /// 6 bytes.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        // 0 is a legitimate cached size for a message with no fields set, which is why the
        // sentinel is -1 and not 0.
        if (size != -1) return size;

        size = 0;
        if (HasEmail) {
          size += pb::CodedOutputStream.ComputeStringSize(1, Email);
        }
        if (HasPassword) {
          size += pb::CodedOutputStream.ComputeStringSize(2, Password);
        }
        if (HasVersion) {
          size += pb::CodedOutputStream.ComputeInt32Size(3, Version);
        }
        if (HasDeviceUId) {
          size += pb::CodedOutputStream.ComputeStringSize(4, DeviceUId);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// Seeds with the runtime type's hash, then XORs in each present field's hash. XOR ignores
    /// order, and two equal present strings cancel: Email and Password both "x" hash the same as
    /// neither being set. Equals still tells those two messages apart.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasEmail) hash ^= email_.GetHashCode();
      if (hasPassword) hash ^= password_.GetHashCode();
      if (hasVersion) hash ^= version_.GetHashCode();
      if (hasDeviceUId) hash ^= deviceUId_.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Compares field by field, presence first and then value. So Email set to "" is unequal to
    /// Email unset, although both read as "". Strings are compared with ordinal equality.
    /// </summary>
    public override bool Equals(object obj) {
      // as yields null both for a null argument and for any other type, including another message
      // type with identical fields, so both cases return false.
      LoginRequest other = obj as LoginRequest;
      if (other == null) return false;
      if (hasEmail != other.hasEmail || (hasEmail && !email_.Equals(other.email_))) return false;
      if (hasPassword != other.hasPassword || (hasPassword && !password_.Equals(other.password_))) return false;
      if (hasVersion != other.hasVersion || (hasVersion && !version_.Equals(other.version_))) return false;
      if (hasDeviceUId != other.hasDeviceUId || (hasDeviceUId && !deviceUId_.Equals(other.deviceUId_))) return false;
      return true;
    }

    /// <summary>
    /// Passes each field to the base PrintField together with its has-flag, in field-number order.
    /// The flag lets the base tell an unset field from one set to its default.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("Email", hasEmail, email_, writer);
      PrintField("Password", hasPassword, password_, writer);
      PrintField("Version", hasVersion, version_, writer);
      PrintField("DeviceUId", hasDeviceUId, deviceUId_, writer);
    }

    /// <summary>
    /// Each ParseFrom overload does the same work from a different source: merge into a new
    /// Builder, then BuildParsed. In this library BuildParsed refuses a result whose IsInitialized
    /// is false. Bytes missing any of the four fields therefore fail instead of yielding a partial
    /// request.
    /// </summary>
    public static LoginRequest ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static LoginRequest ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static LoginRequest ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    /// <summary>
    /// Reads a varint length first and then exactly that many bytes, so several messages can sit
    /// back to back on one stream. ParseFrom(Stream) would instead read to the end of the stream.
    /// </summary>
    public static LoginRequest ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static LoginRequest ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// Copies the present fields into a fresh builder. This message stays as it is, which keeps its
    /// cached size valid.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    /// <summary>
    /// Goes through the typed MergeFrom, so only fields present on the prototype are set. Passing
    /// DefaultInstance yields an empty builder, because MergeFrom returns at once for it.
    /// </summary>
    public static Builder CreateBuilder(LoginRequest prototype) {
      return (Builder) new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Mutable stage of a LoginRequest. Setters write straight into result. BuildPartial gives that
    /// same object away and nulls the field, so the builder needs Clear before it can be used
    /// again.
    /// </summary>
    public sealed class Builder : pb::GeneratedBuilderLite<LoginRequest, Builder> {
      /// <summary>
      /// Each builder starts with its own message, so setters never touch the shared
      /// DefaultInstance.
      /// </summary>
      private LoginRequest result = new LoginRequest();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override LoginRequest MessageBeingBuilt {
        get { return result; }
      }

      /// <summary>
      /// Starts a new message instead of resetting flags one by one. This is also how a spent
      /// builder, whose result was nulled by BuildPartial, becomes usable again.
      /// </summary>
      public override Builder Clear() {
        result = new LoginRequest();
        return this;
      }

      /// <summary>
      /// Copies only the present fields into a new builder. String values are shared between the
      /// two, which cannot leak changes because strings are immutable.
      /// </summary>
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override LoginRequest DefaultInstanceForType {
        get { return global::Proto.LoginRequest.DefaultInstance; }
      }

      /// <summary>
      /// Returns the message without checking IsInitialized, so a request lacking Password can come
      /// out of here. The base class's Build and BuildParsed add that check on top of this method.
      /// </summary>
      public override LoginRequest BuildPartial() {
        // result is null once a build has happened. This guard turns a second build into a clear
        // exception instead of returning null.
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        LoginRequest returnMe = result;
        // Nulling the field gives the caller sole ownership. Later setter calls on this builder
        // cannot reach a message that has already been handed out.
        result = null;
        return returnMe;
      }

      /// <summary>
      /// Dispatches on the runtime type. A LoginRequest takes the typed path below; any other
      /// message goes to the base class's MergeFrom.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is LoginRequest) {
          return MergeFrom((LoginRequest) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Overwrites this builder's fields with those present in other and leaves the rest alone.
      /// Example: a builder holding Email "a" and Version 1, merged with a request carrying only
      /// Version 2, ends with Email "a" and Version 2.
      /// </summary>
      public override Builder MergeFrom(LoginRequest other) {
        // This is a reference check only. An empty request that is not the shared default still
        // runs the checks below; since all its flags are false, it changes nothing.
        if (other == global::Proto.LoginRequest.DefaultInstance) return this;
        if (other.HasEmail) {
          Email = other.Email;
        }
        if (other.HasPassword) {
          Password = other.Password;
        }
        if (other.HasVersion) {
          Version = other.Version;
        }
        if (other.HasDeviceUId) {
          DeviceUId = other.DeviceUId;
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Reads tags until the input ends or an end-group tag appears, and applies each known field
      /// through its setter. When a field appears twice, the later value wins. Each setter marks
      /// its field present, so a parsed field that is empty on the wire still counts as set.
      /// </summary>
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          uint tag = input.ReadTag();
          switch (tag) {
            // ReadTag returns 0 at the end of the input, which ends the merge normally.
            case 0: {
              return this;
            }
            default: {
              // An end-group tag means this message was read as a group inside an enclosing
              // message. Returning here leaves it to the caller to check that tag.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Unlisted tags go to ParseUnknownField, and the loop then carries on. That includes
              // a known field number sent with another wire type: Email sent as a varint would
              // carry tag 8, not 10.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            // 10 = 1 × 8 + 2: field 1 with wire type 2, length-delimited.
            case 10: {
              Email = input.ReadString();
              break;
            }
            case 18: {
              Password = input.ReadString();
              break;
            }
            // 24 = 3 × 8 + 0: field 3 as a varint, read back as a signed 32-bit value.
            case 24: {
              Version = input.ReadInt32();
              break;
            }
            // 34 = 4 × 8 + 2: DeviceUId, the last of the four fields.
            case 34: {
              DeviceUId = input.ReadString();
              break;
            }
          }
        }
      }

      /// <summary>
      /// Reads through to the builder's message, so it reflects every setter call and merge so far.
      /// Assigning goes through SetEmail and gets the same null check.
      /// </summary>
      public string Email {
        get { return result.Email; }
        set { SetEmail(value); }
      }
      /// <summary>
      /// Rejects null, then marks the field present. An empty string is accepted and counts as set,
      /// which is enough for IsInitialized.
      /// </summary>
      public Builder SetEmail(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasEmail = true;
        result.email_ = value;
        return this;
      }

      public string Password {
        get { return result.Password; }
        set { SetPassword(value); }
      }
      public Builder SetPassword(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasPassword = true;
        result.password_ = value;
        return this;
      }

      public int Version {
        get { return result.Version; }
        set { SetVersion(value); }
      }
      /// <summary>
      /// No range check. 0 or a negative number also marks Version present.
      /// </summary>
      public Builder SetVersion(int value) {
        result.hasVersion = true;
        result.version_ = value;
        return this;
      }

      public string DeviceUId {
        get { return result.DeviceUId; }
        set { SetDeviceUId(value); }
      }
      /// <summary>
      /// Same rule as the other string setters: null is refused, and "" is stored and marked
      /// present.
      /// </summary>
      public Builder SetDeviceUId(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasDeviceUId = true;
        result.deviceUId_ = value;
        return this;
      }
    }
  }

  /// <summary>
  /// Reply to Register, RegisterAndroid, Login, LoginAndroid and ChangeAccountInfo; a refusal
  /// carries only Result, so SessionKey is optional.
  /// </summary>
  public sealed class LoginResult : pb::GeneratedMessageLite<LoginResult, LoginResult.Builder>, global::IOperationResult {
    /// <summary>
    /// Empty shared instance. Its Result reads OK although HasResult is false, because of the
    /// default given to result_ below.
    /// </summary>
    private static readonly LoginResult defaultInstance;
    public const int ResultFieldNumber = 1;
    private bool hasResult;
    /// <summary>
    /// Starts at Result.OK. A reply whose bytes contain no field 1 still reads OK through Result,
    /// and HasResult is then the only sign that no code was sent.
    /// </summary>
    private global::Proto.Result result_ = global::Proto.Result.OK;
    public const int SessionKeyFieldNumber = 2;
    private bool hasSessionKey;
    /// <summary>
    /// Empty until a key is set. HasSessionKey tells a key that is truly empty apart from one that
    /// was never sent.
    /// </summary>
    private string sessionKey_ = "";
    static LoginResult() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::Proto.Files.Sync.Descriptor, null);
    }

    private int memoizedSerializedSize = -1;

    public static LoginResult DefaultInstance {
      get { return defaultInstance; }
    }

    public override LoginResult DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override LoginResult ThisMessage {
      get { return this; }
    }

    public bool HasResult {
      get { return hasResult; }
    }
    public global::Proto.Result Result {
      get { return result_; }
    }

    public bool HasSessionKey {
      get { return hasSessionKey; }
    }
    public string SessionKey {
      get { return sessionKey_; }
    }

    /// <summary>
    /// Always true because both fields are optional. BuildParsed therefore accepts any well-formed
    /// bytes, even zero bytes, which parse to Result OK with HasResult false.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }

    public override void WriteTo(pb::CodedOutputStream output) {
      if (HasResult) {
        // The enum is written as its underlying int in a varint.
        output.WriteEnum(1, (int) Result);
      }
      if (HasSessionKey) {
        output.WriteString(2, SessionKey);
      }
    }

    /// <summary>
    /// Example: a Result whose number is below 128 and no session key costs 2 bytes, one tag byte
    /// and one varint byte. Adding a 32-character ASCII key adds 1 + 1 + 32 = 34, for 36 in total.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (HasResult) {
          size += pb::CodedOutputStream.ComputeEnumSize(1, (int) Result);
        }
        if (HasSessionKey) {
          size += pb::CodedOutputStream.ComputeStringSize(2, SessionKey);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// Same XOR scheme as the requests. A reply with only Result set hashes to the type hash XOR
    /// the enum's hash.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasResult) hash ^= result_.GetHashCode();
      if (hasSessionKey) hash ^= sessionKey_.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Presence must match before values are compared. Result unset is unequal to Result set to OK,
    /// even though both read as OK.
    /// </summary>
    public override bool Equals(object obj) {
      LoginResult other = obj as LoginResult;
      if (other == null) return false;
      if (hasResult != other.hasResult || (hasResult && !result_.Equals(other.result_))) return false;
      if (hasSessionKey != other.hasSessionKey || (hasSessionKey && !sessionKey_.Equals(other.sessionKey_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("Result", hasResult, result_, writer);
      PrintField("SessionKey", hasSessionKey, sessionKey_, writer);
    }

    /// <summary>
    /// Parsing never fails for missing fields here, since IsInitialized is always true. Only
    /// malformed bytes make BuildParsed throw.
    /// </summary>
    public static LoginResult ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static LoginResult ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static LoginResult ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static LoginResult ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static LoginResult ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(LoginResult prototype) {
      return (Builder) new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Same ownership rule as the other builders: BuildPartial hands result away and nulls it, and
    /// Clear makes the builder usable again.
    /// </summary>
    public sealed class Builder : pb::GeneratedBuilderLite<LoginResult, Builder> {
      private LoginResult result = new LoginResult();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override LoginResult MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new LoginResult();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override LoginResult DefaultInstanceForType {
        get { return global::Proto.LoginResult.DefaultInstance; }
      }

      /// <summary>
      /// Gives out the reply without any check. For this message that equals what Build would
      /// return, as nothing is required.
      /// </summary>
      public override LoginResult BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        LoginResult returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is LoginResult) {
          return MergeFrom((LoginResult) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Copies whichever of Result and SessionKey other has set. Example: a builder with Result
      /// set, merged with a reply carrying only SessionKey, ends with both.
      /// </summary>
      public override Builder MergeFrom(LoginResult other) {
        if (other == global::Proto.LoginResult.DefaultInstance) return this;
        if (other.HasResult) {
          Result = other.Result;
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
      /// Same tag loop as the requests, with two known tags: 8 for Result and 18 for SessionKey.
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
            // 8 = 1 × 8 + 0, a varint. The number read is cast to Proto.Result without a range
            // check, so a number the enum does not name still lands in Result.
            case 8: {
              Result = (global::Proto.Result) input.ReadEnum();
              break;
            }
            // 18 = 2 × 8 + 2. SessionKey is length-delimited.
            case 18: {
              SessionKey = input.ReadString();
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
      /// Any Proto.Result value is accepted, including OK, and marks the field present.
      /// </summary>
      public Builder SetResult(global::Proto.Result value) {
        result.hasResult = true;
        result.result_ = value;
        return this;
      }

      public string SessionKey {
        get { return result.SessionKey; }
        set { SetSessionKey(value); }
      }
      /// <summary>
      /// Rejects null. "" is stored and counts as a key that was sent.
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
  /// Has the same four fields and numbers as LoginRequest plus Lang as field 5. IsInitialized needs
  /// all five, so a parse without Lang fails in BuildParsed.
  /// </summary>
  public sealed class RegisterRequest : pb::GeneratedMessageLite<RegisterRequest, RegisterRequest.Builder> {
    private static readonly RegisterRequest defaultInstance;
    public const int EmailFieldNumber = 1;
    private bool hasEmail;
    private string email_ = "";
    public const int PasswordFieldNumber = 2;
    private bool hasPassword;
    private string password_ = "";
    public const int VersionFieldNumber = 3;
    private bool hasVersion;
    private int version_;
    public const int DeviceUIdFieldNumber = 4;
    private bool hasDeviceUId;
    private string deviceUId_ = "";
    /// <summary>
    /// Field 5, so the parser's case for it is 5 × 8 + 2 = 42.
    /// </summary>
    public const int LangFieldNumber = 5;
    private bool hasLang;
    /// <summary>
    /// "" with hasLang false when absent. Setting "" explicitly marks Lang present.
    /// </summary>
    private string lang_ = "";
    static RegisterRequest() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::Proto.Files.Sync.Descriptor, null);
    }

    private int memoizedSerializedSize = -1;

    public static RegisterRequest DefaultInstance {
      get { return defaultInstance; }
    }

    public override RegisterRequest DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override RegisterRequest ThisMessage {
      get { return this; }
    }

    public bool HasEmail {
      get { return hasEmail; }
    }
    public string Email {
      get { return email_; }
    }

    public bool HasPassword {
      get { return hasPassword; }
    }
    public string Password {
      get { return password_; }
    }

    public bool HasVersion {
      get { return hasVersion; }
    }
    public int Version {
      get { return version_; }
    }

    public bool HasDeviceUId {
      get { return hasDeviceUId; }
    }
    public string DeviceUId {
      get { return deviceUId_; }
    }

    public bool HasLang {
      get { return hasLang; }
    }
    public string Lang {
      get { return lang_; }
    }

    /// <summary>
    /// True only when all five flags are set. Any value, including "", satisfies the check once its
    /// flag is set.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasEmail) return false;
        if (!hasPassword) return false;
        if (!hasVersion) return false;
        if (!hasDeviceUId) return false;
        if (!hasLang) return false;
        return true;
      }
    }

    /// <summary>
    /// Writes fields 1 to 5 in order, skipping those not set. The output must stay in step with
    /// SerializedSize.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (HasEmail) {
        output.WriteString(1, Email);
      }
      if (HasPassword) {
        output.WriteString(2, Password);
      }
      if (HasVersion) {
        output.WriteInt32(3, Version);
      }
      if (HasDeviceUId) {
        output.WriteString(4, DeviceUId);
      }
      if (HasLang) {
        output.WriteString(5, Lang);
      }
    }

    /// <summary>
    /// Example: Email "ab", Password "xyz", Version 1, DeviceUId "d" and Lang "en" give 4 + 5 + 2 +
    /// 3 + 4 = 18 bytes. Each string costs its tag, a one-byte length and its UTF-8 bytes.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (HasEmail) {
          size += pb::CodedOutputStream.ComputeStringSize(1, Email);
        }
        if (HasPassword) {
          size += pb::CodedOutputStream.ComputeStringSize(2, Password);
        }
        if (HasVersion) {
          size += pb::CodedOutputStream.ComputeInt32Size(3, Version);
        }
        if (HasDeviceUId) {
          size += pb::CodedOutputStream.ComputeStringSize(4, DeviceUId);
        }
        if (HasLang) {
          size += pb::CodedOutputStream.ComputeStringSize(5, Lang);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// The type hash seed keeps a RegisterRequest apart from a LoginRequest with equal first four
    /// fields. Lang adds one more XOR term.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasEmail) hash ^= email_.GetHashCode();
      if (hasPassword) hash ^= password_.GetHashCode();
      if (hasVersion) hash ^= version_.GetHashCode();
      if (hasDeviceUId) hash ^= deviceUId_.GetHashCode();
      if (hasLang) hash ^= lang_.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Compares presence and value of all five fields in turn. The first difference returns false.
    /// </summary>
    public override bool Equals(object obj) {
      RegisterRequest other = obj as RegisterRequest;
      if (other == null) return false;
      if (hasEmail != other.hasEmail || (hasEmail && !email_.Equals(other.email_))) return false;
      if (hasPassword != other.hasPassword || (hasPassword && !password_.Equals(other.password_))) return false;
      if (hasVersion != other.hasVersion || (hasVersion && !version_.Equals(other.version_))) return false;
      if (hasDeviceUId != other.hasDeviceUId || (hasDeviceUId && !deviceUId_.Equals(other.deviceUId_))) return false;
      if (hasLang != other.hasLang || (hasLang && !lang_.Equals(other.lang_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("Email", hasEmail, email_, writer);
      PrintField("Password", hasPassword, password_, writer);
      PrintField("Version", hasVersion, version_, writer);
      PrintField("DeviceUId", hasDeviceUId, deviceUId_, writer);
      PrintField("Lang", hasLang, lang_, writer);
    }

    /// <summary>
    /// BuildParsed refuses a result missing any of the five required fields. A caller gets an
    /// exception instead of a half-filled request.
    /// </summary>
    public static RegisterRequest ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static RegisterRequest ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static RegisterRequest ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static RegisterRequest ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static RegisterRequest ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(RegisterRequest prototype) {
      return (Builder) new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Writes go into its own message until BuildPartial gives that message away. After that, Clear
    /// is needed before reuse.
    /// </summary>
    public sealed class Builder : pb::GeneratedBuilderLite<RegisterRequest, Builder> {
      private RegisterRequest result = new RegisterRequest();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override RegisterRequest MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new RegisterRequest();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override RegisterRequest DefaultInstanceForType {
        get { return global::Proto.RegisterRequest.DefaultInstance; }
      }

      /// <summary>
      /// Skips the IsInitialized check, so a request without Lang can still be produced here.
      /// </summary>
      public override RegisterRequest BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        RegisterRequest returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is RegisterRequest) {
          return MergeFrom((RegisterRequest) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Present fields of other overwrite this builder's, and absent ones are left alone. Example:
      /// other carrying only Lang "de" changes Lang and nothing else.
      /// </summary>
      public override Builder MergeFrom(RegisterRequest other) {
        if (other == global::Proto.RegisterRequest.DefaultInstance) return this;
        if (other.HasEmail) {
          Email = other.Email;
        }
        if (other.HasPassword) {
          Password = other.Password;
        }
        if (other.HasVersion) {
          Version = other.Version;
        }
        if (other.HasDeviceUId) {
          DeviceUId = other.DeviceUId;
        }
        if (other.HasLang) {
          Lang = other.Lang;
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Reads tags 10, 18, 24, 34 and 42 for fields 1 to 5. Any other tag is skipped through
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
              Email = input.ReadString();
              break;
            }
            case 18: {
              Password = input.ReadString();
              break;
            }
            case 24: {
              Version = input.ReadInt32();
              break;
            }
            case 34: {
              DeviceUId = input.ReadString();
              break;
            }
            // 42 = 5 × 8 + 2: Lang, length-delimited.
            case 42: {
              Lang = input.ReadString();
              break;
            }
          }
        }
      }

      public string Email {
        get { return result.Email; }
        set { SetEmail(value); }
      }
      public Builder SetEmail(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasEmail = true;
        result.email_ = value;
        return this;
      }

      public string Password {
        get { return result.Password; }
        set { SetPassword(value); }
      }
      public Builder SetPassword(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasPassword = true;
        result.password_ = value;
        return this;
      }

      public int Version {
        get { return result.Version; }
        set { SetVersion(value); }
      }
      public Builder SetVersion(int value) {
        result.hasVersion = true;
        result.version_ = value;
        return this;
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

      public string Lang {
        get { return result.Lang; }
        set { SetLang(value); }
      }
      /// <summary>
      /// Null is refused. An empty string marks Lang present, which satisfies IsInitialized.
      /// </summary>
      public Builder SetLang(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasLang = true;
        result.lang_ = value;
        return this;
      }
    }
  }

  /// <summary>
  /// Carries Email, Version and Lang. Version is field 2 here, not 3 as in the sign-in requests, so
  /// the parser tags are 10, 16 and 26. All three fields are required.
  /// </summary>
  public sealed class RestoreRequest : pb::GeneratedMessageLite<RestoreRequest, RestoreRequest.Builder> {
    private static readonly RestoreRequest defaultInstance;
    public const int EmailFieldNumber = 1;
    private bool hasEmail;
    private string email_ = "";
    /// <summary>
    /// Field 2 as a varint gives tag 16. Reusing tag 24 from LoginRequest here would read as an
    /// unknown field.
    /// </summary>
    public const int VersionFieldNumber = 2;
    private bool hasVersion;
    private int version_;
    public const int LangFieldNumber = 3;
    private bool hasLang;
    private string lang_ = "";
    static RestoreRequest() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::Proto.Files.Sync.Descriptor, null);
    }

    private int memoizedSerializedSize = -1;

    public static RestoreRequest DefaultInstance {
      get { return defaultInstance; }
    }

    public override RestoreRequest DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override RestoreRequest ThisMessage {
      get { return this; }
    }

    public bool HasEmail {
      get { return hasEmail; }
    }
    public string Email {
      get { return email_; }
    }

    public bool HasVersion {
      get { return hasVersion; }
    }
    public int Version {
      get { return version_; }
    }

    public bool HasLang {
      get { return hasLang; }
    }
    public string Lang {
      get { return lang_; }
    }

    /// <summary>
    /// Requires Email, Version and Lang; values are not checked.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasEmail) return false;
        if (!hasVersion) return false;
        if (!hasLang) return false;
        return true;
      }
    }

    /// <summary>
    /// Writes fields 1, 2, 3 in that order, each only when set.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (HasEmail) {
        output.WriteString(1, Email);
      }
      if (HasVersion) {
        output.WriteInt32(2, Version);
      }
      if (HasLang) {
        output.WriteString(3, Lang);
      }
    }

    /// <summary>
    /// Example: Email "a@b", Version 2 and Lang "en" give (1 + 1 + 3) + (1 + 1) + (1 + 1 + 2) = 11
    /// bytes.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (HasEmail) {
          size += pb::CodedOutputStream.ComputeStringSize(1, Email);
        }
        if (HasVersion) {
          size += pb::CodedOutputStream.ComputeInt32Size(2, Version);
        }
        if (HasLang) {
          size += pb::CodedOutputStream.ComputeStringSize(3, Lang);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// XOR of the type hash with each present field's hash.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasEmail) hash ^= email_.GetHashCode();
      if (hasVersion) hash ^= version_.GetHashCode();
      if (hasLang) hash ^= lang_.GetHashCode();
      return hash;
    }

    /// <summary>
    /// A request with Lang unset differs from one with Lang "", even though both read "".
    /// </summary>
    public override bool Equals(object obj) {
      RestoreRequest other = obj as RestoreRequest;
      if (other == null) return false;
      if (hasEmail != other.hasEmail || (hasEmail && !email_.Equals(other.email_))) return false;
      if (hasVersion != other.hasVersion || (hasVersion && !version_.Equals(other.version_))) return false;
      if (hasLang != other.hasLang || (hasLang && !lang_.Equals(other.lang_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("Email", hasEmail, email_, writer);
      PrintField("Version", hasVersion, version_, writer);
      PrintField("Lang", hasLang, lang_, writer);
    }

    /// <summary>
    /// BuildParsed refuses bytes that leave out any of the three fields.
    /// </summary>
    public static RestoreRequest ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static RestoreRequest ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static RestoreRequest ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static RestoreRequest ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static RestoreRequest ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(RestoreRequest prototype) {
      return (Builder) new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Holds one RestoreRequest until BuildPartial. Clear replaces the message with a fresh one.
    /// </summary>
    public sealed class Builder : pb::GeneratedBuilderLite<RestoreRequest, Builder> {
      private RestoreRequest result = new RestoreRequest();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override RestoreRequest MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new RestoreRequest();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override RestoreRequest DefaultInstanceForType {
        get { return global::Proto.RestoreRequest.DefaultInstance; }
      }

      /// <summary>
      /// No IsInitialized check here; BuildParsed, used by the ParseFrom methods, adds one.
      /// </summary>
      public override RestoreRequest BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        RestoreRequest returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is RestoreRequest) {
          return MergeFrom((RestoreRequest) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Only fields present on other are copied, in field order.
      /// </summary>
      public override Builder MergeFrom(RestoreRequest other) {
        if (other == global::Proto.RestoreRequest.DefaultInstance) return this;
        if (other.HasEmail) {
          Email = other.Email;
        }
        if (other.HasVersion) {
          Version = other.Version;
        }
        if (other.HasLang) {
          Lang = other.Lang;
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Tag loop for the three fields. Unknown tags are skipped and the loop continues until tag 0
      /// or an end-group tag.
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
              Email = input.ReadString();
              break;
            }
            // 16 = 2 × 8 + 0: Version as a varint.
            case 16: {
              Version = input.ReadInt32();
              break;
            }
            // 26 = 3 × 8 + 2: Lang, length-delimited.
            case 26: {
              Lang = input.ReadString();
              break;
            }
          }
        }
      }

      public string Email {
        get { return result.Email; }
        set { SetEmail(value); }
      }
      public Builder SetEmail(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasEmail = true;
        result.email_ = value;
        return this;
      }

      public int Version {
        get { return result.Version; }
        set { SetVersion(value); }
      }
      /// <summary>
      /// Any int, negative included, marks Version present.
      /// </summary>
      public Builder SetVersion(int value) {
        result.hasVersion = true;
        result.version_ = value;
        return this;
      }

      public string Lang {
        get { return result.Lang; }
        set { SetLang(value); }
      }
      /// <summary>
      /// Refuses null and marks Lang present for any other string, "" included.
      /// </summary>
      public Builder SetLang(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasLang = true;
        result.lang_ = value;
        return this;
      }
    }
  }

  /// <summary>
  /// Carries only an optional Result. With no required field, an empty payload parses without error
  /// to Result OK and HasResult false.
  /// </summary>
  public sealed class RestoreResult : pb::GeneratedMessageLite<RestoreResult, RestoreResult.Builder>, global::IOperationResult {
    private static readonly RestoreResult defaultInstance;
    public const int ResultFieldNumber = 1;
    private bool hasResult;
    /// <summary>
    /// OK when absent, so callers must consult HasResult to tell a sent OK from no value.
    /// </summary>
    private global::Proto.Result result_ = global::Proto.Result.OK;
    static RestoreResult() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::Proto.Files.Sync.Descriptor, null);
    }

    private int memoizedSerializedSize = -1;

    public static RestoreResult DefaultInstance {
      get { return defaultInstance; }
    }

    public override RestoreResult DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override RestoreResult ThisMessage {
      get { return this; }
    }

    public bool HasResult {
      get { return hasResult; }
    }
    public global::Proto.Result Result {
      get { return result_; }
    }

    /// <summary>
    /// Always true; nothing is required.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }

    /// <summary>
    /// Writes nothing when Result is unset, so an unset reply serializes to zero bytes.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (HasResult) {
        output.WriteEnum(1, (int) Result);
      }
    }

    /// <summary>
    /// Either 0 bytes (no Result) or the tag byte plus the enum's varint.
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
    /// With Result unset, the hash is the type hash alone.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasResult) hash ^= result_.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Equal only when both have Result unset, or both have it set to the same value.
    /// </summary>
    public override bool Equals(object obj) {
      RestoreResult other = obj as RestoreResult;
      if (other == null) return false;
      if (hasResult != other.hasResult || (hasResult && !result_.Equals(other.result_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("Result", hasResult, result_, writer);
    }

    /// <summary>
    /// Never fails on missing fields, because IsInitialized is always true.
    /// </summary>
    public static RestoreResult ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static RestoreResult ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static RestoreResult ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static RestoreResult ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static RestoreResult ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(RestoreResult prototype) {
      return (Builder) new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Same hand-over rule as the other builders: one build, then Clear before reuse.
    /// </summary>
    public sealed class Builder : pb::GeneratedBuilderLite<RestoreResult, Builder> {
      private RestoreResult result = new RestoreResult();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override RestoreResult MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new RestoreResult();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override RestoreResult DefaultInstanceForType {
        get { return global::Proto.RestoreResult.DefaultInstance; }
      }

      /// <summary>
      /// Returns the message without any check, which for this type is the same as a checked build.
      /// </summary>
      public override RestoreResult BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        RestoreResult returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is RestoreResult) {
          return MergeFrom((RestoreResult) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Copies Result when other has it; otherwise the builder keeps its own.
      /// </summary>
      public override Builder MergeFrom(RestoreResult other) {
        if (other == global::Proto.RestoreResult.DefaultInstance) return this;
        if (other.HasResult) {
          Result = other.Result;
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Only tag 8 is known; every other tag is skipped.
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
            // 8 = 1 × 8 + 0. The cast takes any number, named in Proto.Result or not.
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
      /// Marks Result present for every value, OK included.
      /// </summary>
      public Builder SetResult(global::Proto.Result value) {
        result.hasResult = true;
        result.result_ = value;
        return this;
      }
    }
  }

  /// <summary>
  /// Its field order differs from the other requests: DeviceUId is field 1 and SessionKey 2, then
  /// Email, Password and Lang. All five are required.
  /// </summary>
  public sealed class ChangeAccountInfoRequest : pb::GeneratedMessageLite<ChangeAccountInfoRequest, ChangeAccountInfoRequest.Builder> {
    private static readonly ChangeAccountInfoRequest defaultInstance;
    /// <summary>
    /// Field 1 here is DeviceUId, while in LoginRequest field 1 is Email. The same tag, 10,
    /// therefore means a different field in each message type.
    /// </summary>
    public const int DeviceUIdFieldNumber = 1;
    private bool hasDeviceUId;
    private string deviceUId_ = "";
    /// <summary>
    /// Field 2, tag 18. It is required here, while in LoginResult the session key is optional.
    /// </summary>
    public const int SessionKeyFieldNumber = 2;
    private bool hasSessionKey;
    private string sessionKey_ = "";
    public const int EmailFieldNumber = 3;
    private bool hasEmail;
    private string email_ = "";
    public const int PasswordFieldNumber = 4;
    private bool hasPassword;
    private string password_ = "";
    public const int LangFieldNumber = 5;
    private bool hasLang;
    private string lang_ = "";
    static ChangeAccountInfoRequest() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::Proto.Files.Sync.Descriptor, null);
    }

    private int memoizedSerializedSize = -1;

    public static ChangeAccountInfoRequest DefaultInstance {
      get { return defaultInstance; }
    }

    public override ChangeAccountInfoRequest DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override ChangeAccountInfoRequest ThisMessage {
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

    public bool HasEmail {
      get { return hasEmail; }
    }
    public string Email {
      get { return email_; }
    }

    public bool HasPassword {
      get { return hasPassword; }
    }
    public string Password {
      get { return password_; }
    }

    public bool HasLang {
      get { return hasLang; }
    }
    public string Lang {
      get { return lang_; }
    }

    /// <summary>
    /// All five flags must be set. Values are not checked, so an empty Password that was set
    /// explicitly passes.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasDeviceUId) return false;
        if (!hasSessionKey) return false;
        if (!hasEmail) return false;
        if (!hasPassword) return false;
        if (!hasLang) return false;
        return true;
      }
    }

    /// <summary>
    /// Writes fields 1 to 5 in order. A missing field leaves no bytes, and the receiver's
    /// IsInitialized check would then reject the message.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (HasDeviceUId) {
        output.WriteString(1, DeviceUId);
      }
      if (HasSessionKey) {
        output.WriteString(2, SessionKey);
      }
      if (HasEmail) {
        output.WriteString(3, Email);
      }
      if (HasPassword) {
        output.WriteString(4, Password);
      }
      if (HasLang) {
        output.WriteString(5, Lang);
      }
    }

    /// <summary>
    /// Example: DeviceUId "d", SessionKey "k", Email "a", Password "p", Lang "en" give 3 + 3 + 3 +
    /// 3 + 4 = 16 bytes.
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
        if (HasEmail) {
          size += pb::CodedOutputStream.ComputeStringSize(3, Email);
        }
        if (HasPassword) {
          size += pb::CodedOutputStream.ComputeStringSize(4, Password);
        }
        if (HasLang) {
          size += pb::CodedOutputStream.ComputeStringSize(5, Lang);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// Five XOR terms on top of the type hash. Equal strings in two fields cancel each other, which
    /// Equals still tells apart.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasDeviceUId) hash ^= deviceUId_.GetHashCode();
      if (hasSessionKey) hash ^= sessionKey_.GetHashCode();
      if (hasEmail) hash ^= email_.GetHashCode();
      if (hasPassword) hash ^= password_.GetHashCode();
      if (hasLang) hash ^= lang_.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Checks fields in field-number order and returns false at the first mismatch of presence or
    /// value.
    /// </summary>
    public override bool Equals(object obj) {
      ChangeAccountInfoRequest other = obj as ChangeAccountInfoRequest;
      if (other == null) return false;
      if (hasDeviceUId != other.hasDeviceUId || (hasDeviceUId && !deviceUId_.Equals(other.deviceUId_))) return false;
      if (hasSessionKey != other.hasSessionKey || (hasSessionKey && !sessionKey_.Equals(other.sessionKey_))) return false;
      if (hasEmail != other.hasEmail || (hasEmail && !email_.Equals(other.email_))) return false;
      if (hasPassword != other.hasPassword || (hasPassword && !password_.Equals(other.password_))) return false;
      if (hasLang != other.hasLang || (hasLang && !lang_.Equals(other.lang_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("DeviceUId", hasDeviceUId, deviceUId_, writer);
      PrintField("SessionKey", hasSessionKey, sessionKey_, writer);
      PrintField("Email", hasEmail, email_, writer);
      PrintField("Password", hasPassword, password_, writer);
      PrintField("Lang", hasLang, lang_, writer);
    }

    /// <summary>
    /// BuildParsed refuses bytes missing any of the five fields.
    /// </summary>
    public static ChangeAccountInfoRequest ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ChangeAccountInfoRequest ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ChangeAccountInfoRequest ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ChangeAccountInfoRequest ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static ChangeAccountInfoRequest ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(ChangeAccountInfoRequest prototype) {
      return (Builder) new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Builds one request, then hands it out. Clear resets the builder for the next one.
    /// </summary>
    public sealed class Builder : pb::GeneratedBuilderLite<ChangeAccountInfoRequest, Builder> {
      private ChangeAccountInfoRequest result = new ChangeAccountInfoRequest();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override ChangeAccountInfoRequest MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new ChangeAccountInfoRequest();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override ChangeAccountInfoRequest DefaultInstanceForType {
        get { return global::Proto.ChangeAccountInfoRequest.DefaultInstance; }
      }

      /// <summary>
      /// Freezes nothing, since there are no lists, and skips the IsInitialized check.
      /// </summary>
      public override ChangeAccountInfoRequest BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        ChangeAccountInfoRequest returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is ChangeAccountInfoRequest) {
          return MergeFrom((ChangeAccountInfoRequest) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Present fields of other replace this builder's values. Example: other with only Password
      /// set updates Password and keeps the rest.
      /// </summary>
      public override Builder MergeFrom(ChangeAccountInfoRequest other) {
        if (other == global::Proto.ChangeAccountInfoRequest.DefaultInstance) return this;
        if (other.HasDeviceUId) {
          DeviceUId = other.DeviceUId;
        }
        if (other.HasSessionKey) {
          SessionKey = other.SessionKey;
        }
        if (other.HasEmail) {
          Email = other.Email;
        }
        if (other.HasPassword) {
          Password = other.Password;
        }
        if (other.HasLang) {
          Lang = other.Lang;
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Tags 10 to 42 map to fields 1 to 5 in the order given here, not in the order used by
      /// LoginRequest.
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
            // 10 = 1 × 8 + 2 is DeviceUId in this message.
            case 10: {
              DeviceUId = input.ReadString();
              break;
            }
            case 18: {
              SessionKey = input.ReadString();
              break;
            }
            // 26 = 3 × 8 + 2: Email, which is field 3 here.
            case 26: {
              Email = input.ReadString();
              break;
            }
            case 34: {
              Password = input.ReadString();
              break;
            }
            case 42: {
              Lang = input.ReadString();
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
        // Null is refused before the flag is set, so a failed call leaves the field as it was.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasDeviceUId = true;
        result.deviceUId_ = value;
        return this;
      }

      public string SessionKey {
        get { return result.SessionKey; }
        set { SetSessionKey(value); }
      }
      public Builder SetSessionKey(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasSessionKey = true;
        result.sessionKey_ = value;
        return this;
      }

      public string Email {
        get { return result.Email; }
        set { SetEmail(value); }
      }
      public Builder SetEmail(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasEmail = true;
        result.email_ = value;
        return this;
      }

      public string Password {
        get { return result.Password; }
        set { SetPassword(value); }
      }
      public Builder SetPassword(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasPassword = true;
        result.password_ = value;
        return this;
      }

      public string Lang {
        get { return result.Lang; }
        set { SetLang(value); }
      }
      public Builder SetLang(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasLang = true;
        result.lang_ = value;
        return this;
      }
    }
  }

  /// <summary>
  /// Settings is sent only while the budgeting settings have unsynced changes.
  /// </summary>
  public sealed class SyncRequest : pb::GeneratedMessageLite<SyncRequest, SyncRequest.Builder> {
    /// <summary>
    /// Empty shared request. Its lists are empty and frozen, and Settings holds
    /// SettingsProto.DefaultInstance.
    /// </summary>
    private static readonly SyncRequest defaultInstance;
    public const int VersionFieldNumber = 1;
    private bool hasVersion;
    /// <summary>
    /// Field 1 here, so it is read with tag 8, not 24 as in the sign-in requests.
    /// </summary>
    private int version_;
    public const int SessionKeyFieldNumber = 2;
    private bool hasSessionKey;
    private string sessionKey_ = "";
    public const int LastSyncTimestampFieldNumber = 3;
    private bool hasLastSyncTimestamp;
    /// <summary>
    /// Signed 64-bit value written as a varint. A positive value below 2^63 takes at most 9 bytes
    /// after the tag.
    /// </summary>
    private long lastSyncTimestamp_;
    public const int CategoriesFieldNumber = 4;
    /// <summary>
    /// Repeated field. It starts empty and never null. It stays writable while a builder owns the
    /// message, and BuildPartial freezes it.
    /// </summary>
    private pbc::PopsicleList<global::Proto.CategoryProto> categories_ = new pbc::PopsicleList<global::Proto.CategoryProto>();
    public const int TransactionsFieldNumber = 5;
    private pbc::PopsicleList<global::Proto.TransactionProto> transactions_ = new pbc::PopsicleList<global::Proto.TransactionProto>();
    public const int SettingsFieldNumber = 6;
    private bool hasSettings;
    /// <summary>
    /// Starts as SettingsProto.DefaultInstance instead of null, so Settings always returns an
    /// object. HasSettings tells whether one was actually set.
    /// </summary>
    private global::Proto.SettingsProto settings_ = global::Proto.SettingsProto.DefaultInstance;
    static SyncRequest() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::Proto.Files.Sync.Descriptor, null);
    }

    private int memoizedSerializedSize = -1;

    public static SyncRequest DefaultInstance {
      get { return defaultInstance; }
    }

    public override SyncRequest DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override SyncRequest ThisMessage {
      get { return this; }
    }

    public bool HasVersion {
      get { return hasVersion; }
    }
    public int Version {
      get { return version_; }
    }

    public bool HasSessionKey {
      get { return hasSessionKey; }
    }
    public string SessionKey {
      get { return sessionKey_; }
    }

    public bool HasLastSyncTimestamp {
      get { return hasLastSyncTimestamp; }
    }
    public long LastSyncTimestamp {
      get { return lastSyncTimestamp_; }
    }

    /// <summary>
    /// Returns the stored list itself, not a copy. After a build it is frozen, so adding through it
    /// fails.
    /// </summary>
    public scg::IList<global::Proto.CategoryProto> CategoriesList {
      get { return categories_; }
    }
    public int CategoriesCount {
      get { return categories_.Count; }
    }
    /// <summary>
    /// index must lie in 0 to CategoriesCount − 1; the list's indexer throws otherwise.
    /// </summary>
    public global::Proto.CategoryProto GetCategories(int index) {
      return categories_[index];
    }

    public scg::IList<global::Proto.TransactionProto> TransactionsList {
      get { return transactions_; }
    }
    public int TransactionsCount {
      get { return transactions_.Count; }
    }
    public global::Proto.TransactionProto GetTransactions(int index) {
      return transactions_[index];
    }

    public bool HasSettings {
      get { return hasSettings; }
    }
    public global::Proto.SettingsProto Settings {
      get { return settings_; }
    }

    /// <summary>
    /// Requires Version, SessionKey and LastSyncTimestamp, and asks every category and transaction
    /// for its own IsInitialized. Empty lists pass, and Settings is not examined. One transaction
    /// missing Deleted therefore makes the whole request fail BuildParsed.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasVersion) return false;
        if (!hasSessionKey) return false;
        if (!hasLastSyncTimestamp) return false;
        foreach (global::Proto.CategoryProto element in CategoriesList) {
          if (!element.IsInitialized) return false;
        }
        foreach (global::Proto.TransactionProto element in TransactionsList) {
          if (!element.IsInitialized) return false;
        }
        return true;
      }
    }

    /// <summary>
    /// Writes scalar fields 1 to 3, then each list element as its own field-4 or field-5 entry in
    /// list order, then Settings as field 6. List order survives a round trip.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (HasVersion) {
        output.WriteInt32(1, Version);
      }
      if (HasSessionKey) {
        output.WriteString(2, SessionKey);
      }
      if (HasLastSyncTimestamp) {
        output.WriteInt64(3, LastSyncTimestamp);
      }
      // WriteMessage writes the element's tag, then its SerializedSize as a length, then its body.
      // The element's own size cache is used here.
      foreach (global::Proto.CategoryProto element in CategoriesList) {
        output.WriteMessage(4, element);
      }
      foreach (global::Proto.TransactionProto element in TransactionsList) {
        output.WriteMessage(5, element);
      }
      if (HasSettings) {
        output.WriteMessage(6, Settings);
      }
    }

    /// <summary>
    /// ComputeMessageSize counts tag, length prefix and body for each element. Example: three
    /// categories of 40 bytes each add 3 × (1 + 1 + 40) = 126 bytes.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (HasVersion) {
          size += pb::CodedOutputStream.ComputeInt32Size(1, Version);
        }
        if (HasSessionKey) {
          size += pb::CodedOutputStream.ComputeStringSize(2, SessionKey);
        }
        if (HasLastSyncTimestamp) {
          size += pb::CodedOutputStream.ComputeInt64Size(3, LastSyncTimestamp);
        }
        foreach (global::Proto.CategoryProto element in CategoriesList) {
          size += pb::CodedOutputStream.ComputeMessageSize(4, element);
        }
        foreach (global::Proto.TransactionProto element in TransactionsList) {
          size += pb::CodedOutputStream.ComputeMessageSize(5, element);
        }
        if (HasSettings) {
          size += pb::CodedOutputStream.ComputeMessageSize(6, Settings);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// List elements enter by XOR as well. Two orderings of the same categories hash alike, though
    /// Equals, which walks by index, tells them apart. A category listed twice cancels itself out
    /// of the hash.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasVersion) hash ^= version_.GetHashCode();
      if (hasSessionKey) hash ^= sessionKey_.GetHashCode();
      if (hasLastSyncTimestamp) hash ^= lastSyncTimestamp_.GetHashCode();
      foreach (global::Proto.CategoryProto i in categories_)
        hash ^= i.GetHashCode();
      foreach (global::Proto.TransactionProto i in transactions_)
        hash ^= i.GetHashCode();
      if (hasSettings) hash ^= settings_.GetHashCode();
      return hash;
    }

    public override bool Equals(object obj) {
      SyncRequest other = obj as SyncRequest;
      if (other == null) return false;
      if (hasVersion != other.hasVersion || (hasVersion && !version_.Equals(other.version_))) return false;
      if (hasSessionKey != other.hasSessionKey || (hasSessionKey && !sessionKey_.Equals(other.sessionKey_))) return false;
      if (hasLastSyncTimestamp != other.hasLastSyncTimestamp || (hasLastSyncTimestamp && !lastSyncTimestamp_.Equals(other.lastSyncTimestamp_))) return false;
      // Counts are compared first so the index loop never reads past the end of other's list.
      if (categories_.Count != other.categories_.Count) return false;
      for (int ix = 0; ix < categories_.Count; ix++)
        if (!categories_[ix].Equals(other.categories_[ix])) return false;
      if (transactions_.Count != other.transactions_.Count) return false;
      for (int ix = 0; ix < transactions_.Count; ix++)
        if (!transactions_[ix].Equals(other.transactions_[ix])) return false;
      // Settings compare by presence first, then by SettingsProto.Equals.
      if (hasSettings != other.hasSettings || (hasSettings && !settings_.Equals(other.settings_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("Version", hasVersion, version_, writer);
      PrintField("SessionKey", hasSessionKey, sessionKey_, writer);
      PrintField("LastSyncTimestamp", hasLastSyncTimestamp, lastSyncTimestamp_, writer);
      // Lists go to the overload without a flag, as a repeated field has no has-flag; an empty
      // list stands for absence.
      PrintField("Categories", categories_, writer);
      PrintField("Transactions", transactions_, writer);
      PrintField("Settings", hasSettings, settings_, writer);
    }

    /// <summary>
    /// BuildParsed applies the nested checks in IsInitialized, so one bad category or transaction
    /// fails the whole parse.
    /// </summary>
    public static SyncRequest ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static SyncRequest ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static SyncRequest ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static SyncRequest ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static SyncRequest ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(SyncRequest prototype) {
      return (Builder) new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Owns one SyncRequest whose lists are still writable. BuildPartial freezes and hands it over.
    /// </summary>
    public sealed class Builder : pb::GeneratedBuilderLite<SyncRequest, Builder> {
      private SyncRequest result = new SyncRequest();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override SyncRequest MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new SyncRequest();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override SyncRequest DefaultInstanceForType {
        get { return global::Proto.SyncRequest.DefaultInstance; }
      }

      /// <summary>
      /// Freezes both lists before handing the message out. From then on the lists of the returned
      /// request cannot grow, and the builder keeps no reference to them.
      /// </summary>
      public override SyncRequest BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        // Must happen before result is nulled, as the message is reached through that field.
        result.categories_.MakeReadOnly();
        result.transactions_.MakeReadOnly();
        SyncRequest returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is SyncRequest) {
          return MergeFrom((SyncRequest) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Singular fields overwrite, lists append and Settings merges field by field. Example: a
      /// builder with 2 categories merged with a request holding 3 ends with 5. Nothing is matched
      /// by UId, so duplicates are kept.
      /// </summary>
      public override Builder MergeFrom(SyncRequest other) {
        if (other == global::Proto.SyncRequest.DefaultInstance) return this;
        if (other.HasVersion) {
          Version = other.Version;
        }
        if (other.HasSessionKey) {
          SessionKey = other.SessionKey;
        }
        if (other.HasLastSyncTimestamp) {
          LastSyncTimestamp = other.LastSyncTimestamp;
        }
        // The count check skips the call for an empty list; the base AddRange copies the elements
        // into this builder's own list.
        if (other.categories_.Count != 0) {
          base.AddRange(other.categories_, result.categories_);
        }
        if (other.transactions_.Count != 0) {
          base.AddRange(other.transactions_, result.transactions_);
        }
        // MergeSettings instead of SetSettings keeps settings fields present only in this builder.
        if (other.HasSettings) {
          MergeSettings(other.Settings);
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Tag loop for six fields. Repeated tags 34 and 42 append, tag 50 merges, and the scalar
      /// tags overwrite.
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
            // 8 = 1 × 8 + 0: Version as a varint.
            case 8: {
              Version = input.ReadInt32();
              break;
            }
            case 18: {
              SessionKey = input.ReadString();
              break;
            }
            // 24 = 3 × 8 + 0: the int64 timestamp as a varint.
            case 24: {
              LastSyncTimestamp = input.ReadInt64();
              break;
            }
            // 34 = 4 × 8 + 2. Each entry is one category, read into a fresh sub-builder and
            // appended, so repeated tags grow the list. BuildPartial lets a category with missing
            // fields in; the outer IsInitialized check then catches it.
            case 34: {
              global::Proto.CategoryProto.Builder subBuilder = global::Proto.CategoryProto.CreateBuilder();
              input.ReadMessage(subBuilder, extensionRegistry);
              AddCategories(subBuilder.BuildPartial());
              break;
            }
            // 42 = 5 × 8 + 2: one transaction per entry, appended in stream order.
            case 42: {
              global::Proto.TransactionProto.Builder subBuilder = global::Proto.TransactionProto.CreateBuilder();
              input.ReadMessage(subBuilder, extensionRegistry);
              AddTransactions(subBuilder.BuildPartial());
              break;
            }
            // 50 = 6 × 8 + 2. A second Settings entry in the stream is merged onto the first,
            // because the sub-builder starts from the current Settings when one is present.
            case 50: {
              global::Proto.SettingsProto.Builder subBuilder = global::Proto.SettingsProto.CreateBuilder();
              if (result.hasSettings) {
                subBuilder.MergeFrom(Settings);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              // The setter replaces Settings, and that is correct here because the merge already
              // took place in the sub-builder.
              Settings = subBuilder.BuildPartial();
              break;
            }
          }
        }
      }

      public int Version {
        get { return result.Version; }
        set { SetVersion(value); }
      }
      public Builder SetVersion(int value) {
        result.hasVersion = true;
        result.version_ = value;
        return this;
      }

      public string SessionKey {
        get { return result.SessionKey; }
        set { SetSessionKey(value); }
      }
      public Builder SetSessionKey(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasSessionKey = true;
        result.sessionKey_ = value;
        return this;
      }

      public long LastSyncTimestamp {
        get { return result.LastSyncTimestamp; }
        set { SetLastSyncTimestamp(value); }
      }
      /// <summary>
      /// Any long, negative or 0 included, marks the timestamp present.
      /// </summary>
      public Builder SetLastSyncTimestamp(long value) {
        result.hasLastSyncTimestamp = true;
        result.lastSyncTimestamp_ = value;
        return this;
      }

      /// <summary>
      /// Rejects null and appends the element itself, not a copy.
      /// </summary>
      public Builder AddCategories(global::Proto.CategoryProto value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.categories_.Add(value);
        return this;
      }
      /// <summary>
      /// Appends through the base AddRange in enumeration order. An empty sequence leaves the list
      /// as it was.
      /// </summary>
      public Builder AddRangeCategories(scg::IEnumerable<global::Proto.CategoryProto> values) {
        base.AddRange(values, result.categories_);
        return this;
      }

      public Builder AddTransactions(global::Proto.TransactionProto value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.transactions_.Add(value);
        return this;
      }
      public Builder AddRangeTransactions(scg::IEnumerable<global::Proto.TransactionProto> values) {
        base.AddRange(values, result.transactions_);
        return this;
      }

      public global::Proto.SettingsProto Settings {
        get { return result.Settings; }
        set { SetSettings(value); }
      }
      /// <summary>
      /// Replaces any earlier Settings wholesale. Fields present only in the old one are lost,
      /// unlike with MergeSettings.
      /// </summary>
      public Builder SetSettings(global::Proto.SettingsProto value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasSettings = true;
        result.settings_ = value;
        return this;
      }
      /// <summary>
      /// When a non-default Settings is already present, builds a new one from it and overlays the
      /// present fields of value; otherwise value is taken as it is. Example: current
      /// DurationOfPeriod 7 and value PeriodForStatistics 30 give both, while a value with
      /// DurationOfPeriod 14 replaces the 7.
      /// </summary>
      public Builder MergeSettings(global::Proto.SettingsProto value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        // The DefaultInstance check avoids copying an empty object; taking value directly gives
        // the same fields.
        if (result.hasSettings &&
            result.settings_ != global::Proto.SettingsProto.DefaultInstance) {
          result.settings_ = global::Proto.SettingsProto.CreateBuilder(result.settings_).MergeFrom(value).BuildPartial();
        } else {
          result.settings_ = value;
        }
        // Set even when value is empty, so HasSettings turns true after any call.
        result.hasSettings = true;
        return this;
      }
    }
  }

  /// <summary>
  /// Reply to Sync: the server's changes since LastSyncTimestamp of the request, and its settings
  /// when they changed there.
  /// </summary>
  public sealed class SyncResult : pb::GeneratedMessageLite<SyncResult, SyncResult.Builder>, global::IOperationResult {
    /// <summary>
    /// Empty shared reply: Result reads OK, the lists are empty and Settings is the default
    /// instance.
    /// </summary>
    private static readonly SyncResult defaultInstance;
    public const int ResultFieldNumber = 1;
    private bool hasResult;
    /// <summary>
    /// OK when field 1 is absent. Only HasResult tells a sent OK from nothing sent.
    /// </summary>
    private global::Proto.Result result_ = global::Proto.Result.OK;
    public const int CategoriesFieldNumber = 2;
    /// <summary>
    /// Field 2 here, where SyncRequest uses field 4 for categories. The list is frozen by
    /// BuildPartial.
    /// </summary>
    private pbc::PopsicleList<global::Proto.CategoryProto> categories_ = new pbc::PopsicleList<global::Proto.CategoryProto>();
    public const int TransactionsFieldNumber = 3;
    private pbc::PopsicleList<global::Proto.TransactionProto> transactions_ = new pbc::PopsicleList<global::Proto.TransactionProto>();
    public const int LastSyncTimestampFieldNumber = 4;
    private bool hasLastSyncTimestamp;
    /// <summary>
    /// Optional in this message but required in SyncRequest; it is 0 with its flag false when not
    /// sent.
    /// </summary>
    private long lastSyncTimestamp_;
    public const int SettingsFieldNumber = 5;
    private bool hasSettings;
    /// <summary>
    /// Never null: the shared default stands in until Settings is set or merged.
    /// </summary>
    private global::Proto.SettingsProto settings_ = global::Proto.SettingsProto.DefaultInstance;
    static SyncResult() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::Proto.Files.Sync.Descriptor, null);
    }

    private int memoizedSerializedSize = -1;

    public static SyncResult DefaultInstance {
      get { return defaultInstance; }
    }

    public override SyncResult DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override SyncResult ThisMessage {
      get { return this; }
    }

    public bool HasResult {
      get { return hasResult; }
    }
    public global::Proto.Result Result {
      get { return result_; }
    }

    public scg::IList<global::Proto.CategoryProto> CategoriesList {
      get { return categories_; }
    }
    public int CategoriesCount {
      get { return categories_.Count; }
    }
    public global::Proto.CategoryProto GetCategories(int index) {
      return categories_[index];
    }

    public scg::IList<global::Proto.TransactionProto> TransactionsList {
      get { return transactions_; }
    }
    public int TransactionsCount {
      get { return transactions_.Count; }
    }
    public global::Proto.TransactionProto GetTransactions(int index) {
      return transactions_[index];
    }

    public bool HasLastSyncTimestamp {
      get { return hasLastSyncTimestamp; }
    }
    public long LastSyncTimestamp {
      get { return lastSyncTimestamp_; }
    }

    public bool HasSettings {
      get { return hasSettings; }
    }
    public global::Proto.SettingsProto Settings {
      get { return settings_; }
    }

    /// <summary>
    /// Only the listed categories and transactions are checked. Result, LastSyncTimestamp and
    /// Settings are optional, so a reply carrying only a Result parses.
    /// </summary>
    public override bool IsInitialized {
      get {
        foreach (global::Proto.CategoryProto element in CategoriesList) {
          if (!element.IsInitialized) return false;
        }
        foreach (global::Proto.TransactionProto element in TransactionsList) {
          if (!element.IsInitialized) return false;
        }
        return true;
      }
    }

    /// <summary>
    /// Field order differs from SyncRequest: the lists are fields 2 and 3, the timestamp 4 and
    /// Settings 5. Elements are written in list order.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (HasResult) {
        output.WriteEnum(1, (int) Result);
      }
      foreach (global::Proto.CategoryProto element in CategoriesList) {
        output.WriteMessage(2, element);
      }
      foreach (global::Proto.TransactionProto element in TransactionsList) {
        output.WriteMessage(3, element);
      }
      if (HasLastSyncTimestamp) {
        output.WriteInt64(4, LastSyncTimestamp);
      }
      if (HasSettings) {
        output.WriteMessage(5, Settings);
      }
    }

    /// <summary>
    /// Example: Result below 128, one transaction of 100 bytes and a timestamp of 2^59 give 2 + (1
    /// + 1 + 100) + (1 + 9) = 114 bytes.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (HasResult) {
          size += pb::CodedOutputStream.ComputeEnumSize(1, (int) Result);
        }
        foreach (global::Proto.CategoryProto element in CategoriesList) {
          size += pb::CodedOutputStream.ComputeMessageSize(2, element);
        }
        foreach (global::Proto.TransactionProto element in TransactionsList) {
          size += pb::CodedOutputStream.ComputeMessageSize(3, element);
        }
        if (HasLastSyncTimestamp) {
          size += pb::CodedOutputStream.ComputeInt64Size(4, LastSyncTimestamp);
        }
        if (HasSettings) {
          size += pb::CodedOutputStream.ComputeMessageSize(5, Settings);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// Order-free XOR over the present scalars and every list element. Reordered lists hash alike.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasResult) hash ^= result_.GetHashCode();
      foreach (global::Proto.CategoryProto i in categories_)
        hash ^= i.GetHashCode();
      foreach (global::Proto.TransactionProto i in transactions_)
        hash ^= i.GetHashCode();
      if (hasLastSyncTimestamp) hash ^= lastSyncTimestamp_.GetHashCode();
      if (hasSettings) hash ^= settings_.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Lists must match in count and element by element in the same order. The same transactions in
    /// a different order make the replies unequal.
    /// </summary>
    public override bool Equals(object obj) {
      SyncResult other = obj as SyncResult;
      if (other == null) return false;
      if (hasResult != other.hasResult || (hasResult && !result_.Equals(other.result_))) return false;
      if (categories_.Count != other.categories_.Count) return false;
      for (int ix = 0; ix < categories_.Count; ix++)
        if (!categories_[ix].Equals(other.categories_[ix])) return false;
      if (transactions_.Count != other.transactions_.Count) return false;
      for (int ix = 0; ix < transactions_.Count; ix++)
        if (!transactions_[ix].Equals(other.transactions_[ix])) return false;
      if (hasLastSyncTimestamp != other.hasLastSyncTimestamp || (hasLastSyncTimestamp && !lastSyncTimestamp_.Equals(other.lastSyncTimestamp_))) return false;
      if (hasSettings != other.hasSettings || (hasSettings && !settings_.Equals(other.settings_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("Result", hasResult, result_, writer);
      PrintField("Categories", categories_, writer);
      PrintField("Transactions", transactions_, writer);
      PrintField("LastSyncTimestamp", hasLastSyncTimestamp, lastSyncTimestamp_, writer);
      PrintField("Settings", hasSettings, settings_, writer);
    }

    /// <summary>
    /// BuildParsed fails only on malformed bytes or on a category or transaction missing its
    /// required fields.
    /// </summary>
    public static SyncResult ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static SyncResult ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static SyncResult ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static SyncResult ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static SyncResult ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(SyncResult prototype) {
      return (Builder) new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Same lifecycle as the SyncRequest builder: lists writable until BuildPartial freezes them.
    /// </summary>
    public sealed class Builder : pb::GeneratedBuilderLite<SyncResult, Builder> {
      private SyncResult result = new SyncResult();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override SyncResult MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new SyncResult();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override SyncResult DefaultInstanceForType {
        get { return global::Proto.SyncResult.DefaultInstance; }
      }

      /// <summary>
      /// Freezes both lists, then hands the reply out and forgets it.
      /// </summary>
      public override SyncResult BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        result.categories_.MakeReadOnly();
        result.transactions_.MakeReadOnly();
        SyncResult returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is SyncResult) {
          return MergeFrom((SyncResult) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Lists from other are appended, Result and LastSyncTimestamp are overwritten when present,
      /// and Settings is merged. Merging two replies of 3 and 4 transactions gives 7.
      /// </summary>
      public override Builder MergeFrom(SyncResult other) {
        if (other == global::Proto.SyncResult.DefaultInstance) return this;
        if (other.HasResult) {
          Result = other.Result;
        }
        if (other.categories_.Count != 0) {
          base.AddRange(other.categories_, result.categories_);
        }
        if (other.transactions_.Count != 0) {
          base.AddRange(other.transactions_, result.transactions_);
        }
        if (other.HasLastSyncTimestamp) {
          LastSyncTimestamp = other.LastSyncTimestamp;
        }
        if (other.HasSettings) {
          MergeSettings(other.Settings);
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Tag loop for five fields. Its tags mean different fields than the same numbers in
      /// SyncRequest.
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
            // 8 = 1 × 8 + 0: Result, cast without a range check.
            case 8: {
              Result = (global::Proto.Result) input.ReadEnum();
              break;
            }
            // 18 = 2 × 8 + 2 here is a category, while in SyncRequest tag 18 is SessionKey.
            case 18: {
              global::Proto.CategoryProto.Builder subBuilder = global::Proto.CategoryProto.CreateBuilder();
              input.ReadMessage(subBuilder, extensionRegistry);
              AddCategories(subBuilder.BuildPartial());
              break;
            }
            // 26 = 3 × 8 + 2: one transaction, appended.
            case 26: {
              global::Proto.TransactionProto.Builder subBuilder = global::Proto.TransactionProto.CreateBuilder();
              input.ReadMessage(subBuilder, extensionRegistry);
              AddTransactions(subBuilder.BuildPartial());
              break;
            }
            // 32 = 4 × 8 + 0: LastSyncTimestamp as a varint.
            case 32: {
              LastSyncTimestamp = input.ReadInt64();
              break;
            }
            // 42 = 5 × 8 + 2: Settings, merged onto any Settings already read.
            case 42: {
              global::Proto.SettingsProto.Builder subBuilder = global::Proto.SettingsProto.CreateBuilder();
              if (result.hasSettings) {
                subBuilder.MergeFrom(Settings);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Settings = subBuilder.BuildPartial();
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
      /// Marks Result present for any value.
      /// </summary>
      public Builder SetResult(global::Proto.Result value) {
        result.hasResult = true;
        result.result_ = value;
        return this;
      }

      /// <summary>
      /// Rejects null and appends in call order; WriteTo keeps that order.
      /// </summary>
      public Builder AddCategories(global::Proto.CategoryProto value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.categories_.Add(value);
        return this;
      }
      public Builder AddRangeCategories(scg::IEnumerable<global::Proto.CategoryProto> values) {
        base.AddRange(values, result.categories_);
        return this;
      }

      public Builder AddTransactions(global::Proto.TransactionProto value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.transactions_.Add(value);
        return this;
      }
      public Builder AddRangeTransactions(scg::IEnumerable<global::Proto.TransactionProto> values) {
        base.AddRange(values, result.transactions_);
        return this;
      }

      public long LastSyncTimestamp {
        get { return result.LastSyncTimestamp; }
        set { SetLastSyncTimestamp(value); }
      }
      /// <summary>
      /// Any long marks the timestamp present.
      /// </summary>
      public Builder SetLastSyncTimestamp(long value) {
        result.hasLastSyncTimestamp = true;
        result.lastSyncTimestamp_ = value;
        return this;
      }

      public global::Proto.SettingsProto Settings {
        get { return result.Settings; }
        set { SetSettings(value); }
      }
      /// <summary>
      /// Replaces Settings wholesale and marks it present.
      /// </summary>
      public Builder SetSettings(global::Proto.SettingsProto value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasSettings = true;
        result.settings_ = value;
        return this;
      }
      /// <summary>
      /// Overlays the present fields of value on an existing non-default Settings, or takes value
      /// as it is. HasSettings ends true either way.
      /// </summary>
      public Builder MergeSettings(global::Proto.SettingsProto value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        if (result.hasSettings &&
            result.settings_ != global::Proto.SettingsProto.DefaultInstance) {
          result.settings_ = global::Proto.SettingsProto.CreateBuilder(result.settings_).MergeFrom(value).BuildPartial();
        } else {
          result.settings_ = value;
        }
        result.hasSettings = true;
        return this;
      }
    }
  }

  /// <summary>
  /// Every field is optional: only the settings present replace the local ones.
  /// </summary>
  public sealed class SettingsProto : pb::GeneratedMessageLite<SettingsProto, SettingsProto.Builder> {
    /// <summary>
    /// Empty shared settings. The MergeSettings methods of both sync messages test against it by
    /// reference.
    /// </summary>
    private static readonly SettingsProto defaultInstance;
    public const int DurationOfPeriodFieldNumber = 1;
    private bool hasDurationOfPeriod;
    /// <summary>
    /// 0 with its flag false when absent. Only the flag tells a sent 0 from no value.
    /// </summary>
    private int durationOfPeriod_;
    public const int PeriodForStatisticsFieldNumber = 2;
    private bool hasPeriodForStatistics;
    /// <summary>
    /// Int32 like DurationOfPeriod. A negative value costs ten varint bytes.
    /// </summary>
    private int periodForStatistics_;
    public const int PeriodStartsAtFieldNumber = 3;
    private bool hasPeriodStartsAt;
    /// <summary>
    /// Signed 64-bit varint. A value of 2^59 takes 9 bytes after the tag.
    /// </summary>
    private long periodStartsAt_;
    static SettingsProto() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::Proto.Files.Sync.Descriptor, null);
    }

    private int memoizedSerializedSize = -1;

    public static SettingsProto DefaultInstance {
      get { return defaultInstance; }
    }

    public override SettingsProto DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override SettingsProto ThisMessage {
      get { return this; }
    }

    public bool HasDurationOfPeriod {
      get { return hasDurationOfPeriod; }
    }
    public int DurationOfPeriod {
      get { return durationOfPeriod_; }
    }

    public bool HasPeriodForStatistics {
      get { return hasPeriodForStatistics; }
    }
    public int PeriodForStatistics {
      get { return periodForStatistics_; }
    }

    public bool HasPeriodStartsAt {
      get { return hasPeriodStartsAt; }
    }
    public long PeriodStartsAt {
      get { return periodStartsAt_; }
    }

    /// <summary>
    /// No field is required. An empty SettingsProto is valid, and it cannot make the outer
    /// messages' checks fail.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }

    /// <summary>
    /// Writes only the fields that are present, in order 1 to 3, so an empty SettingsProto
    /// serializes to zero bytes.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (HasDurationOfPeriod) {
        output.WriteInt32(1, DurationOfPeriod);
      }
      if (HasPeriodForStatistics) {
        output.WriteInt32(2, PeriodForStatistics);
      }
      if (HasPeriodStartsAt) {
        output.WriteInt64(3, PeriodStartsAt);
      }
    }

    /// <summary>
    /// Example: DurationOfPeriod 7, PeriodForStatistics 30 and PeriodStartsAt 2^59 give 2 + 2 + (1
    /// + 9) = 14 bytes.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (HasDurationOfPeriod) {
          size += pb::CodedOutputStream.ComputeInt32Size(1, DurationOfPeriod);
        }
        if (HasPeriodForStatistics) {
          size += pb::CodedOutputStream.ComputeInt32Size(2, PeriodForStatistics);
        }
        if (HasPeriodStartsAt) {
          size += pb::CodedOutputStream.ComputeInt64Size(3, PeriodStartsAt);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// With no fields set, the hash is the type hash alone.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasDurationOfPeriod) hash ^= durationOfPeriod_.GetHashCode();
      if (hasPeriodForStatistics) hash ^= periodForStatistics_.GetHashCode();
      if (hasPeriodStartsAt) hash ^= periodStartsAt_.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Presence must match per field. DurationOfPeriod sent as 0 is unequal to DurationOfPeriod
    /// absent.
    /// </summary>
    public override bool Equals(object obj) {
      SettingsProto other = obj as SettingsProto;
      if (other == null) return false;
      if (hasDurationOfPeriod != other.hasDurationOfPeriod || (hasDurationOfPeriod && !durationOfPeriod_.Equals(other.durationOfPeriod_))) return false;
      if (hasPeriodForStatistics != other.hasPeriodForStatistics || (hasPeriodForStatistics && !periodForStatistics_.Equals(other.periodForStatistics_))) return false;
      if (hasPeriodStartsAt != other.hasPeriodStartsAt || (hasPeriodStartsAt && !periodStartsAt_.Equals(other.periodStartsAt_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("DurationOfPeriod", hasDurationOfPeriod, durationOfPeriod_, writer);
      PrintField("PeriodForStatistics", hasPeriodForStatistics, periodForStatistics_, writer);
      PrintField("PeriodStartsAt", hasPeriodStartsAt, periodStartsAt_, writer);
    }

    /// <summary>
    /// Never fails on missing fields; only malformed bytes throw.
    /// </summary>
    public static SettingsProto ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static SettingsProto ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static SettingsProto ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static SettingsProto ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static SettingsProto ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(SettingsProto prototype) {
      return (Builder) new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Builds one SettingsProto. MergeSettings in the sync builders uses CreateBuilder from here to
    /// overlay values.
    /// </summary>
    public sealed class Builder : pb::GeneratedBuilderLite<SettingsProto, Builder> {
      private SettingsProto result = new SettingsProto();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override SettingsProto MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new SettingsProto();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override SettingsProto DefaultInstanceForType {
        get { return global::Proto.SettingsProto.DefaultInstance; }
      }

      /// <summary>
      /// Returns the settings without checks, which matches a checked build as nothing is required.
      /// </summary>
      public override SettingsProto BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        SettingsProto returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is SettingsProto) {
          return MergeFrom((SettingsProto) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Present fields of other overwrite, absent ones keep this builder's value. MergeSettings
      /// relies on exactly this overlay.
      /// </summary>
      public override Builder MergeFrom(SettingsProto other) {
        if (other == global::Proto.SettingsProto.DefaultInstance) return this;
        if (other.HasDurationOfPeriod) {
          DurationOfPeriod = other.DurationOfPeriod;
        }
        if (other.HasPeriodForStatistics) {
          PeriodForStatistics = other.PeriodForStatistics;
        }
        if (other.HasPeriodStartsAt) {
          PeriodStartsAt = other.PeriodStartsAt;
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Known tags are 8, 16 and 24; everything else is skipped.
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
            // 8 = 1 × 8 + 0: DurationOfPeriod as a varint.
            case 8: {
              DurationOfPeriod = input.ReadInt32();
              break;
            }
            // 16 = 2 × 8 + 0: PeriodForStatistics.
            case 16: {
              PeriodForStatistics = input.ReadInt32();
              break;
            }
            // 24 = 3 × 8 + 0: PeriodStartsAt, read as a 64-bit varint.
            case 24: {
              PeriodStartsAt = input.ReadInt64();
              break;
            }
          }
        }
      }

      public int DurationOfPeriod {
        get { return result.DurationOfPeriod; }
        set { SetDurationOfPeriod(value); }
      }
      /// <summary>
      /// Any int marks the field present. Setting 0 makes it present with value 0.
      /// </summary>
      public Builder SetDurationOfPeriod(int value) {
        result.hasDurationOfPeriod = true;
        result.durationOfPeriod_ = value;
        return this;
      }

      public int PeriodForStatistics {
        get { return result.PeriodForStatistics; }
        set { SetPeriodForStatistics(value); }
      }
      public Builder SetPeriodForStatistics(int value) {
        result.hasPeriodForStatistics = true;
        result.periodForStatistics_ = value;
        return this;
      }

      public long PeriodStartsAt {
        get { return result.PeriodStartsAt; }
        set { SetPeriodStartsAt(value); }
      }
      /// <summary>
      /// Any long is stored and marked present.
      /// </summary>
      public Builder SetPeriodStartsAt(long value) {
        result.hasPeriodStartsAt = true;
        result.periodStartsAt_ = value;
        return this;
      }
    }
  }

  /// <summary>
  /// Dates are DateTime ticks; ParentUId, Icon and GoalClosedDate are left out when the category has none.
  /// </summary>
  public sealed class CategoryProto : pb::GeneratedMessageLite<CategoryProto, CategoryProto.Builder> {
    /// <summary>
    /// Empty shared category. All fifteen flags are false and it fails IsInitialized.
    /// </summary>
    private static readonly CategoryProto defaultInstance;
    public const int UIdFieldNumber = 1;
    private bool hasUId;
    /// <summary>
    /// Field 1 and required. It is sent with every category, since IsInitialized needs it.
    /// </summary>
    private string uId_ = "";
    public const int NameFieldNumber = 2;
    private bool hasName;
    private string name_ = "";
    public const int CategoryTypeFieldNumber = 3;
    private bool hasCategoryType;
    /// <summary>
    /// Int32 varint. A negative value costs ten bytes.
    /// </summary>
    private int categoryType_;
    public const int IconFieldNumber = 4;
    private bool hasIcon;
    private string icon_ = "";
    public const int CreatedDateFieldNumber = 5;
    private bool hasCreatedDate;
    private long createdDate_;
    public const int CurrencyIdFieldNumber = 6;
    private bool hasCurrencyId;
    private string currencyId_ = "";
    public const int LimitAmountFieldNumber = 7;
    private bool hasLimitAmount;
    /// <summary>
    /// Sent as wire type 1, eight fixed bytes, so its size does not depend on the value.
    /// </summary>
    private double limitAmount_;
    public const int DeletedFieldNumber = 8;
    private bool hasDeleted;
    /// <summary>
    /// hasDeleted marks presence and deleted_ the value. Present-and-false differs from absent in
    /// Equals and on the wire.
    /// </summary>
    private bool deleted_;
    public const int OrderFieldNumber = 9;
    private bool hasOrder;
    private int order_;
    public const int ParentUIdFieldNumber = 10;
    private bool hasParentUId;
    private string parentUId_ = "";
    public const int TimestampFieldNumber = 11;
    private bool hasTimestamp;
    private long timestamp_;
    public const int GoalClosedFieldNumber = 12;
    private bool hasGoalClosed;
    private bool goalClosed_;
    public const int DeletedWithTransactionsFieldNumber = 13;
    private bool hasDeletedWithTransactions;
    private bool deletedWithTransactions_;
    public const int CreatedTimestampFieldNumber = 14;
    private bool hasCreatedTimestamp;
    private long createdTimestamp_;
    public const int GoalClosedDateFieldNumber = 15;
    private bool hasGoalClosedDate;
    /// <summary>
    /// 0 with its flag false when absent. It is not among the required fields.
    /// </summary>
    private long goalClosedDate_;
    static CategoryProto() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::Proto.Files.Sync.Descriptor, null);
    }

    private int memoizedSerializedSize = -1;

    public static CategoryProto DefaultInstance {
      get { return defaultInstance; }
    }

    public override CategoryProto DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override CategoryProto ThisMessage {
      get { return this; }
    }

    public bool HasUId {
      get { return hasUId; }
    }
    public string UId {
      get { return uId_; }
    }

    public bool HasName {
      get { return hasName; }
    }
    public string Name {
      get { return name_; }
    }

    public bool HasCategoryType {
      get { return hasCategoryType; }
    }
    public int CategoryType {
      get { return categoryType_; }
    }

    public bool HasIcon {
      get { return hasIcon; }
    }
    public string Icon {
      get { return icon_; }
    }

    public bool HasCreatedDate {
      get { return hasCreatedDate; }
    }
    public long CreatedDate {
      get { return createdDate_; }
    }

    public bool HasCurrencyId {
      get { return hasCurrencyId; }
    }
    public string CurrencyId {
      get { return currencyId_; }
    }

    public bool HasLimitAmount {
      get { return hasLimitAmount; }
    }
    public double LimitAmount {
      get { return limitAmount_; }
    }

    public bool HasDeleted {
      get { return hasDeleted; }
    }
    public bool Deleted {
      get { return deleted_; }
    }

    public bool HasOrder {
      get { return hasOrder; }
    }
    public int Order {
      get { return order_; }
    }

    public bool HasParentUId {
      get { return hasParentUId; }
    }
    public string ParentUId {
      get { return parentUId_; }
    }

    public bool HasTimestamp {
      get { return hasTimestamp; }
    }
    public long Timestamp {
      get { return timestamp_; }
    }

    public bool HasGoalClosed {
      get { return hasGoalClosed; }
    }
    public bool GoalClosed {
      get { return goalClosed_; }
    }

    public bool HasDeletedWithTransactions {
      get { return hasDeletedWithTransactions; }
    }
    public bool DeletedWithTransactions {
      get { return deletedWithTransactions_; }
    }

    public bool HasCreatedTimestamp {
      get { return hasCreatedTimestamp; }
    }
    public long CreatedTimestamp {
      get { return createdTimestamp_; }
    }

    public bool HasGoalClosedDate {
      get { return hasGoalClosedDate; }
    }
    public long GoalClosedDate {
      get { return goalClosedDate_; }
    }

    /// <summary>
    /// Twelve of the fifteen fields are required: all but Icon, ParentUId and GoalClosedDate.
    /// Values are not checked, so an empty UId that was set passes.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasUId) return false;
        if (!hasName) return false;
        if (!hasCategoryType) return false;
        if (!hasCreatedDate) return false;
        if (!hasCurrencyId) return false;
        if (!hasLimitAmount) return false;
        if (!hasDeleted) return false;
        if (!hasOrder) return false;
        if (!hasTimestamp) return false;
        if (!hasGoalClosed) return false;
        if (!hasDeletedWithTransactions) return false;
        if (!hasCreatedTimestamp) return false;
        return true;
      }
    }

    /// <summary>
    /// Writes fields 1 to 15 in ascending order, each only when present.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (HasUId) {
        output.WriteString(1, UId);
      }
      if (HasName) {
        output.WriteString(2, Name);
      }
      if (HasCategoryType) {
        output.WriteInt32(3, CategoryType);
      }
      if (HasIcon) {
        output.WriteString(4, Icon);
      }
      if (HasCreatedDate) {
        output.WriteInt64(5, CreatedDate);
      }
      if (HasCurrencyId) {
        output.WriteString(6, CurrencyId);
      }
      // Always a tag byte plus eight bytes.
      if (HasLimitAmount) {
        output.WriteDouble(7, LimitAmount);
      }
      if (HasDeleted) {
        output.WriteBool(8, Deleted);
      }
      if (HasOrder) {
        output.WriteInt32(9, Order);
      }
      if (HasParentUId) {
        output.WriteString(10, ParentUId);
      }
      if (HasTimestamp) {
        output.WriteInt64(11, Timestamp);
      }
      if (HasGoalClosed) {
        output.WriteBool(12, GoalClosed);
      }
      if (HasDeletedWithTransactions) {
        output.WriteBool(13, DeletedWithTransactions);
      }
      if (HasCreatedTimestamp) {
        output.WriteInt64(14, CreatedTimestamp);
      }
      if (HasGoalClosedDate) {
        output.WriteInt64(15, GoalClosedDate);
      }
    }

    /// <summary>
    /// Example: each bool costs 2 bytes and LimitAmount always 9, so Deleted, GoalClosed,
    /// DeletedWithTransactions and LimitAmount add 3 × 2 + 9 = 15 bytes whatever their values.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (HasUId) {
          size += pb::CodedOutputStream.ComputeStringSize(1, UId);
        }
        if (HasName) {
          size += pb::CodedOutputStream.ComputeStringSize(2, Name);
        }
        if (HasCategoryType) {
          size += pb::CodedOutputStream.ComputeInt32Size(3, CategoryType);
        }
        if (HasIcon) {
          size += pb::CodedOutputStream.ComputeStringSize(4, Icon);
        }
        if (HasCreatedDate) {
          size += pb::CodedOutputStream.ComputeInt64Size(5, CreatedDate);
        }
        if (HasCurrencyId) {
          size += pb::CodedOutputStream.ComputeStringSize(6, CurrencyId);
        }
        if (HasLimitAmount) {
          size += pb::CodedOutputStream.ComputeDoubleSize(7, LimitAmount);
        }
        if (HasDeleted) {
          size += pb::CodedOutputStream.ComputeBoolSize(8, Deleted);
        }
        if (HasOrder) {
          size += pb::CodedOutputStream.ComputeInt32Size(9, Order);
        }
        if (HasParentUId) {
          size += pb::CodedOutputStream.ComputeStringSize(10, ParentUId);
        }
        if (HasTimestamp) {
          size += pb::CodedOutputStream.ComputeInt64Size(11, Timestamp);
        }
        if (HasGoalClosed) {
          size += pb::CodedOutputStream.ComputeBoolSize(12, GoalClosed);
        }
        if (HasDeletedWithTransactions) {
          size += pb::CodedOutputStream.ComputeBoolSize(13, DeletedWithTransactions);
        }
        if (HasCreatedTimestamp) {
          size += pb::CodedOutputStream.ComputeInt64Size(14, CreatedTimestamp);
        }
        if (HasGoalClosedDate) {
          size += pb::CodedOutputStream.ComputeInt64Size(15, GoalClosedDate);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// XOR of the type hash with up to fifteen field hashes. Equal values in two string fields
    /// cancel each other.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasUId) hash ^= uId_.GetHashCode();
      if (hasName) hash ^= name_.GetHashCode();
      if (hasCategoryType) hash ^= categoryType_.GetHashCode();
      if (hasIcon) hash ^= icon_.GetHashCode();
      if (hasCreatedDate) hash ^= createdDate_.GetHashCode();
      if (hasCurrencyId) hash ^= currencyId_.GetHashCode();
      if (hasLimitAmount) hash ^= limitAmount_.GetHashCode();
      if (hasDeleted) hash ^= deleted_.GetHashCode();
      if (hasOrder) hash ^= order_.GetHashCode();
      if (hasParentUId) hash ^= parentUId_.GetHashCode();
      if (hasTimestamp) hash ^= timestamp_.GetHashCode();
      if (hasGoalClosed) hash ^= goalClosed_.GetHashCode();
      if (hasDeletedWithTransactions) hash ^= deletedWithTransactions_.GetHashCode();
      if (hasCreatedTimestamp) hash ^= createdTimestamp_.GetHashCode();
      if (hasGoalClosedDate) hash ^= goalClosedDate_.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Walks all fifteen fields in order, checking presence and then value, and returns false at
    /// the first difference.
    /// </summary>
    public override bool Equals(object obj) {
      CategoryProto other = obj as CategoryProto;
      if (other == null) return false;
      if (hasUId != other.hasUId || (hasUId && !uId_.Equals(other.uId_))) return false;
      if (hasName != other.hasName || (hasName && !name_.Equals(other.name_))) return false;
      if (hasCategoryType != other.hasCategoryType || (hasCategoryType && !categoryType_.Equals(other.categoryType_))) return false;
      if (hasIcon != other.hasIcon || (hasIcon && !icon_.Equals(other.icon_))) return false;
      if (hasCreatedDate != other.hasCreatedDate || (hasCreatedDate && !createdDate_.Equals(other.createdDate_))) return false;
      if (hasCurrencyId != other.hasCurrencyId || (hasCurrencyId && !currencyId_.Equals(other.currencyId_))) return false;
      // double.Equals counts NaN as equal to NaN, unlike ==, so two categories with NaN limits
      // compare equal here.
      if (hasLimitAmount != other.hasLimitAmount || (hasLimitAmount && !limitAmount_.Equals(other.limitAmount_))) return false;
      if (hasDeleted != other.hasDeleted || (hasDeleted && !deleted_.Equals(other.deleted_))) return false;
      if (hasOrder != other.hasOrder || (hasOrder && !order_.Equals(other.order_))) return false;
      if (hasParentUId != other.hasParentUId || (hasParentUId && !parentUId_.Equals(other.parentUId_))) return false;
      if (hasTimestamp != other.hasTimestamp || (hasTimestamp && !timestamp_.Equals(other.timestamp_))) return false;
      if (hasGoalClosed != other.hasGoalClosed || (hasGoalClosed && !goalClosed_.Equals(other.goalClosed_))) return false;
      if (hasDeletedWithTransactions != other.hasDeletedWithTransactions || (hasDeletedWithTransactions && !deletedWithTransactions_.Equals(other.deletedWithTransactions_))) return false;
      if (hasCreatedTimestamp != other.hasCreatedTimestamp || (hasCreatedTimestamp && !createdTimestamp_.Equals(other.createdTimestamp_))) return false;
      if (hasGoalClosedDate != other.hasGoalClosedDate || (hasGoalClosedDate && !goalClosedDate_.Equals(other.goalClosedDate_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("UId", hasUId, uId_, writer);
      PrintField("Name", hasName, name_, writer);
      PrintField("CategoryType", hasCategoryType, categoryType_, writer);
      PrintField("Icon", hasIcon, icon_, writer);
      PrintField("CreatedDate", hasCreatedDate, createdDate_, writer);
      PrintField("CurrencyId", hasCurrencyId, currencyId_, writer);
      PrintField("LimitAmount", hasLimitAmount, limitAmount_, writer);
      PrintField("Deleted", hasDeleted, deleted_, writer);
      PrintField("Order", hasOrder, order_, writer);
      PrintField("ParentUId", hasParentUId, parentUId_, writer);
      PrintField("Timestamp", hasTimestamp, timestamp_, writer);
      PrintField("GoalClosed", hasGoalClosed, goalClosed_, writer);
      PrintField("DeletedWithTransactions", hasDeletedWithTransactions, deletedWithTransactions_, writer);
      PrintField("CreatedTimestamp", hasCreatedTimestamp, createdTimestamp_, writer);
      PrintField("GoalClosedDate", hasGoalClosedDate, goalClosedDate_, writer);
    }

    /// <summary>
    /// BuildParsed refuses a category missing any of the twelve required fields.
    /// </summary>
    public static CategoryProto ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static CategoryProto ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static CategoryProto ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static CategoryProto ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static CategoryProto ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(CategoryProto prototype) {
      return (Builder) new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Holds one CategoryProto until BuildPartial. Clear starts over.
    /// </summary>
    public sealed class Builder : pb::GeneratedBuilderLite<CategoryProto, Builder> {
      private CategoryProto result = new CategoryProto();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override CategoryProto MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new CategoryProto();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override CategoryProto DefaultInstanceForType {
        get { return global::Proto.CategoryProto.DefaultInstance; }
      }

      /// <summary>
      /// Skips the IsInitialized check. The sync parsers rely on this to add categories before the
      /// outer check runs.
      /// </summary>
      public override CategoryProto BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        CategoryProto returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is CategoryProto) {
          return MergeFrom((CategoryProto) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Copies each present field of other and keeps the rest. Example: merging a category that
      /// carries only Name and Timestamp renames the builder's category and updates its Timestamp,
      /// leaving all else as it was.
      /// </summary>
      public override Builder MergeFrom(CategoryProto other) {
        if (other == global::Proto.CategoryProto.DefaultInstance) return this;
        if (other.HasUId) {
          UId = other.UId;
        }
        if (other.HasName) {
          Name = other.Name;
        }
        if (other.HasCategoryType) {
          CategoryType = other.CategoryType;
        }
        if (other.HasIcon) {
          Icon = other.Icon;
        }
        if (other.HasCreatedDate) {
          CreatedDate = other.CreatedDate;
        }
        if (other.HasCurrencyId) {
          CurrencyId = other.CurrencyId;
        }
        if (other.HasLimitAmount) {
          LimitAmount = other.LimitAmount;
        }
        if (other.HasDeleted) {
          Deleted = other.Deleted;
        }
        if (other.HasOrder) {
          Order = other.Order;
        }
        if (other.HasParentUId) {
          ParentUId = other.ParentUId;
        }
        if (other.HasTimestamp) {
          Timestamp = other.Timestamp;
        }
        if (other.HasGoalClosed) {
          GoalClosed = other.GoalClosed;
        }
        if (other.HasDeletedWithTransactions) {
          DeletedWithTransactions = other.DeletedWithTransactions;
        }
        if (other.HasCreatedTimestamp) {
          CreatedTimestamp = other.CreatedTimestamp;
        }
        if (other.HasGoalClosedDate) {
          GoalClosedDate = other.GoalClosedDate;
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Fifteen tags, one per field. Fields read twice keep the last value.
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
            // 10 = 1 × 8 + 2: UId.
            case 10: {
              UId = input.ReadString();
              break;
            }
            case 18: {
              Name = input.ReadString();
              break;
            }
            // 24 = 3 × 8 + 0: CategoryType.
            case 24: {
              CategoryType = input.ReadInt32();
              break;
            }
            case 34: {
              Icon = input.ReadString();
              break;
            }
            // 40 = 5 × 8 + 0: CreatedDate as a varint.
            case 40: {
              CreatedDate = input.ReadInt64();
              break;
            }
            case 50: {
              CurrencyId = input.ReadString();
              break;
            }
            // 57 = 7 × 8 + 1: LimitAmount as a fixed 64-bit value.
            case 57: {
              LimitAmount = input.ReadDouble();
              break;
            }
            // 64 = 8 × 8 + 0: Deleted as a varint 0 or 1.
            case 64: {
              Deleted = input.ReadBool();
              break;
            }
            case 72: {
              Order = input.ReadInt32();
              break;
            }
            // 82 = 10 × 8 + 2: ParentUId.
            case 82: {
              ParentUId = input.ReadString();
              break;
            }
            case 88: {
              Timestamp = input.ReadInt64();
              break;
            }
            case 96: {
              GoalClosed = input.ReadBool();
              break;
            }
            case 104: {
              DeletedWithTransactions = input.ReadBool();
              break;
            }
            case 112: {
              CreatedTimestamp = input.ReadInt64();
              break;
            }
            // 120 = 15 × 8 + 0. It still fits one tag byte, as tags up to 127 do.
            case 120: {
              GoalClosedDate = input.ReadInt64();
              break;
            }
          }
        }
      }

      public string UId {
        get { return result.UId; }
        set { SetUId(value); }
      }
      public Builder SetUId(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasUId = true;
        result.uId_ = value;
        return this;
      }

      public string Name {
        get { return result.Name; }
        set { SetName(value); }
      }
      public Builder SetName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasName = true;
        result.name_ = value;
        return this;
      }

      public int CategoryType {
        get { return result.CategoryType; }
        set { SetCategoryType(value); }
      }
      public Builder SetCategoryType(int value) {
        result.hasCategoryType = true;
        result.categoryType_ = value;
        return this;
      }

      public string Icon {
        get { return result.Icon; }
        set { SetIcon(value); }
      }
      public Builder SetIcon(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasIcon = true;
        result.icon_ = value;
        return this;
      }

      public long CreatedDate {
        get { return result.CreatedDate; }
        set { SetCreatedDate(value); }
      }
      public Builder SetCreatedDate(long value) {
        result.hasCreatedDate = true;
        result.createdDate_ = value;
        return this;
      }

      public string CurrencyId {
        get { return result.CurrencyId; }
        set { SetCurrencyId(value); }
      }
      public Builder SetCurrencyId(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasCurrencyId = true;
        result.currencyId_ = value;
        return this;
      }

      public double LimitAmount {
        get { return result.LimitAmount; }
        set { SetLimitAmount(value); }
      }
      /// <summary>
      /// No check, so NaN, infinity or a negative limit is stored as given.
      /// </summary>
      public Builder SetLimitAmount(double value) {
        result.hasLimitAmount = true;
        result.limitAmount_ = value;
        return this;
      }

      public bool Deleted {
        get { return result.Deleted; }
        set { SetDeleted(value); }
      }
      public Builder SetDeleted(bool value) {
        result.hasDeleted = true;
        result.deleted_ = value;
        return this;
      }

      public int Order {
        get { return result.Order; }
        set { SetOrder(value); }
      }
      public Builder SetOrder(int value) {
        result.hasOrder = true;
        result.order_ = value;
        return this;
      }

      public string ParentUId {
        get { return result.ParentUId; }
        set { SetParentUId(value); }
      }
      /// <summary>
      /// Null is refused. To leave a category without a parent, don't call this at all; even ""
      /// would set HasParentUId.
      /// </summary>
      public Builder SetParentUId(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasParentUId = true;
        result.parentUId_ = value;
        return this;
      }

      public long Timestamp {
        get { return result.Timestamp; }
        set { SetTimestamp(value); }
      }
      public Builder SetTimestamp(long value) {
        result.hasTimestamp = true;
        result.timestamp_ = value;
        return this;
      }

      public bool GoalClosed {
        get { return result.GoalClosed; }
        set { SetGoalClosed(value); }
      }
      /// <summary>
      /// Present-and-false is a real value here and is written to the wire.
      /// </summary>
      public Builder SetGoalClosed(bool value) {
        result.hasGoalClosed = true;
        result.goalClosed_ = value;
        return this;
      }

      public bool DeletedWithTransactions {
        get { return result.DeletedWithTransactions; }
        set { SetDeletedWithTransactions(value); }
      }
      public Builder SetDeletedWithTransactions(bool value) {
        result.hasDeletedWithTransactions = true;
        result.deletedWithTransactions_ = value;
        return this;
      }

      public long CreatedTimestamp {
        get { return result.CreatedTimestamp; }
        set { SetCreatedTimestamp(value); }
      }
      public Builder SetCreatedTimestamp(long value) {
        result.hasCreatedTimestamp = true;
        result.createdTimestamp_ = value;
        return this;
      }

      public long GoalClosedDate {
        get { return result.GoalClosedDate; }
        set { SetGoalClosedDate(value); }
      }
      public Builder SetGoalClosedDate(long value) {
        result.hasGoalClosedDate = true;
        result.goalClosedDate_ = value;
        return this;
      }
    }
  }

  /// <summary>
  /// Date is DateTime ticks; Note and RecurringTransactionUId are left out when empty.
  /// </summary>
  public sealed class TransactionProto : pb::GeneratedMessageLite<TransactionProto, TransactionProto.Builder> {
    /// <summary>
    /// Empty shared transaction. All flags are false and it fails IsInitialized.
    /// </summary>
    private static readonly TransactionProto defaultInstance;
    public const int UIdFieldNumber = 1;
    private bool hasUId;
    private string uId_ = "";
    public const int SourceUIdFieldNumber = 2;
    private bool hasSourceUId;
    /// <summary>
    /// Required and length-delimited under tag 18. "" counts as present once set.
    /// </summary>
    private string sourceUId_ = "";
    public const int DestinationUIdFieldNumber = 3;
    private bool hasDestinationUId;
    private string destinationUId_ = "";
    public const int DateFieldNumber = 4;
    private bool hasDate;
    private long date_;
    public const int TransactionTypeFieldNumber = 5;
    private bool hasTransactionType;
    private int transactionType_;
    public const int VirtualFieldNumber = 6;
    private bool hasVirtual;
    /// <summary>
    /// Bool sent as a varint 0 or 1 under tag 48.
    /// </summary>
    private bool virtual_;
    public const int NoteFieldNumber = 7;
    private bool hasNote;
    private string note_ = "";
    public const int SourceAmountFieldNumber = 8;
    private bool hasSourceAmount;
    /// <summary>
    /// Double, eight fixed bytes on the wire, like the two other amounts.
    /// </summary>
    private double sourceAmount_;
    public const int DestinationAmountFieldNumber = 9;
    private bool hasDestinationAmount;
    private double destinationAmount_;
    public const int DefaultAmountFieldNumber = 10;
    private bool hasDefaultAmount;
    private double defaultAmount_;
    public const int RecuringTypeFieldNumber = 11;
    private bool hasRecuringType;
    /// <summary>
    /// Int32 read with tag 88. A negative value costs ten bytes.
    /// </summary>
    private int recuringType_;
    public const int RecurringTransactionUIdFieldNumber = 12;
    private bool hasRecurringTransactionUId;
    private string recurringTransactionUId_ = "";
    public const int CreatedTimestampFieldNumber = 13;
    private bool hasCreatedTimestamp;
    private long createdTimestamp_;
    public const int TimestampFieldNumber = 14;
    private bool hasTimestamp;
    private long timestamp_;
    public const int DeletedFieldNumber = 15;
    private bool hasDeleted;
    private bool deleted_;
    static TransactionProto() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::Proto.Files.Sync.Descriptor, null);
    }

    private int memoizedSerializedSize = -1;

    public static TransactionProto DefaultInstance {
      get { return defaultInstance; }
    }

    public override TransactionProto DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override TransactionProto ThisMessage {
      get { return this; }
    }

    public bool HasUId {
      get { return hasUId; }
    }
    public string UId {
      get { return uId_; }
    }

    public bool HasSourceUId {
      get { return hasSourceUId; }
    }
    public string SourceUId {
      get { return sourceUId_; }
    }

    public bool HasDestinationUId {
      get { return hasDestinationUId; }
    }
    public string DestinationUId {
      get { return destinationUId_; }
    }

    public bool HasDate {
      get { return hasDate; }
    }
    public long Date {
      get { return date_; }
    }

    public bool HasTransactionType {
      get { return hasTransactionType; }
    }
    public int TransactionType {
      get { return transactionType_; }
    }

    public bool HasVirtual {
      get { return hasVirtual; }
    }
    public bool Virtual {
      get { return virtual_; }
    }

    public bool HasNote {
      get { return hasNote; }
    }
    public string Note {
      get { return note_; }
    }

    public bool HasSourceAmount {
      get { return hasSourceAmount; }
    }
    public double SourceAmount {
      get { return sourceAmount_; }
    }

    public bool HasDestinationAmount {
      get { return hasDestinationAmount; }
    }
    public double DestinationAmount {
      get { return destinationAmount_; }
    }

    public bool HasDefaultAmount {
      get { return hasDefaultAmount; }
    }
    public double DefaultAmount {
      get { return defaultAmount_; }
    }

    public bool HasRecuringType {
      get { return hasRecuringType; }
    }
    public int RecuringType {
      get { return recuringType_; }
    }

    public bool HasRecurringTransactionUId {
      get { return hasRecurringTransactionUId; }
    }
    public string RecurringTransactionUId {
      get { return recurringTransactionUId_; }
    }

    public bool HasCreatedTimestamp {
      get { return hasCreatedTimestamp; }
    }
    public long CreatedTimestamp {
      get { return createdTimestamp_; }
    }

    public bool HasTimestamp {
      get { return hasTimestamp; }
    }
    public long Timestamp {
      get { return timestamp_; }
    }

    public bool HasDeleted {
      get { return hasDeleted; }
    }
    public bool Deleted {
      get { return deleted_; }
    }

    /// <summary>
    /// Thirteen of the fifteen fields are required: all but Note and RecurringTransactionUId.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasUId) return false;
        if (!hasSourceUId) return false;
        if (!hasDestinationUId) return false;
        if (!hasDate) return false;
        if (!hasTransactionType) return false;
        if (!hasVirtual) return false;
        if (!hasSourceAmount) return false;
        if (!hasDestinationAmount) return false;
        if (!hasDefaultAmount) return false;
        if (!hasRecuringType) return false;
        if (!hasCreatedTimestamp) return false;
        if (!hasTimestamp) return false;
        if (!hasDeleted) return false;
        return true;
      }
    }

    /// <summary>
    /// Writes fields 1 to 15 in order, skipping absent ones. Its byte count must match
    /// SerializedSize.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (HasUId) {
        output.WriteString(1, UId);
      }
      if (HasSourceUId) {
        output.WriteString(2, SourceUId);
      }
      if (HasDestinationUId) {
        output.WriteString(3, DestinationUId);
      }
      if (HasDate) {
        output.WriteInt64(4, Date);
      }
      if (HasTransactionType) {
        output.WriteInt32(5, TransactionType);
      }
      if (HasVirtual) {
        output.WriteBool(6, Virtual);
      }
      if (HasNote) {
        output.WriteString(7, Note);
      }
      if (HasSourceAmount) {
        output.WriteDouble(8, SourceAmount);
      }
      if (HasDestinationAmount) {
        output.WriteDouble(9, DestinationAmount);
      }
      if (HasDefaultAmount) {
        output.WriteDouble(10, DefaultAmount);
      }
      if (HasRecuringType) {
        output.WriteInt32(11, RecuringType);
      }
      if (HasRecurringTransactionUId) {
        output.WriteString(12, RecurringTransactionUId);
      }
      if (HasCreatedTimestamp) {
        output.WriteInt64(13, CreatedTimestamp);
      }
      if (HasTimestamp) {
        output.WriteInt64(14, Timestamp);
      }
      if (HasDeleted) {
        output.WriteBool(15, Deleted);
      }
    }

    /// <summary>
    /// Example: the three amounts add a fixed 3 × 9 = 27 bytes, and a Date of 2^59 adds 1 + 9 = 10.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (HasUId) {
          size += pb::CodedOutputStream.ComputeStringSize(1, UId);
        }
        if (HasSourceUId) {
          size += pb::CodedOutputStream.ComputeStringSize(2, SourceUId);
        }
        if (HasDestinationUId) {
          size += pb::CodedOutputStream.ComputeStringSize(3, DestinationUId);
        }
        if (HasDate) {
          size += pb::CodedOutputStream.ComputeInt64Size(4, Date);
        }
        if (HasTransactionType) {
          size += pb::CodedOutputStream.ComputeInt32Size(5, TransactionType);
        }
        if (HasVirtual) {
          size += pb::CodedOutputStream.ComputeBoolSize(6, Virtual);
        }
        if (HasNote) {
          size += pb::CodedOutputStream.ComputeStringSize(7, Note);
        }
        if (HasSourceAmount) {
          size += pb::CodedOutputStream.ComputeDoubleSize(8, SourceAmount);
        }
        if (HasDestinationAmount) {
          size += pb::CodedOutputStream.ComputeDoubleSize(9, DestinationAmount);
        }
        if (HasDefaultAmount) {
          size += pb::CodedOutputStream.ComputeDoubleSize(10, DefaultAmount);
        }
        if (HasRecuringType) {
          size += pb::CodedOutputStream.ComputeInt32Size(11, RecuringType);
        }
        if (HasRecurringTransactionUId) {
          size += pb::CodedOutputStream.ComputeStringSize(12, RecurringTransactionUId);
        }
        if (HasCreatedTimestamp) {
          size += pb::CodedOutputStream.ComputeInt64Size(13, CreatedTimestamp);
        }
        if (HasTimestamp) {
          size += pb::CodedOutputStream.ComputeInt64Size(14, Timestamp);
        }
        if (HasDeleted) {
          size += pb::CodedOutputStream.ComputeBoolSize(15, Deleted);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// XOR over present fields. Two transactions that differ only by swapping equal-hashing fields
    /// collide, and Equals separates them.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasUId) hash ^= uId_.GetHashCode();
      if (hasSourceUId) hash ^= sourceUId_.GetHashCode();
      if (hasDestinationUId) hash ^= destinationUId_.GetHashCode();
      if (hasDate) hash ^= date_.GetHashCode();
      if (hasTransactionType) hash ^= transactionType_.GetHashCode();
      if (hasVirtual) hash ^= virtual_.GetHashCode();
      if (hasNote) hash ^= note_.GetHashCode();
      if (hasSourceAmount) hash ^= sourceAmount_.GetHashCode();
      if (hasDestinationAmount) hash ^= destinationAmount_.GetHashCode();
      if (hasDefaultAmount) hash ^= defaultAmount_.GetHashCode();
      if (hasRecuringType) hash ^= recuringType_.GetHashCode();
      if (hasRecurringTransactionUId) hash ^= recurringTransactionUId_.GetHashCode();
      if (hasCreatedTimestamp) hash ^= createdTimestamp_.GetHashCode();
      if (hasTimestamp) hash ^= timestamp_.GetHashCode();
      if (hasDeleted) hash ^= deleted_.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Compares presence and value of each field in order. NaN amounts count as equal, as
    /// double.Equals does.
    /// </summary>
    public override bool Equals(object obj) {
      TransactionProto other = obj as TransactionProto;
      if (other == null) return false;
      if (hasUId != other.hasUId || (hasUId && !uId_.Equals(other.uId_))) return false;
      if (hasSourceUId != other.hasSourceUId || (hasSourceUId && !sourceUId_.Equals(other.sourceUId_))) return false;
      if (hasDestinationUId != other.hasDestinationUId || (hasDestinationUId && !destinationUId_.Equals(other.destinationUId_))) return false;
      if (hasDate != other.hasDate || (hasDate && !date_.Equals(other.date_))) return false;
      if (hasTransactionType != other.hasTransactionType || (hasTransactionType && !transactionType_.Equals(other.transactionType_))) return false;
      if (hasVirtual != other.hasVirtual || (hasVirtual && !virtual_.Equals(other.virtual_))) return false;
      if (hasNote != other.hasNote || (hasNote && !note_.Equals(other.note_))) return false;
      if (hasSourceAmount != other.hasSourceAmount || (hasSourceAmount && !sourceAmount_.Equals(other.sourceAmount_))) return false;
      if (hasDestinationAmount != other.hasDestinationAmount || (hasDestinationAmount && !destinationAmount_.Equals(other.destinationAmount_))) return false;
      if (hasDefaultAmount != other.hasDefaultAmount || (hasDefaultAmount && !defaultAmount_.Equals(other.defaultAmount_))) return false;
      if (hasRecuringType != other.hasRecuringType || (hasRecuringType && !recuringType_.Equals(other.recuringType_))) return false;
      if (hasRecurringTransactionUId != other.hasRecurringTransactionUId || (hasRecurringTransactionUId && !recurringTransactionUId_.Equals(other.recurringTransactionUId_))) return false;
      if (hasCreatedTimestamp != other.hasCreatedTimestamp || (hasCreatedTimestamp && !createdTimestamp_.Equals(other.createdTimestamp_))) return false;
      if (hasTimestamp != other.hasTimestamp || (hasTimestamp && !timestamp_.Equals(other.timestamp_))) return false;
      if (hasDeleted != other.hasDeleted || (hasDeleted && !deleted_.Equals(other.deleted_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("UId", hasUId, uId_, writer);
      PrintField("SourceUId", hasSourceUId, sourceUId_, writer);
      PrintField("DestinationUId", hasDestinationUId, destinationUId_, writer);
      PrintField("Date", hasDate, date_, writer);
      PrintField("TransactionType", hasTransactionType, transactionType_, writer);
      PrintField("Virtual", hasVirtual, virtual_, writer);
      PrintField("Note", hasNote, note_, writer);
      PrintField("SourceAmount", hasSourceAmount, sourceAmount_, writer);
      PrintField("DestinationAmount", hasDestinationAmount, destinationAmount_, writer);
      PrintField("DefaultAmount", hasDefaultAmount, defaultAmount_, writer);
      PrintField("RecuringType", hasRecuringType, recuringType_, writer);
      PrintField("RecurringTransactionUId", hasRecurringTransactionUId, recurringTransactionUId_, writer);
      PrintField("CreatedTimestamp", hasCreatedTimestamp, createdTimestamp_, writer);
      PrintField("Timestamp", hasTimestamp, timestamp_, writer);
      PrintField("Deleted", hasDeleted, deleted_, writer);
    }

    /// <summary>
    /// BuildParsed refuses a transaction missing any of the thirteen required fields.
    /// </summary>
    public static TransactionProto ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static TransactionProto ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static TransactionProto ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static TransactionProto ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static TransactionProto ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(TransactionProto prototype) {
      return (Builder) new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Holds one TransactionProto until BuildPartial. Clear starts a fresh one.
    /// </summary>
    public sealed class Builder : pb::GeneratedBuilderLite<TransactionProto, Builder> {
      private TransactionProto result = new TransactionProto();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override TransactionProto MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new TransactionProto();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override TransactionProto DefaultInstanceForType {
        get { return global::Proto.TransactionProto.DefaultInstance; }
      }

      /// <summary>
      /// No IsInitialized check. The sync parsers add transactions through this and check them
      /// later as a whole.
      /// </summary>
      public override TransactionProto BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        TransactionProto returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is TransactionProto) {
          return MergeFrom((TransactionProto) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Present fields of other overwrite, absent ones stay. Example: merging one with only
      /// Deleted true marks the builder's transaction deleted and changes nothing else.
      /// </summary>
      public override Builder MergeFrom(TransactionProto other) {
        if (other == global::Proto.TransactionProto.DefaultInstance) return this;
        if (other.HasUId) {
          UId = other.UId;
        }
        if (other.HasSourceUId) {
          SourceUId = other.SourceUId;
        }
        if (other.HasDestinationUId) {
          DestinationUId = other.DestinationUId;
        }
        if (other.HasDate) {
          Date = other.Date;
        }
        if (other.HasTransactionType) {
          TransactionType = other.TransactionType;
        }
        if (other.HasVirtual) {
          Virtual = other.Virtual;
        }
        if (other.HasNote) {
          Note = other.Note;
        }
        if (other.HasSourceAmount) {
          SourceAmount = other.SourceAmount;
        }
        if (other.HasDestinationAmount) {
          DestinationAmount = other.DestinationAmount;
        }
        if (other.HasDefaultAmount) {
          DefaultAmount = other.DefaultAmount;
        }
        if (other.HasRecuringType) {
          RecuringType = other.RecuringType;
        }
        if (other.HasRecurringTransactionUId) {
          RecurringTransactionUId = other.RecurringTransactionUId;
        }
        if (other.HasCreatedTimestamp) {
          CreatedTimestamp = other.CreatedTimestamp;
        }
        if (other.HasTimestamp) {
          Timestamp = other.Timestamp;
        }
        if (other.HasDeleted) {
          Deleted = other.Deleted;
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Fifteen tags map to fields 1 to 15; unknown tags are skipped.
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
              UId = input.ReadString();
              break;
            }
            case 18: {
              SourceUId = input.ReadString();
              break;
            }
            case 26: {
              DestinationUId = input.ReadString();
              break;
            }
            // 32 = 4 × 8 + 0: Date as a 64-bit varint.
            case 32: {
              Date = input.ReadInt64();
              break;
            }
            case 40: {
              TransactionType = input.ReadInt32();
              break;
            }
            case 48: {
              Virtual = input.ReadBool();
              break;
            }
            case 58: {
              Note = input.ReadString();
              break;
            }
            // 65 = 8 × 8 + 1: SourceAmount, fixed 64-bit.
            case 65: {
              SourceAmount = input.ReadDouble();
              break;
            }
            // 73 = 9 × 8 + 1: DestinationAmount.
            case 73: {
              DestinationAmount = input.ReadDouble();
              break;
            }
            // 81 = 10 × 8 + 1: DefaultAmount.
            case 81: {
              DefaultAmount = input.ReadDouble();
              break;
            }
            // 88 = 11 × 8 + 0: RecuringType.
            case 88: {
              RecuringType = input.ReadInt32();
              break;
            }
            // 98 = 12 × 8 + 2: RecurringTransactionUId.
            case 98: {
              RecurringTransactionUId = input.ReadString();
              break;
            }
            case 104: {
              CreatedTimestamp = input.ReadInt64();
              break;
            }
            case 112: {
              Timestamp = input.ReadInt64();
              break;
            }
            // 120 = 15 × 8 + 0: Deleted.
            case 120: {
              Deleted = input.ReadBool();
              break;
            }
          }
        }
      }

      public string UId {
        get { return result.UId; }
        set { SetUId(value); }
      }
      public Builder SetUId(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasUId = true;
        result.uId_ = value;
        return this;
      }

      public string SourceUId {
        get { return result.SourceUId; }
        set { SetSourceUId(value); }
      }
      public Builder SetSourceUId(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasSourceUId = true;
        result.sourceUId_ = value;
        return this;
      }

      public string DestinationUId {
        get { return result.DestinationUId; }
        set { SetDestinationUId(value); }
      }
      public Builder SetDestinationUId(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasDestinationUId = true;
        result.destinationUId_ = value;
        return this;
      }

      public long Date {
        get { return result.Date; }
        set { SetDate(value); }
      }
      public Builder SetDate(long value) {
        result.hasDate = true;
        result.date_ = value;
        return this;
      }

      public int TransactionType {
        get { return result.TransactionType; }
        set { SetTransactionType(value); }
      }
      public Builder SetTransactionType(int value) {
        result.hasTransactionType = true;
        result.transactionType_ = value;
        return this;
      }

      public bool Virtual {
        get { return result.Virtual; }
        set { SetVirtual(value); }
      }
      public Builder SetVirtual(bool value) {
        result.hasVirtual = true;
        result.virtual_ = value;
        return this;
      }

      public string Note {
        get { return result.Note; }
        set { SetNote(value); }
      }
      /// <summary>
      /// Null is refused. Leave the note unset by not calling this, since "" still marks it
      /// present.
      /// </summary>
      public Builder SetNote(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasNote = true;
        result.note_ = value;
        return this;
      }

      public double SourceAmount {
        get { return result.SourceAmount; }
        set { SetSourceAmount(value); }
      }
      /// <summary>
      /// No check, so NaN or a negative amount is stored as given.
      /// </summary>
      public Builder SetSourceAmount(double value) {
        result.hasSourceAmount = true;
        result.sourceAmount_ = value;
        return this;
      }

      public double DestinationAmount {
        get { return result.DestinationAmount; }
        set { SetDestinationAmount(value); }
      }
      public Builder SetDestinationAmount(double value) {
        result.hasDestinationAmount = true;
        result.destinationAmount_ = value;
        return this;
      }

      public double DefaultAmount {
        get { return result.DefaultAmount; }
        set { SetDefaultAmount(value); }
      }
      public Builder SetDefaultAmount(double value) {
        result.hasDefaultAmount = true;
        result.defaultAmount_ = value;
        return this;
      }

      public int RecuringType {
        get { return result.RecuringType; }
        set { SetRecuringType(value); }
      }
      public Builder SetRecuringType(int value) {
        result.hasRecuringType = true;
        result.recuringType_ = value;
        return this;
      }

      public string RecurringTransactionUId {
        get { return result.RecurringTransactionUId; }
        set { SetRecurringTransactionUId(value); }
      }
      /// <summary>
      /// Even "" sets HasRecurringTransactionUId, so to leave a transaction without a recurring
      /// link, skip the call.
      /// </summary>
      public Builder SetRecurringTransactionUId(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasRecurringTransactionUId = true;
        result.recurringTransactionUId_ = value;
        return this;
      }

      public long CreatedTimestamp {
        get { return result.CreatedTimestamp; }
        set { SetCreatedTimestamp(value); }
      }
      public Builder SetCreatedTimestamp(long value) {
        result.hasCreatedTimestamp = true;
        result.createdTimestamp_ = value;
        return this;
      }

      public long Timestamp {
        get { return result.Timestamp; }
        set { SetTimestamp(value); }
      }
      public Builder SetTimestamp(long value) {
        result.hasTimestamp = true;
        result.timestamp_ = value;
        return this;
      }

      public bool Deleted {
        get { return result.Deleted; }
        set { SetDeleted(value); }
      }
      public Builder SetDeleted(bool value) {
        result.hasDeleted = true;
        result.deleted_ = value;
        return this;
      }
    }
  }

}

#endregion
