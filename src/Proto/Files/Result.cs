/*
 * Declares a static protocol-buffers file holder whose static constructor leaves Descriptor null,
 * and whose RegisterAllExtensions adds nothing to the registry.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
#region Designer generated code
namespace Proto.Files {
  public static class Result {

    #region Static variables
    internal static readonly object Descriptor;
    #endregion
    static Result() {
      Descriptor = null;
    }
    #region Extensions
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
  }
}

#endregion Designer generated code
