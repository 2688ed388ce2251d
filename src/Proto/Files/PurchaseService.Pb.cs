// Messages of the Purchase service (holder Proto.Files.Purchase), beside PurchaseOfferProto in Purchase.Pb.cs.

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

#region Messages
namespace Proto {

  /// <summary>
  /// Category is an OfferCategory value; None asks for every offer.
  /// </summary>
  public sealed class GetAvailablePurchaseOffersRequest : pb::GeneratedMessageLite<GetAvailablePurchaseOffersRequest, GetAvailablePurchaseOffersRequest.Builder> {
    /// <summary>
    /// Shared empty instance, built once by the static constructor. The builder's MergeFrom
    /// compares against it by reference to skip work, and DefaultInstanceForType returns it for
    /// this type.
    /// </summary>
    private static readonly GetAvailablePurchaseOffersRequest defaultInstance;
    /// <summary>
    /// Field numbers 1 to 3 reappear as literals in WriteTo, SerializedSize and the parser's tag
    /// cases. Changing a constant alone does not move a field on the wire.
    /// </summary>
    public const int UserEmailFieldNumber = 1;
    /// <summary>
    /// Presence flag for field 1. The flag, not the value, decides whether the field is written,
    /// sized, hashed, compared and merged, so an empty string that was set still counts as present.
    /// </summary>
    private bool hasUserEmail;
    private string userEmail_ = "";
    public const int CategoryFieldNumber = 2;
    private bool hasCategory;
    /// <summary>
    /// A plain int rather than an enum, so any 32-bit value read from the wire is kept as it is. An
    /// unset Category also reads as 0, and only HasCategory tells the two apart.
    /// </summary>
    private int category_;
    public const int LocaleFieldNumber = 3;
    private bool hasLocale;
    private string locale_ = "";
    /// <summary>
    /// Builds the empty instance through its own builder, so every presence flag starts false and
    /// both strings start empty. Reading the holder's Descriptor property runs that class's static
    /// initialization first; the comparison's result is discarded.
    /// </summary>
    static GetAvailablePurchaseOffersRequest() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::Proto.Files.Purchase.Descriptor, null);
    }

    /// <summary>
    /// -1 means the size has not been computed yet. Real sizes are never negative, so the marker
    /// cannot clash with a computed value.
    /// </summary>
    private int memoizedSerializedSize = -1;

    public static GetAvailablePurchaseOffersRequest DefaultInstance {
      get { return defaultInstance; }
    }

    /// <summary>
    /// Lets base-class code reach the shared empty instance without knowing the concrete type.
    /// </summary>
    public override GetAvailablePurchaseOffersRequest DefaultInstanceForType {
      get { return defaultInstance; }
    }

    /// <summary>
    /// Gives the base class the concrete message type, so inherited helpers can return it without
    /// casting.
    /// </summary>
    protected override GetAvailablePurchaseOffersRequest ThisMessage {
      get { return this; }
    }

    public bool HasUserEmail {
      get { return hasUserEmail; }
    }
    /// <summary>
    /// Returns the empty string when the field is unset. Check HasUserEmail to tell "never set"
    /// from "set to empty".
    /// </summary>
    public string UserEmail {
      get { return userEmail_; }
    }

    public bool HasCategory {
      get { return hasCategory; }
    }
    public int Category {
      get { return category_; }
    }

    public bool HasLocale {
      get { return hasLocale; }
    }
    public string Locale {
      get { return locale_; }
    }

    /// <summary>
    /// All three fields are required. A request that carries email and locale but no category
    /// reports false, even though Category already reads 0.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasUserEmail) return false;
        if (!hasCategory) return false;
        if (!hasLocale) return false;
        return true;
      }
    }

    /// <summary>
    /// Writes present fields in ascending field number and skips unset ones. This set of fields
    /// must match SerializedSize exactly, because callers size buffers and length prefixes from
    /// that figure.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (HasUserEmail) {
        output.WriteString(1, UserEmail);
      }
      if (HasCategory) {
        output.WriteInt32(2, Category);
      }
      if (HasLocale) {
        output.WriteString(3, Locale);
      }
    }

    /// <summary>
    /// Computed once, then cached. For example, UserEmail "abc", Category 5 and Locale "en" cost
    /// 1+1+3, 1+1 and 1+1+2 bytes, for a total of 11. A negative Category takes ten varint bytes,
    /// so Category -1 alone also gives 1+10 = 11.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (HasUserEmail) {
          size += pb::CodedOutputStream.ComputeStringSize(1, UserEmail);
        }
        if (HasCategory) {
          size += pb::CodedOutputStream.ComputeInt32Size(2, Category);
        }
        if (HasLocale) {
          size += pb::CodedOutputStream.ComputeStringSize(3, Locale);
        }
        // The cache is never reset. It stays correct because the builder drops its reference in
        // BuildPartial, so the finished message's fields are no longer written through that
        // builder.
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// Starts from the runtime type's hash, then XORs in each present field. XOR ignores which
    /// field a value came from: email "a" with locale "b" hashes the same as email "b" with locale
    /// "a". Category 0 adds nothing, so set-to-zero and unset also collide. Equals still separates
    /// all of these.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasUserEmail) hash ^= userEmail_.GetHashCode();
      if (hasCategory) hash ^= category_.GetHashCode();
      if (hasLocale) hash ^= locale_.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Equal only when every field has the same presence and, where present, the same value. String
    /// comparison is ordinal and case-sensitive, so "Ab" and "ab" differ. A null or differently
    /// typed argument gives false.
    /// </summary>
    public override bool Equals(object obj) {
      GetAvailablePurchaseOffersRequest other = obj as GetAvailablePurchaseOffersRequest;
      if (other == null) return false;
      if (hasUserEmail != other.hasUserEmail || (hasUserEmail && !userEmail_.Equals(other.userEmail_))) return false;
      if (hasCategory != other.hasCategory || (hasCategory && !category_.Equals(other.category_))) return false;
      if (hasLocale != other.hasLocale || (hasLocale && !locale_.Equals(other.locale_))) return false;
      return true;
    }

    /// <summary>
    /// Each field goes through the base PrintField together with its presence flag, which lets the
    /// printer leave out unset fields.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("UserEmail", hasUserEmail, userEmail_, writer);
      PrintField("Category", hasCategory, category_, writer);
      PrintField("Locale", hasLocale, locale_, writer);
    }

    /// <summary>
    /// Every ParseFrom overload starts a fresh builder, merges the whole input into it, and
    /// finishes with BuildParsed. No state carries over between calls.
    /// </summary>
    public static GetAvailablePurchaseOffersRequest ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GetAvailablePurchaseOffersRequest ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GetAvailablePurchaseOffersRequest ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    /// <summary>
    /// Reads a varint length prefix and then only that many bytes. This lets several messages sit
    /// back to back in one stream.
    /// </summary>
    public static GetAvailablePurchaseOffersRequest ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static GetAvailablePurchaseOffersRequest ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// Copies this message's present fields into a new builder. The message itself stays unchanged.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    /// <summary>
    /// Preloads a new builder by merging prototype into it. Passing DefaultInstance yields an empty
    /// builder, because MergeFrom returns early for that exact object.
    /// </summary>
    public static Builder CreateBuilder(GetAvailablePurchaseOffersRequest prototype) {
      return (Builder) new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// The mutable half of the message. Setters write straight into the private fields of result,
    /// and BuildPartial returns that very object.
    /// </summary>
    public sealed class Builder : pb::GeneratedBuilderLite<GetAvailablePurchaseOffersRequest, Builder> {
      /// <summary>
      /// The message under construction. It is null after BuildPartial until Clear installs a new
      /// one.
      /// </summary>
      private GetAvailablePurchaseOffersRequest result = new GetAvailablePurchaseOffersRequest();

      /// <summary>
      /// Gives the base builder the concrete builder type, so inherited fluent methods can return
      /// it.
      /// </summary>
      protected override Builder ThisBuilder {
        get { return this; }
      }

      /// <summary>
      /// The base builder reads and writes through this. It yields null once the message has been
      /// handed out.
      /// </summary>
      protected override GetAvailablePurchaseOffersRequest MessageBeingBuilt {
        get { return result; }
      }

      /// <summary>
      /// Discards everything set so far by swapping in a new empty message. This also makes a
      /// builder usable again after it has built.
      /// </summary>
      public override Builder Clear() {
        result = new GetAvailablePurchaseOffersRequest();
        return this;
      }

      /// <summary>
      /// Copies only present fields into an independent builder. Strings are immutable, so the two
      /// builders cannot affect each other through shared values.
      /// </summary>
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      /// <summary>
      /// The empty instance of the outer type, reached through the builder for code that only has
      /// the builder.
      /// </summary>
      public override GetAvailablePurchaseOffersRequest DefaultInstanceForType {
        get { return global::Proto.GetAvailablePurchaseOffersRequest.DefaultInstance; }
      }

      /// <summary>
      /// Hands over result without checking required fields, then clears the reference. A second
      /// build on the same builder throws InvalidOperationException until Clear is called.
      /// </summary>
      public override GetAvailablePurchaseOffersRequest BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        GetAvailablePurchaseOffersRequest returnMe = result;
        result = null;
        return returnMe;
      }

      /// <summary>
      /// Dispatches on runtime type: a message of this type takes the field-by-field path below,
      /// and any other message goes to the base class.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is GetAvailablePurchaseOffersRequest) {
          return MergeFrom((GetAvailablePurchaseOffersRequest) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Only present fields of other overwrite; absent ones leave the builder's values alone.
      /// Example: a builder holding Locale "en" merged with a request carrying only Category 2 ends
      /// with Category 2 and Locale "en". The DefaultInstance check only saves work, since an empty
      /// message changes nothing anyway.
      /// </summary>
      public override Builder MergeFrom(GetAvailablePurchaseOffersRequest other) {
        if (other == global::Proto.GetAvailablePurchaseOffersRequest.DefaultInstance) return this;
        if (other.HasUserEmail) {
          UserEmail = other.UserEmail;
        }
        if (other.HasCategory) {
          Category = other.Category;
        }
        if (other.HasLocale) {
          Locale = other.Locale;
        }
        return this;
      }

      /// <summary>
      /// Parses with an empty extension registry, so no extension fields are recognised as such.
      /// </summary>
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Reads tags until the input ends. A tag is field number times eight plus wire type: 10 is
      /// field 1 length-delimited, 16 is field 2 varint, and 26 is field 3 length-delimited. If a
      /// field arrives twice, the setter overwrites it, so the last occurrence wins.
      /// </summary>
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          uint tag = input.ReadTag();
          switch (tag) {
            // ReadTag yields 0 at the end of the input, which ends this message.
            case 0: {
              return this;
            }
            default: {
              // An end-group tag closes an enclosing group, so parsing returns and the caller
              // continues. Every other unmatched tag goes to ParseUnknownField. That includes a
              // known field sent with another wire type, such as tag 8 for field 1 as a varint.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            case 10: {
              UserEmail = input.ReadString();
              break;
            }
            case 16: {
              Category = input.ReadInt32();
              break;
            }
            case 26: {
              Locale = input.ReadString();
              break;
            }
          }
        }
      }

      /// <summary>
      /// Reads through to the message under construction, so it shows values merged or parsed so
      /// far.
      /// </summary>
      public string UserEmail {
        get { return result.UserEmail; }
        set { SetUserEmail(value); }
      }
      /// <summary>
      /// Null is rejected by ThrowIfNull before anything changes. An empty string is accepted and
      /// marks the field present. Returns the builder so calls can be chained.
      /// </summary>
      public Builder SetUserEmail(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasUserEmail = true;
        result.userEmail_ = value;
        return this;
      }

      public int Category {
        get { return result.Category; }
        set { SetCategory(value); }
      }
      /// <summary>
      /// No range check: any int, including negative ones, is stored and marked present.
      /// </summary>
      public Builder SetCategory(int value) {
        result.hasCategory = true;
        result.category_ = value;
        return this;
      }

      public string Locale {
        get { return result.Locale; }
        set { SetLocale(value); }
      }
      /// <summary>
      /// Rejects null first, so a failed call leaves both the flag and the previous locale
      /// untouched.
      /// </summary>
      public Builder SetLocale(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasLocale = true;
        result.locale_ = value;
        return this;
      }
    }
  }

  /// <summary>
  /// Reply to the offers request: an optional status followed by any number of offers, kept in wire
  /// order.
  /// </summary>
  public sealed class GetAvailablePurchaseOffersResult : pb::GeneratedMessageLite<GetAvailablePurchaseOffersResult, GetAvailablePurchaseOffersResult.Builder>, global::IOperationResult {
    private static readonly GetAvailablePurchaseOffersResult defaultInstance;
    public const int ResultFieldNumber = 1;
    private bool hasResult;
    /// <summary>
    /// Defaults to Result.OK, so an unset status reads as OK. Only HasResult tells a missing status
    /// from a real OK.
    /// </summary>
    private global::Proto.Result result_ = global::Proto.Result.OK;
    public const int OffersFieldNumber = 2;
    /// <summary>
    /// Repeated field 2, held in a PopsicleList that the builder fills and BuildPartial freezes.
    /// </summary>
    private pbc::PopsicleList<global::Proto.PurchaseOfferProto> offers_ = new pbc::PopsicleList<global::Proto.PurchaseOfferProto>();
    static GetAvailablePurchaseOffersResult() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::Proto.Files.Purchase.Descriptor, null);
    }

    /// <summary>
    /// Same -1 "not computed" marker as in the request.
    /// </summary>
    private int memoizedSerializedSize = -1;

    public static GetAvailablePurchaseOffersResult DefaultInstance {
      get { return defaultInstance; }
    }

    public override GetAvailablePurchaseOffersResult DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override GetAvailablePurchaseOffersResult ThisMessage {
      get { return this; }
    }

    public bool HasResult {
      get { return hasResult; }
    }
    public global::Proto.Result Result {
      get { return result_; }
    }

    /// <summary>
    /// Returns the list itself rather than a copy. After build it is read-only, so callers can
    /// iterate it but not add to it.
    /// </summary>
    public scg::IList<global::Proto.PurchaseOfferProto> OffersList {
      get { return offers_; }
    }
    /// <summary>
    /// Number of offers, zero for the empty instance.
    /// </summary>
    public int OffersCount {
      get { return offers_.Count; }
    }
    /// <summary>
    /// Plain list indexing: any index outside 0 to OffersCount-1 fails as list access does.
    /// </summary>
    public global::Proto.PurchaseOfferProto GetOffers(int index) {
      return offers_[index];
    }

    /// <summary>
    /// The status is optional, so only the nested offers are checked. One offer lacking its own
    /// required fields makes the whole reply uninitialized; an empty list passes.
    /// </summary>
    public override bool IsInitialized {
      get {
        foreach (global::Proto.PurchaseOfferProto element in OffersList) {
          if (!element.IsInitialized) return false;
        }
        return true;
      }
    }

    /// <summary>
    /// Each offer is written as its own length-delimited record under field 2, in list order, so
    /// the order survives a round trip.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (HasResult) {
        output.WriteEnum(1, (int) Result);
      }
      foreach (global::Proto.PurchaseOfferProto element in OffersList) {
        output.WriteMessage(2, element);
      }
    }

    /// <summary>
    /// Each offer adds its tag byte, a varint length and its own size. An offer of 20 bytes adds 1
    /// + 1 + 20 = 22, and one of 200 bytes adds 1 + 2 + 200, because lengths of 128 or more need
    /// two varint bytes.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (HasResult) {
          size += pb::CodedOutputStream.ComputeEnumSize(1, (int) Result);
        }
        foreach (global::Proto.PurchaseOfferProto element in OffersList) {
          size += pb::CodedOutputStream.ComputeMessageSize(2, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// XOR over the offers ignores their order, and equal offers cancel: a list holding the same
    /// offer twice hashes like an empty list. Equals compares position by position, so it still
    /// separates these.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasResult) hash ^= result_.GetHashCode();
      foreach (global::Proto.PurchaseOfferProto i in offers_)
        hash ^= i.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Lists must match in length and then element by element in order. The same offers in a
    /// different order are not equal.
    /// </summary>
    public override bool Equals(object obj) {
      GetAvailablePurchaseOffersResult other = obj as GetAvailablePurchaseOffersResult;
      if (other == null) return false;
      if (hasResult != other.hasResult || (hasResult && !result_.Equals(other.result_))) return false;
      if (offers_.Count != other.offers_.Count) return false;
      for (int ix = 0; ix < offers_.Count; ix++)
        if (!offers_[ix].Equals(other.offers_[ix])) return false;
      return true;
    }

    /// <summary>
    /// Prints the status with its presence flag, then the offers list as a whole.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("Result", hasResult, result_, writer);
      PrintField("Offers", offers_, writer);
    }

    public static GetAvailablePurchaseOffersResult ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GetAvailablePurchaseOffersResult ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static GetAvailablePurchaseOffersResult ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    /// <summary>
    /// Delimited variant for streams that hold several replies back to back.
    /// </summary>
    public static GetAvailablePurchaseOffersResult ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static GetAvailablePurchaseOffersResult ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(GetAvailablePurchaseOffersResult prototype) {
      return (Builder) new Builder().MergeFrom(prototype);
    }

    public sealed class Builder : pb::GeneratedBuilderLite<GetAvailablePurchaseOffersResult, Builder> {
      /// <summary>
      /// The reply being filled, including its still-writable offers list.
      /// </summary>
      private GetAvailablePurchaseOffersResult result = new GetAvailablePurchaseOffersResult();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override GetAvailablePurchaseOffersResult MessageBeingBuilt {
        get { return result; }
      }

      /// <summary>
      /// A new empty reply also brings a new, writable offers list.
      /// </summary>
      public override Builder Clear() {
        result = new GetAvailablePurchaseOffersResult();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override GetAvailablePurchaseOffersResult DefaultInstanceForType {
        get { return global::Proto.GetAvailablePurchaseOffersResult.DefaultInstance; }
      }

      /// <summary>
      /// Like the other builders, this one does not check required fields before handing over.
      /// </summary>
      public override GetAvailablePurchaseOffersResult BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        // The list is frozen before the hand-off so the returned reply cannot be changed through
        // OffersList.
        result.offers_.MakeReadOnly();
        GetAvailablePurchaseOffersResult returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is GetAvailablePurchaseOffersResult) {
          return MergeFrom((GetAvailablePurchaseOffersResult) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Offers from other are appended after the builder's own, never replaced. Merging a reply
      /// with two offers into a builder holding one gives three. A present status in other
      /// overwrites the builder's status.
      /// </summary>
      public override Builder MergeFrom(GetAvailablePurchaseOffersResult other) {
        if (other == global::Proto.GetAvailablePurchaseOffersResult.DefaultInstance) return this;
        if (other.HasResult) {
          Result = other.Result;
        }
        if (other.offers_.Count != 0) {
          base.AddRange(other.offers_, result.offers_);
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Loops until end of input or an end-group tag, as in the request parser. Tag 8 is field 1
      /// as a varint and tag 18 is field 2 length-delimited.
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
            // The raw number is cast to Result without validation. A value with no named member
            // stays as that number instead of failing.
            case 8: {
              Result = (global::Proto.Result) input.ReadEnum();
              break;
            }
            // Each occurrence is read into its own sub-builder and appended, so offers accumulate
            // in wire order. BuildPartial is used, so an offer missing required fields is still
            // kept, and only IsInitialized reveals it.
            case 18: {
              global::Proto.PurchaseOfferProto.Builder subBuilder = global::Proto.PurchaseOfferProto.CreateBuilder();
              input.ReadMessage(subBuilder, extensionRegistry);
              AddOffers(subBuilder.BuildPartial());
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
      /// Any Result value is accepted, unnamed numbers included, and the status becomes present.
      /// </summary>
      public Builder SetResult(global::Proto.Result value) {
        result.hasResult = true;
        result.result_ = value;
        return this;
      }

      /// <summary>
      /// A null offer is refused before the list is touched. Duplicates are allowed and kept.
      /// </summary>
      public Builder AddOffers(global::Proto.PurchaseOfferProto value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.offers_.Add(value);
        return this;
      }
      /// <summary>
      /// Adds the values in enumeration order after any offers already present.
      /// </summary>
      public Builder AddRangeOffers(scg::IEnumerable<global::Proto.PurchaseOfferProto> values) {
        base.AddRange(values, result.offers_);
        return this;
      }
    }
  }

  /// <summary>
  /// One purchase confirmation as nine string fields, numbered 1 to 9. Amount and PaymentDate
  /// travel as text, and nothing here parses or checks their format.
  /// </summary>
  public sealed class ConfirmRequest : pb::GeneratedMessageLite<ConfirmRequest, ConfirmRequest.Builder> {
    /// <summary>
    /// Empty shared instance with all nine presence flags false.
    /// </summary>
    private static readonly ConfirmRequest defaultInstance;
    public const int TransactionIdFieldNumber = 1;
    private bool hasTransactionId;
    /// <summary>
    /// Like the other eight fields, this defaults to "" and counts only once its presence flag is
    /// set.
    /// </summary>
    private string transactionId_ = "";
    public const int PaymentMethodFieldNumber = 2;
    private bool hasPaymentMethod;
    private string paymentMethod_ = "";
    public const int MetaInfoFieldNumber = 3;
    private bool hasMetaInfo;
    private string metaInfo_ = "";
    public const int PaymentDateFieldNumber = 4;
    private bool hasPaymentDate;
    private string paymentDate_ = "";
    public const int CurrencyFieldNumber = 5;
    private bool hasCurrency;
    private string currency_ = "";
    public const int ImeiFieldNumber = 6;
    private bool hasImei;
    private string imei_ = "";
    public const int PhoneNumberFieldNumber = 7;
    private bool hasPhoneNumber;
    private string phoneNumber_ = "";
    public const int ProductIdFieldNumber = 8;
    private bool hasProductId;
    private string productId_ = "";
    public const int AmountFieldNumber = 9;
    private bool hasAmount;
    /// <summary>
    /// Amount is a string, so "5", "5.00" and "5,00" are all different values to Equals and
    /// GetHashCode.
    /// </summary>
    private string amount_ = "";
    static ConfirmRequest() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::Proto.Files.Purchase.Descriptor, null);
    }

    /// <summary>
    /// -1 until SerializedSize first runs.
    /// </summary>
    private int memoizedSerializedSize = -1;

    public static ConfirmRequest DefaultInstance {
      get { return defaultInstance; }
    }

    public override ConfirmRequest DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override ConfirmRequest ThisMessage {
      get { return this; }
    }

    public bool HasTransactionId {
      get { return hasTransactionId; }
    }
    /// <summary>
    /// Returns "" when unset. HasTransactionId separates that from an empty id that was sent.
    /// </summary>
    public string TransactionId {
      get { return transactionId_; }
    }

    public bool HasPaymentMethod {
      get { return hasPaymentMethod; }
    }
    public string PaymentMethod {
      get { return paymentMethod_; }
    }

    public bool HasMetaInfo {
      get { return hasMetaInfo; }
    }
    public string MetaInfo {
      get { return metaInfo_; }
    }

    public bool HasPaymentDate {
      get { return hasPaymentDate; }
    }
    public string PaymentDate {
      get { return paymentDate_; }
    }

    public bool HasCurrency {
      get { return hasCurrency; }
    }
    public string Currency {
      get { return currency_; }
    }

    public bool HasImei {
      get { return hasImei; }
    }
    public string Imei {
      get { return imei_; }
    }

    public bool HasPhoneNumber {
      get { return hasPhoneNumber; }
    }
    public string PhoneNumber {
      get { return phoneNumber_; }
    }

    public bool HasProductId {
      get { return hasProductId; }
    }
    public string ProductId {
      get { return productId_; }
    }

    public bool HasAmount {
      get { return hasAmount; }
    }
    public string Amount {
      get { return amount_; }
    }

    /// <summary>
    /// All nine fields are required: leaving out any single one makes the request uninitialized.
    /// Setting a field to "" satisfies the check without giving it content.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasTransactionId) return false;
        if (!hasPaymentMethod) return false;
        if (!hasMetaInfo) return false;
        if (!hasPaymentDate) return false;
        if (!hasCurrency) return false;
        if (!hasImei) return false;
        if (!hasPhoneNumber) return false;
        if (!hasProductId) return false;
        if (!hasAmount) return false;
        return true;
      }
    }

    /// <summary>
    /// Writes fields 1 to 9 in order. Every field number is below 16, so each tag fits in one byte,
    /// and every field is a length-delimited string.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (HasTransactionId) {
        output.WriteString(1, TransactionId);
      }
      if (HasPaymentMethod) {
        output.WriteString(2, PaymentMethod);
      }
      if (HasMetaInfo) {
        output.WriteString(3, MetaInfo);
      }
      if (HasPaymentDate) {
        output.WriteString(4, PaymentDate);
      }
      if (HasCurrency) {
        output.WriteString(5, Currency);
      }
      if (HasImei) {
        output.WriteString(6, Imei);
      }
      if (HasPhoneNumber) {
        output.WriteString(7, PhoneNumber);
      }
      if (HasProductId) {
        output.WriteString(8, ProductId);
      }
      if (HasAmount) {
        output.WriteString(9, Amount);
      }
    }

    /// <summary>
    /// Each present field adds a tag byte, a varint length and its UTF-8 bytes. Currency "EUR" adds
    /// 1+1+3 = 5; a 200-byte MetaInfo adds 1+2+200 = 203. A character outside ASCII takes more than
    /// one byte, so the count is not the string's Length.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (HasTransactionId) {
          size += pb::CodedOutputStream.ComputeStringSize(1, TransactionId);
        }
        if (HasPaymentMethod) {
          size += pb::CodedOutputStream.ComputeStringSize(2, PaymentMethod);
        }
        if (HasMetaInfo) {
          size += pb::CodedOutputStream.ComputeStringSize(3, MetaInfo);
        }
        if (HasPaymentDate) {
          size += pb::CodedOutputStream.ComputeStringSize(4, PaymentDate);
        }
        if (HasCurrency) {
          size += pb::CodedOutputStream.ComputeStringSize(5, Currency);
        }
        if (HasImei) {
          size += pb::CodedOutputStream.ComputeStringSize(6, Imei);
        }
        if (HasPhoneNumber) {
          size += pb::CodedOutputStream.ComputeStringSize(7, PhoneNumber);
        }
        if (HasProductId) {
          size += pb::CodedOutputStream.ComputeStringSize(8, ProductId);
        }
        if (HasAmount) {
          size += pb::CodedOutputStream.ComputeStringSize(9, Amount);
        }
        // Cached for the life of the message, which is not written again once built.
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// Nine string hashes folded by XOR. Swapping the values of Currency and Amount leaves the hash
    /// unchanged, even though Equals then returns false.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasTransactionId) hash ^= transactionId_.GetHashCode();
      if (hasPaymentMethod) hash ^= paymentMethod_.GetHashCode();
      if (hasMetaInfo) hash ^= metaInfo_.GetHashCode();
      if (hasPaymentDate) hash ^= paymentDate_.GetHashCode();
      if (hasCurrency) hash ^= currency_.GetHashCode();
      if (hasImei) hash ^= imei_.GetHashCode();
      if (hasPhoneNumber) hash ^= phoneNumber_.GetHashCode();
      if (hasProductId) hash ^= productId_.GetHashCode();
      if (hasAmount) hash ^= amount_.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Checks the fields in number order and stops at the first difference. Strings are compared
    /// ordinally, so case matters.
    /// </summary>
    public override bool Equals(object obj) {
      ConfirmRequest other = obj as ConfirmRequest;
      if (other == null) return false;
      if (hasTransactionId != other.hasTransactionId || (hasTransactionId && !transactionId_.Equals(other.transactionId_))) return false;
      if (hasPaymentMethod != other.hasPaymentMethod || (hasPaymentMethod && !paymentMethod_.Equals(other.paymentMethod_))) return false;
      if (hasMetaInfo != other.hasMetaInfo || (hasMetaInfo && !metaInfo_.Equals(other.metaInfo_))) return false;
      if (hasPaymentDate != other.hasPaymentDate || (hasPaymentDate && !paymentDate_.Equals(other.paymentDate_))) return false;
      if (hasCurrency != other.hasCurrency || (hasCurrency && !currency_.Equals(other.currency_))) return false;
      if (hasImei != other.hasImei || (hasImei && !imei_.Equals(other.imei_))) return false;
      if (hasPhoneNumber != other.hasPhoneNumber || (hasPhoneNumber && !phoneNumber_.Equals(other.phoneNumber_))) return false;
      if (hasProductId != other.hasProductId || (hasProductId && !productId_.Equals(other.productId_))) return false;
      if (hasAmount != other.hasAmount || (hasAmount && !amount_.Equals(other.amount_))) return false;
      return true;
    }

    /// <summary>
    /// Prints all nine fields in number order, each with its presence flag.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("TransactionId", hasTransactionId, transactionId_, writer);
      PrintField("PaymentMethod", hasPaymentMethod, paymentMethod_, writer);
      PrintField("MetaInfo", hasMetaInfo, metaInfo_, writer);
      PrintField("PaymentDate", hasPaymentDate, paymentDate_, writer);
      PrintField("Currency", hasCurrency, currency_, writer);
      PrintField("Imei", hasImei, imei_, writer);
      PrintField("PhoneNumber", hasPhoneNumber, phoneNumber_, writer);
      PrintField("ProductId", hasProductId, productId_, writer);
      PrintField("Amount", hasAmount, amount_, writer);
    }

    /// <summary>
    /// Parses a complete request from the bytes and finishes through BuildParsed on a fresh
    /// builder.
    /// </summary>
    public static ConfirmRequest ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ConfirmRequest ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ConfirmRequest ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    /// <summary>
    /// Reads one length-prefixed request from a stream that may hold more.
    /// </summary>
    public static ConfirmRequest ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static ConfirmRequest ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    /// <summary>
    /// Starts a builder from an existing request. Only its present fields are copied.
    /// </summary>
    public static Builder CreateBuilder(ConfirmRequest prototype) {
      return (Builder) new Builder().MergeFrom(prototype);
    }

    public sealed class Builder : pb::GeneratedBuilderLite<ConfirmRequest, Builder> {
      /// <summary>
      /// Request under construction; null once BuildPartial has handed it out.
      /// </summary>
      private ConfirmRequest result = new ConfirmRequest();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override ConfirmRequest MessageBeingBuilt {
        get { return result; }
      }

      /// <summary>
      /// Resets every field to unset by replacing the whole message.
      /// </summary>
      public override Builder Clear() {
        result = new ConfirmRequest();
        return this;
      }

      /// <summary>
      /// The copy carries the same present fields. Later changes to either builder do not reach the
      /// other.
      /// </summary>
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override ConfirmRequest DefaultInstanceForType {
        get { return global::Proto.ConfirmRequest.DefaultInstance; }
      }

      /// <summary>
      /// Required fields are not checked here: a request missing Amount still comes out, and only
      /// its IsInitialized shows the gap.
      /// </summary>
      public override ConfirmRequest BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        ConfirmRequest returnMe = result;
        result = null;
        return returnMe;
      }

      /// <summary>
      /// Messages of other types are left to the base class; this type goes field by field.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is ConfirmRequest) {
          return MergeFrom((ConfirmRequest) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Present fields of other win; absent ones keep the builder's values. Merging a request
      /// carrying only Amount "5" into a builder with Amount "3" and Currency "USD" leaves Amount
      /// "5" and Currency "USD".
      /// </summary>
      public override Builder MergeFrom(ConfirmRequest other) {
        if (other == global::Proto.ConfirmRequest.DefaultInstance) return this;
        if (other.HasTransactionId) {
          TransactionId = other.TransactionId;
        }
        if (other.HasPaymentMethod) {
          PaymentMethod = other.PaymentMethod;
        }
        if (other.HasMetaInfo) {
          MetaInfo = other.MetaInfo;
        }
        if (other.HasPaymentDate) {
          PaymentDate = other.PaymentDate;
        }
        if (other.HasCurrency) {
          Currency = other.Currency;
        }
        if (other.HasImei) {
          Imei = other.Imei;
        }
        if (other.HasPhoneNumber) {
          PhoneNumber = other.PhoneNumber;
        }
        if (other.HasProductId) {
          ProductId = other.ProductId;
        }
        if (other.HasAmount) {
          Amount = other.Amount;
        }
        return this;
      }

      /// <summary>
      /// Same as the two-argument overload with an empty extension registry.
      /// </summary>
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Tags are 8·n + 2 for fields n = 1 to 9: 10, 18, 26, 34, 42, 50, 58, 66 and 74. A field
      /// arriving with any other wire type has a different tag and goes to the default branch.
      /// </summary>
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          uint tag = input.ReadTag();
          switch (tag) {
            case 0: {
              return this;
            }
            // Unmatched tags go to ParseUnknownField unless they end a group, which returns
            // control to the caller.
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            case 10: {
              TransactionId = input.ReadString();
              break;
            }
            case 18: {
              PaymentMethod = input.ReadString();
              break;
            }
            case 26: {
              MetaInfo = input.ReadString();
              break;
            }
            case 34: {
              PaymentDate = input.ReadString();
              break;
            }
            case 42: {
              Currency = input.ReadString();
              break;
            }
            case 50: {
              Imei = input.ReadString();
              break;
            }
            case 58: {
              PhoneNumber = input.ReadString();
              break;
            }
            case 66: {
              ProductId = input.ReadString();
              break;
            }
            case 74: {
              Amount = input.ReadString();
              break;
            }
          }
        }
      }

      public string TransactionId {
        get { return result.TransactionId; }
        set { SetTransactionId(value); }
      }
      /// <summary>
      /// ThrowIfNull runs before the flag is set, so a rejected null leaves the field exactly as it
      /// was.
      /// </summary>
      public Builder SetTransactionId(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasTransactionId = true;
        result.transactionId_ = value;
        return this;
      }

      public string PaymentMethod {
        get { return result.PaymentMethod; }
        set { SetPaymentMethod(value); }
      }
      /// <summary>
      /// Stores the text as given; no list of allowed methods is checked here.
      /// </summary>
      public Builder SetPaymentMethod(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasPaymentMethod = true;
        result.paymentMethod_ = value;
        return this;
      }

      public string MetaInfo {
        get { return result.MetaInfo; }
        set { SetMetaInfo(value); }
      }
      public Builder SetMetaInfo(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasMetaInfo = true;
        result.metaInfo_ = value;
        return this;
      }

      public string PaymentDate {
        get { return result.PaymentDate; }
        set { SetPaymentDate(value); }
      }
      /// <summary>
      /// The date stays text; no format is checked or converted.
      /// </summary>
      public Builder SetPaymentDate(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasPaymentDate = true;
        result.paymentDate_ = value;
        return this;
      }

      public string Currency {
        get { return result.Currency; }
        set { SetCurrency(value); }
      }
      /// <summary>
      /// Any string is accepted, including an empty one, and marks the field present.
      /// </summary>
      public Builder SetCurrency(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasCurrency = true;
        result.currency_ = value;
        return this;
      }

      public string Imei {
        get { return result.Imei; }
        set { SetImei(value); }
      }
      public Builder SetImei(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasImei = true;
        result.imei_ = value;
        return this;
      }

      public string PhoneNumber {
        get { return result.PhoneNumber; }
        set { SetPhoneNumber(value); }
      }
      public Builder SetPhoneNumber(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasPhoneNumber = true;
        result.phoneNumber_ = value;
        return this;
      }

      public string ProductId {
        get { return result.ProductId; }
        set { SetProductId(value); }
      }
      public Builder SetProductId(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasProductId = true;
        result.productId_ = value;
        return this;
      }

      public string Amount {
        get { return result.Amount; }
        set { SetAmount(value); }
      }
      /// <summary>
      /// The amount is kept as text with no numeric check, so "abc" is accepted and counts as
      /// present.
      /// </summary>
      public Builder SetAmount(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasAmount = true;
        result.amount_ = value;
        return this;
      }
    }
  }

  /// <summary>
  /// Reply to a confirmation: a single optional status under field 1.
  /// </summary>
  public sealed class ConfirmResult : pb::GeneratedMessageLite<ConfirmResult, ConfirmResult.Builder>, global::IOperationResult {
    private static readonly ConfirmResult defaultInstance;
    public const int ResultFieldNumber = 1;
    private bool hasResult;
    /// <summary>
    /// Defaults to Result.OK, so an empty reply reads as OK. Only HasResult shows whether the
    /// status was actually sent.
    /// </summary>
    private global::Proto.Result result_ = global::Proto.Result.OK;
    static ConfirmResult() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::Proto.Files.Purchase.Descriptor, null);
    }

    /// <summary>
    /// Same -1 "not computed" marker as the other messages.
    /// </summary>
    private int memoizedSerializedSize = -1;

    public static ConfirmResult DefaultInstance {
      get { return defaultInstance; }
    }

    public override ConfirmResult DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override ConfirmResult ThisMessage {
      get { return this; }
    }

    public bool HasResult {
      get { return hasResult; }
    }
    public global::Proto.Result Result {
      get { return result_; }
    }

    /// <summary>
    /// Nothing is required, so every ConfirmResult, the empty one included, reports true.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }

    /// <summary>
    /// With no status set nothing is written, giving a zero-byte encoding. Parsing that back yields
    /// HasResult false and Result reading OK.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (HasResult) {
        output.WriteEnum(1, (int) Result);
      }
    }

    /// <summary>
    /// Either zero bytes, or one tag byte plus the varint size of the status number.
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
    /// An unset status adds nothing to the type's hash, so all empty replies hash alike.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasResult) hash ^= result_.GetHashCode();
      return hash;
    }

    /// <summary>
    /// A set OK and an unset status differ here, even though both read as OK.
    /// </summary>
    public override bool Equals(object obj) {
      ConfirmResult other = obj as ConfirmResult;
      if (other == null) return false;
      if (hasResult != other.hasResult || (hasResult && !result_.Equals(other.result_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("Result", hasResult, result_, writer);
    }

    public static ConfirmResult ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ConfirmResult ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ConfirmResult ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ConfirmResult ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static ConfirmResult ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(ConfirmResult prototype) {
      return (Builder) new Builder().MergeFrom(prototype);
    }

    public sealed class Builder : pb::GeneratedBuilderLite<ConfirmResult, Builder> {
      /// <summary>
      /// Reply under construction; it starts with no status.
      /// </summary>
      private ConfirmResult result = new ConfirmResult();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override ConfirmResult MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new ConfirmResult();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override ConfirmResult DefaultInstanceForType {
        get { return global::Proto.ConfirmResult.DefaultInstance; }
      }

      /// <summary>
      /// Hands over the reply and clears the builder's reference, so a second build throws until
      /// Clear.
      /// </summary>
      public override ConfirmResult BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        ConfirmResult returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is ConfirmResult) {
          return MergeFrom((ConfirmResult) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// A present status in other overwrites the builder's status; an absent one leaves it alone.
      /// </summary>
      public override Builder MergeFrom(ConfirmResult other) {
        if (other == global::Proto.ConfirmResult.DefaultInstance) return this;
        if (other.HasResult) {
          Result = other.Result;
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Only tag 8, field 1 as a varint, is recognised. Every other tag goes to the default
      /// branch.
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
              // The number is cast to Result unchecked, so an unnamed value is kept rather than
              // rejected.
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
      /// Marks the status present even when the value is OK, which the encoding then carries
      /// explicitly.
      /// </summary>
      public Builder SetResult(global::Proto.Result value) {
        result.hasResult = true;
        result.result_ = value;
        return this;
      }
    }
  }

  /// <summary>
  /// A batch of store purchases to confirm: one repeated field of AndroidRequestItem records under
  /// field 1 and nothing else.
  /// </summary>
  public sealed class ConfirmAndroidRequest : pb::GeneratedMessageLite<ConfirmAndroidRequest, ConfirmAndroidRequest.Builder> {
    private static readonly ConfirmAndroidRequest defaultInstance;
    public const int ItemsFieldNumber = 1;
    /// <summary>
    /// Writable while the builder fills it; frozen by BuildPartial.
    /// </summary>
    private pbc::PopsicleList<global::Proto.AndroidRequestItem> items_ = new pbc::PopsicleList<global::Proto.AndroidRequestItem>();
    static ConfirmAndroidRequest() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::Proto.Files.Purchase.Descriptor, null);
    }

    private int memoizedSerializedSize = -1;

    public static ConfirmAndroidRequest DefaultInstance {
      get { return defaultInstance; }
    }

    public override ConfirmAndroidRequest DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override ConfirmAndroidRequest ThisMessage {
      get { return this; }
    }

    /// <summary>
    /// The live list, read-only after build, so callers may read it but not add to it.
    /// </summary>
    public scg::IList<global::Proto.AndroidRequestItem> ItemsList {
      get { return items_; }
    }
    public int ItemsCount {
      get { return items_.Count; }
    }
    /// <summary>
    /// Indexing follows list rules; a position outside 0 to ItemsCount-1 fails.
    /// </summary>
    public global::Proto.AndroidRequestItem GetItems(int index) {
      return items_[index];
    }

    /// <summary>
    /// The batch is initialized only if every item carries all eleven of its required fields. An
    /// empty batch is initialized.
    /// </summary>
    public override bool IsInitialized {
      get {
        foreach (global::Proto.AndroidRequestItem element in ItemsList) {
          if (!element.IsInitialized) return false;
        }
        return true;
      }
    }

    /// <summary>
    /// Each item becomes one length-delimited record under tag 10, in list order. An empty batch
    /// encodes to zero bytes.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      foreach (global::Proto.AndroidRequestItem element in ItemsList) {
        output.WriteMessage(1, element);
      }
    }

    /// <summary>
    /// Each item adds 1 tag byte, a varint length and its own size. Two items of 300 bytes each
    /// give 2 × (1 + 2 + 300) = 606.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        foreach (global::Proto.AndroidRequestItem element in ItemsList) {
          size += pb::CodedOutputStream.ComputeMessageSize(1, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// Order-blind XOR over the items, so submitting the same item twice hashes like an empty
    /// batch. Equals still tells them apart.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      foreach (global::Proto.AndroidRequestItem i in items_)
        hash ^= i.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Same items in the same order, compared with each item's own Equals.
    /// </summary>
    public override bool Equals(object obj) {
      ConfirmAndroidRequest other = obj as ConfirmAndroidRequest;
      if (other == null) return false;
      if (items_.Count != other.items_.Count) return false;
      for (int ix = 0; ix < items_.Count; ix++)
        if (!items_[ix].Equals(other.items_[ix])) return false;
      return true;
    }

    /// <summary>
    /// Prints the whole items list under one name.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("Items", items_, writer);
    }

    public static ConfirmAndroidRequest ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ConfirmAndroidRequest ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ConfirmAndroidRequest ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ConfirmAndroidRequest ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static ConfirmAndroidRequest ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(ConfirmAndroidRequest prototype) {
      return (Builder) new Builder().MergeFrom(prototype);
    }

    public sealed class Builder : pb::GeneratedBuilderLite<ConfirmAndroidRequest, Builder> {
      /// <summary>
      /// Batch under construction, with its own writable list.
      /// </summary>
      private ConfirmAndroidRequest result = new ConfirmAndroidRequest();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override ConfirmAndroidRequest MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new ConfirmAndroidRequest();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override ConfirmAndroidRequest DefaultInstanceForType {
        get { return global::Proto.ConfirmAndroidRequest.DefaultInstance; }
      }

      /// <summary>
      /// Freezes the items before handing the batch over, so the returned list is read-only from
      /// then on.
      /// </summary>
      public override ConfirmAndroidRequest BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        result.items_.MakeReadOnly();
        ConfirmAndroidRequest returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is ConfirmAndroidRequest) {
          return MergeFrom((ConfirmAndroidRequest) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Items from other are appended after those already held, so merging two batches
      /// concatenates them.
      /// </summary>
      public override Builder MergeFrom(ConfirmAndroidRequest other) {
        if (other == global::Proto.ConfirmAndroidRequest.DefaultInstance) return this;
        if (other.items_.Count != 0) {
          base.AddRange(other.items_, result.items_);
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Loops until end of input or an end-group tag, routing unmatched tags to ParseUnknownField.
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
            // Tag 10 here is field 1 carrying an embedded message, not a string. Each occurrence
            // is read into a new sub-builder and becomes one item, in wire order.
            case 10: {
              global::Proto.AndroidRequestItem.Builder subBuilder = global::Proto.AndroidRequestItem.CreateBuilder();
              input.ReadMessage(subBuilder, extensionRegistry);
              // BuildPartial keeps items with missing fields; the batch's IsInitialized is where
              // they show up.
              AddItems(subBuilder.BuildPartial());
              break;
            }
          }
        }
      }

      /// <summary>
      /// A null item is refused; duplicates are kept.
      /// </summary>
      public Builder AddItems(global::Proto.AndroidRequestItem value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.items_.Add(value);
        return this;
      }
      /// <summary>
      /// Appends the given items in enumeration order after the current ones.
      /// </summary>
      public Builder AddRangeItems(scg::IEnumerable<global::Proto.AndroidRequestItem> values) {
        base.AddRange(values, result.items_);
        return this;
      }
    }
  }

  /// <summary>
  /// One store purchase to confirm: the fields of ConfirmRequest plus the store's signed purchase data.
  /// </summary>
  public sealed class AndroidRequestItem : pb::GeneratedMessageLite<AndroidRequestItem, AndroidRequestItem.Builder> {
    /// <summary>
    /// Empty shared instance; all eleven presence flags start false.
    /// </summary>
    private static readonly AndroidRequestItem defaultInstance;
    public const int TransactionIdFieldNumber = 1;
    private bool hasTransactionId;
    private string transactionId_ = "";
    public const int PaymentMethodFieldNumber = 2;
    private bool hasPaymentMethod;
    private string paymentMethod_ = "";
    public const int MetaInfoFieldNumber = 3;
    private bool hasMetaInfo;
    private string metaInfo_ = "";
    public const int PaymentDateFieldNumber = 4;
    private bool hasPaymentDate;
    private string paymentDate_ = "";
    public const int CurrencyFieldNumber = 5;
    private bool hasCurrency;
    private string currency_ = "";
    public const int ImeiFieldNumber = 6;
    private bool hasImei;
    private string imei_ = "";
    public const int PhoneNumberFieldNumber = 7;
    private bool hasPhoneNumber;
    private string phoneNumber_ = "";
    public const int ProductIdFieldNumber = 8;
    private bool hasProductId;
    private string productId_ = "";
    public const int AmountFieldNumber = 9;
    private bool hasAmount;
    private string amount_ = "";
    /// <summary>
    /// Fields 10 and 11 are the ones ConfirmRequest does not have. Both are plain strings, and
    /// nothing here checks the signature against the data.
    /// </summary>
    public const int TransactionDataFieldNumber = 10;
    private bool hasTransactionData;
    private string transactionData_ = "";
    public const int SignatureFieldNumber = 11;
    private bool hasSignature;
    private string signature_ = "";
    static AndroidRequestItem() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::Proto.Files.Purchase.Descriptor, null);
    }

    /// <summary>
    /// -1 until the size is first computed.
    /// </summary>
    private int memoizedSerializedSize = -1;

    public static AndroidRequestItem DefaultInstance {
      get { return defaultInstance; }
    }

    public override AndroidRequestItem DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override AndroidRequestItem ThisMessage {
      get { return this; }
    }

    public bool HasTransactionId {
      get { return hasTransactionId; }
    }
    public string TransactionId {
      get { return transactionId_; }
    }

    public bool HasPaymentMethod {
      get { return hasPaymentMethod; }
    }
    public string PaymentMethod {
      get { return paymentMethod_; }
    }

    public bool HasMetaInfo {
      get { return hasMetaInfo; }
    }
    public string MetaInfo {
      get { return metaInfo_; }
    }

    public bool HasPaymentDate {
      get { return hasPaymentDate; }
    }
    public string PaymentDate {
      get { return paymentDate_; }
    }

    public bool HasCurrency {
      get { return hasCurrency; }
    }
    public string Currency {
      get { return currency_; }
    }

    public bool HasImei {
      get { return hasImei; }
    }
    public string Imei {
      get { return imei_; }
    }

    public bool HasPhoneNumber {
      get { return hasPhoneNumber; }
    }
    public string PhoneNumber {
      get { return phoneNumber_; }
    }

    public bool HasProductId {
      get { return hasProductId; }
    }
    public string ProductId {
      get { return productId_; }
    }

    public bool HasAmount {
      get { return hasAmount; }
    }
    public string Amount {
      get { return amount_; }
    }

    public bool HasTransactionData {
      get { return hasTransactionData; }
    }
    /// <summary>
    /// Returns "" when unset; use HasTransactionData to tell that from an empty payload.
    /// </summary>
    public string TransactionData {
      get { return transactionData_; }
    }

    public bool HasSignature {
      get { return hasSignature; }
    }
    public string Signature {
      get { return signature_; }
    }

    /// <summary>
    /// All eleven fields are required. Missing only the signature is enough to report false.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasTransactionId) return false;
        if (!hasPaymentMethod) return false;
        if (!hasMetaInfo) return false;
        if (!hasPaymentDate) return false;
        if (!hasCurrency) return false;
        if (!hasImei) return false;
        if (!hasPhoneNumber) return false;
        if (!hasProductId) return false;
        if (!hasAmount) return false;
        if (!hasTransactionData) return false;
        if (!hasSignature) return false;
        return true;
      }
    }

    /// <summary>
    /// Same order and encoding as ConfirmRequest for fields 1 to 9, followed by the data and the
    /// signature as fields 10 and 11.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (HasTransactionId) {
        output.WriteString(1, TransactionId);
      }
      if (HasPaymentMethod) {
        output.WriteString(2, PaymentMethod);
      }
      if (HasMetaInfo) {
        output.WriteString(3, MetaInfo);
      }
      if (HasPaymentDate) {
        output.WriteString(4, PaymentDate);
      }
      if (HasCurrency) {
        output.WriteString(5, Currency);
      }
      if (HasImei) {
        output.WriteString(6, Imei);
      }
      if (HasPhoneNumber) {
        output.WriteString(7, PhoneNumber);
      }
      if (HasProductId) {
        output.WriteString(8, ProductId);
      }
      if (HasAmount) {
        output.WriteString(9, Amount);
      }
      if (HasTransactionData) {
        output.WriteString(10, TransactionData);
      }
      if (HasSignature) {
        output.WriteString(11, Signature);
      }
    }

    /// <summary>
    /// Long fields dominate the total. A 344-character ASCII Signature adds 1 + 2 + 344 = 347
    /// bytes, because any length from 128 to 16383 takes two varint bytes.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (HasTransactionId) {
          size += pb::CodedOutputStream.ComputeStringSize(1, TransactionId);
        }
        if (HasPaymentMethod) {
          size += pb::CodedOutputStream.ComputeStringSize(2, PaymentMethod);
        }
        if (HasMetaInfo) {
          size += pb::CodedOutputStream.ComputeStringSize(3, MetaInfo);
        }
        if (HasPaymentDate) {
          size += pb::CodedOutputStream.ComputeStringSize(4, PaymentDate);
        }
        if (HasCurrency) {
          size += pb::CodedOutputStream.ComputeStringSize(5, Currency);
        }
        if (HasImei) {
          size += pb::CodedOutputStream.ComputeStringSize(6, Imei);
        }
        if (HasPhoneNumber) {
          size += pb::CodedOutputStream.ComputeStringSize(7, PhoneNumber);
        }
        if (HasProductId) {
          size += pb::CodedOutputStream.ComputeStringSize(8, ProductId);
        }
        if (HasAmount) {
          size += pb::CodedOutputStream.ComputeStringSize(9, Amount);
        }
        if (HasTransactionData) {
          size += pb::CodedOutputStream.ComputeStringSize(10, TransactionData);
        }
        if (HasSignature) {
          size += pb::CodedOutputStream.ComputeStringSize(11, Signature);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// XOR across eleven strings. Any two fields holding swapped values leave the hash unchanged;
    /// Equals is what separates them.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasTransactionId) hash ^= transactionId_.GetHashCode();
      if (hasPaymentMethod) hash ^= paymentMethod_.GetHashCode();
      if (hasMetaInfo) hash ^= metaInfo_.GetHashCode();
      if (hasPaymentDate) hash ^= paymentDate_.GetHashCode();
      if (hasCurrency) hash ^= currency_.GetHashCode();
      if (hasImei) hash ^= imei_.GetHashCode();
      if (hasPhoneNumber) hash ^= phoneNumber_.GetHashCode();
      if (hasProductId) hash ^= productId_.GetHashCode();
      if (hasAmount) hash ^= amount_.GetHashCode();
      if (hasTransactionData) hash ^= transactionData_.GetHashCode();
      if (hasSignature) hash ^= signature_.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Compares all eleven fields by presence and then ordinal value, stopping at the first
    /// difference.
    /// </summary>
    public override bool Equals(object obj) {
      AndroidRequestItem other = obj as AndroidRequestItem;
      if (other == null) return false;
      if (hasTransactionId != other.hasTransactionId || (hasTransactionId && !transactionId_.Equals(other.transactionId_))) return false;
      if (hasPaymentMethod != other.hasPaymentMethod || (hasPaymentMethod && !paymentMethod_.Equals(other.paymentMethod_))) return false;
      if (hasMetaInfo != other.hasMetaInfo || (hasMetaInfo && !metaInfo_.Equals(other.metaInfo_))) return false;
      if (hasPaymentDate != other.hasPaymentDate || (hasPaymentDate && !paymentDate_.Equals(other.paymentDate_))) return false;
      if (hasCurrency != other.hasCurrency || (hasCurrency && !currency_.Equals(other.currency_))) return false;
      if (hasImei != other.hasImei || (hasImei && !imei_.Equals(other.imei_))) return false;
      if (hasPhoneNumber != other.hasPhoneNumber || (hasPhoneNumber && !phoneNumber_.Equals(other.phoneNumber_))) return false;
      if (hasProductId != other.hasProductId || (hasProductId && !productId_.Equals(other.productId_))) return false;
      if (hasAmount != other.hasAmount || (hasAmount && !amount_.Equals(other.amount_))) return false;
      if (hasTransactionData != other.hasTransactionData || (hasTransactionData && !transactionData_.Equals(other.transactionData_))) return false;
      if (hasSignature != other.hasSignature || (hasSignature && !signature_.Equals(other.signature_))) return false;
      return true;
    }

    /// <summary>
    /// Prints all eleven fields in number order, each with its presence flag.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("TransactionId", hasTransactionId, transactionId_, writer);
      PrintField("PaymentMethod", hasPaymentMethod, paymentMethod_, writer);
      PrintField("MetaInfo", hasMetaInfo, metaInfo_, writer);
      PrintField("PaymentDate", hasPaymentDate, paymentDate_, writer);
      PrintField("Currency", hasCurrency, currency_, writer);
      PrintField("Imei", hasImei, imei_, writer);
      PrintField("PhoneNumber", hasPhoneNumber, phoneNumber_, writer);
      PrintField("ProductId", hasProductId, productId_, writer);
      PrintField("Amount", hasAmount, amount_, writer);
      PrintField("TransactionData", hasTransactionData, transactionData_, writer);
      PrintField("Signature", hasSignature, signature_, writer);
    }

    public static AndroidRequestItem ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static AndroidRequestItem ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static AndroidRequestItem ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static AndroidRequestItem ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static AndroidRequestItem ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    /// <summary>
    /// Copies the present fields of an existing item into a new builder.
    /// </summary>
    public static Builder CreateBuilder(AndroidRequestItem prototype) {
      return (Builder) new Builder().MergeFrom(prototype);
    }

    public sealed class Builder : pb::GeneratedBuilderLite<AndroidRequestItem, Builder> {
      /// <summary>
      /// Item under construction; null after BuildPartial.
      /// </summary>
      private AndroidRequestItem result = new AndroidRequestItem();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override AndroidRequestItem MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new AndroidRequestItem();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override AndroidRequestItem DefaultInstanceForType {
        get { return global::Proto.AndroidRequestItem.DefaultInstance; }
      }

      /// <summary>
      /// Returns the item even if required fields are missing, and clears the builder's reference.
      /// </summary>
      public override AndroidRequestItem BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        AndroidRequestItem returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is AndroidRequestItem) {
          return MergeFrom((AndroidRequestItem) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Present fields of other overwrite, absent ones are kept. Merging an item that carries only
      /// Signature into a builder holding everything else completes the item.
      /// </summary>
      public override Builder MergeFrom(AndroidRequestItem other) {
        if (other == global::Proto.AndroidRequestItem.DefaultInstance) return this;
        if (other.HasTransactionId) {
          TransactionId = other.TransactionId;
        }
        if (other.HasPaymentMethod) {
          PaymentMethod = other.PaymentMethod;
        }
        if (other.HasMetaInfo) {
          MetaInfo = other.MetaInfo;
        }
        if (other.HasPaymentDate) {
          PaymentDate = other.PaymentDate;
        }
        if (other.HasCurrency) {
          Currency = other.Currency;
        }
        if (other.HasImei) {
          Imei = other.Imei;
        }
        if (other.HasPhoneNumber) {
          PhoneNumber = other.PhoneNumber;
        }
        if (other.HasProductId) {
          ProductId = other.ProductId;
        }
        if (other.HasAmount) {
          Amount = other.Amount;
        }
        if (other.HasTransactionData) {
          TransactionData = other.TransactionData;
        }
        if (other.HasSignature) {
          Signature = other.Signature;
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Tags follow 8·n + 2: 10 to 74 for fields 1 to 9 as in ConfirmRequest, then 82 for field 10
      /// and 90 for field 11.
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
              TransactionId = input.ReadString();
              break;
            }
            case 18: {
              PaymentMethod = input.ReadString();
              break;
            }
            case 26: {
              MetaInfo = input.ReadString();
              break;
            }
            case 34: {
              PaymentDate = input.ReadString();
              break;
            }
            case 42: {
              Currency = input.ReadString();
              break;
            }
            case 50: {
              Imei = input.ReadString();
              break;
            }
            case 58: {
              PhoneNumber = input.ReadString();
              break;
            }
            case 66: {
              ProductId = input.ReadString();
              break;
            }
            case 74: {
              Amount = input.ReadString();
              break;
            }
            case 82: {
              // A later occurrence of field 10 replaces the earlier one, as with every string
              // field here.
              TransactionData = input.ReadString();
              break;
            }
            case 90: {
              Signature = input.ReadString();
              break;
            }
          }
        }
      }

      public string TransactionId {
        get { return result.TransactionId; }
        set { SetTransactionId(value); }
      }
      public Builder SetTransactionId(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasTransactionId = true;
        result.transactionId_ = value;
        return this;
      }

      public string PaymentMethod {
        get { return result.PaymentMethod; }
        set { SetPaymentMethod(value); }
      }
      public Builder SetPaymentMethod(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasPaymentMethod = true;
        result.paymentMethod_ = value;
        return this;
      }

      public string MetaInfo {
        get { return result.MetaInfo; }
        set { SetMetaInfo(value); }
      }
      public Builder SetMetaInfo(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasMetaInfo = true;
        result.metaInfo_ = value;
        return this;
      }

      public string PaymentDate {
        get { return result.PaymentDate; }
        set { SetPaymentDate(value); }
      }
      public Builder SetPaymentDate(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasPaymentDate = true;
        result.paymentDate_ = value;
        return this;
      }

      public string Currency {
        get { return result.Currency; }
        set { SetCurrency(value); }
      }
      public Builder SetCurrency(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasCurrency = true;
        result.currency_ = value;
        return this;
      }

      public string Imei {
        get { return result.Imei; }
        set { SetImei(value); }
      }
      public Builder SetImei(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasImei = true;
        result.imei_ = value;
        return this;
      }

      public string PhoneNumber {
        get { return result.PhoneNumber; }
        set { SetPhoneNumber(value); }
      }
      public Builder SetPhoneNumber(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasPhoneNumber = true;
        result.phoneNumber_ = value;
        return this;
      }

      public string ProductId {
        get { return result.ProductId; }
        set { SetProductId(value); }
      }
      public Builder SetProductId(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasProductId = true;
        result.productId_ = value;
        return this;
      }

      public string Amount {
        get { return result.Amount; }
        set { SetAmount(value); }
      }
      public Builder SetAmount(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasAmount = true;
        result.amount_ = value;
        return this;
      }

      public string TransactionData {
        get { return result.TransactionData; }
        set { SetTransactionData(value); }
      }
      /// <summary>
      /// Null is refused; any other text, however long, is stored as given.
      /// </summary>
      public Builder SetTransactionData(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasTransactionData = true;
        result.transactionData_ = value;
        return this;
      }

      public string Signature {
        get { return result.Signature; }
        set { SetSignature(value); }
      }
      /// <summary>
      /// Stores the signature text unchanged; nothing here decodes or checks it.
      /// </summary>
      public Builder SetSignature(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasSignature = true;
        result.signature_ = value;
        return this;
      }
    }
  }

  /// <summary>
  /// The server's verdict on one AndroidRequestItem, matched by TransactionId.
  /// </summary>
  public sealed class AndroidResultItem : pb::GeneratedMessageLite<AndroidResultItem, AndroidResultItem.Builder> {
    /// <summary>
    /// Empty shared instance with neither field set.
    /// </summary>
    private static readonly AndroidResultItem defaultInstance;
    public const int TransactionIdFieldNumber = 1;
    private bool hasTransactionId;
    private string transactionId_ = "";
    public const int ResultFieldNumber = 2;
    private bool hasResult;
    /// <summary>
    /// Defaults to OK, so an item whose status was not sent still reads as OK unless HasResult is
    /// checked.
    /// </summary>
    private global::Proto.Result result_ = global::Proto.Result.OK;
    static AndroidResultItem() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::Proto.Files.Purchase.Descriptor, null);
    }

    /// <summary>
    /// -1 until SerializedSize first runs.
    /// </summary>
    private int memoizedSerializedSize = -1;

    public static AndroidResultItem DefaultInstance {
      get { return defaultInstance; }
    }

    public override AndroidResultItem DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override AndroidResultItem ThisMessage {
      get { return this; }
    }

    public bool HasTransactionId {
      get { return hasTransactionId; }
    }
    public string TransactionId {
      get { return transactionId_; }
    }

    public bool HasResult {
      get { return hasResult; }
    }
    public global::Proto.Result Result {
      get { return result_; }
    }

    /// <summary>
    /// Both fields are required here, unlike ConfirmResult, whose status is optional.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (!hasTransactionId) return false;
        if (!hasResult) return false;
        return true;
      }
    }

    /// <summary>
    /// The string goes first under tag 10, then the status as a varint under tag 16.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      if (HasTransactionId) {
        output.WriteString(1, TransactionId);
      }
      if (HasResult) {
        output.WriteEnum(2, (int) Result);
      }
    }

    /// <summary>
    /// A 12-byte TransactionId adds 1 + 1 + 12 = 14. The status adds one tag byte plus the varint
    /// size of its number.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (HasTransactionId) {
          size += pb::CodedOutputStream.ComputeStringSize(1, TransactionId);
        }
        if (HasResult) {
          size += pb::CodedOutputStream.ComputeEnumSize(2, (int) Result);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// Two fields XORed onto the type's hash; an unset field contributes nothing.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasTransactionId) hash ^= transactionId_.GetHashCode();
      if (hasResult) hash ^= result_.GetHashCode();
      return hash;
    }

    /// <summary>
    /// An item with status OK set differs from one whose status is unset, although both read as OK.
    /// </summary>
    public override bool Equals(object obj) {
      AndroidResultItem other = obj as AndroidResultItem;
      if (other == null) return false;
      if (hasTransactionId != other.hasTransactionId || (hasTransactionId && !transactionId_.Equals(other.transactionId_))) return false;
      if (hasResult != other.hasResult || (hasResult && !result_.Equals(other.result_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("TransactionId", hasTransactionId, transactionId_, writer);
      PrintField("Result", hasResult, result_, writer);
    }

    public static AndroidResultItem ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static AndroidResultItem ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static AndroidResultItem ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static AndroidResultItem ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static AndroidResultItem ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(AndroidResultItem prototype) {
      return (Builder) new Builder().MergeFrom(prototype);
    }

    public sealed class Builder : pb::GeneratedBuilderLite<AndroidResultItem, Builder> {
      /// <summary>
      /// Item under construction; neither field is set yet.
      /// </summary>
      private AndroidResultItem result = new AndroidResultItem();

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override AndroidResultItem MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new AndroidResultItem();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override AndroidResultItem DefaultInstanceForType {
        get { return global::Proto.AndroidResultItem.DefaultInstance; }
      }

      /// <summary>
      /// Hands the item over unchecked and clears the reference, so a second build throws until
      /// Clear.
      /// </summary>
      public override AndroidResultItem BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        AndroidResultItem returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is AndroidResultItem) {
          return MergeFrom((AndroidResultItem) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Present fields of other overwrite and absent ones are kept, so a status-only merge keeps
      /// the existing TransactionId.
      /// </summary>
      public override Builder MergeFrom(AndroidResultItem other) {
        if (other == global::Proto.AndroidResultItem.DefaultInstance) return this;
        if (other.HasTransactionId) {
          TransactionId = other.TransactionId;
        }
        if (other.HasResult) {
          Result = other.Result;
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Tag 10 is field 1 as a length-delimited string and tag 16 is field 2 as a varint.
      /// Everything else goes to the default branch.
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
              TransactionId = input.ReadString();
              break;
            }
            case 16: {
              // The number is cast unchecked, so values without a named Result member are kept as
              // numbers.
              Result = (global::Proto.Result) input.ReadEnum();
              break;
            }
          }
        }
      }

      public string TransactionId {
        get { return result.TransactionId; }
        set { SetTransactionId(value); }
      }
      /// <summary>
      /// Null is refused before the flag changes; an empty id is accepted and counts as present.
      /// </summary>
      public Builder SetTransactionId(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasTransactionId = true;
        result.transactionId_ = value;
        return this;
      }

      public global::Proto.Result Result {
        get { return result.Result; }
        set { SetResult(value); }
      }
      /// <summary>
      /// Any Result value, named or not, is stored and marks the status present.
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
