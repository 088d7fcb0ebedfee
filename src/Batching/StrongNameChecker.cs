/*
 * Checks at run time that the executing assembly carries a valid strong-name signature and the
 * expected public key token, and throws an exception when the check fails. VerifyStrongName picks
 * a path from the runtime's major version and the IsMonoRuntime result. On one path,
 * NativeVerifier compares the token and then asks the runtime's strong-name service, reached
 * through CLRCreateInstance and a chain of COM interfaces, to verify the file on disk; the other
 * path goes to VerifyWithLegacyApi. Most thresholds, flags and all five GUIDs come from
 * EmbeddedData.ReadInt32 at fixed offsets rather than from literals, so several branch outcomes
 * depend on that stored data.
 */
using System;
using System.Security;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace Batching
{
    internal partial class StrongNameChecker
    {
        /// <summary>
        /// Declares the mscoree export with the path marshaled as a UTF-16 string and both flags as
        /// single bytes; PreserveSig keeps the native return value as the result instead of turning
        /// it into an exception.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("mscoree.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, EntryPoint = "StrongNameSignatureVerificationEx", ExactSpelling = false, PreserveSig = true, SetLastError = false)]
		internal static extern bool StrongNameSignatureVerificationEx([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string filePath, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool forceVerification, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] ref bool wasVerified);
        public StrongNameChecker()
        { }

        /// <summary>
        /// Yields 1 when the Mono.Runtime type cannot be resolved and 0 when it can, then returns
        /// whether that number equals the stored value at offset 160, so the answer depends on both
        /// the type lookup and that value.
        /// </summary>
        private static bool IsMonoRuntime()
        {
            return (System.Type.GetType("Mono.Runtime") == null ? 1 : 0) == EmbeddedData.ReadInt32(160);
        }

        /// <summary>
        /// Runs at most one verifier: the native path needs both a runtime major version at or
        /// above the stored threshold and IsMonoRuntime returning false, and any other combination
        /// falls through to the legacy call.
        /// </summary>
        internal static void VerifyStrongName()
        {
            // Base64 text passed unchanged to whichever verifier runs; NativeVerifier decodes it
            // and compares the result with the running assembly's public key token, so it must be
            // updated if the signing key changes.
            string expectedToken = "TzgsIVyKLcI=";
            // Major comes from Environment.Version; for example, a runtime reporting
            // 4.0.30319.42000 gives 4, which is compared against the value stored at offset 164.
            if (System.Environment.Version.Major >= EmbeddedData.ReadInt32(164))
            {
                if (!IsMonoRuntime())
                {
                    NativeVerifier.VerifyStrongName(expectedToken);
                    // Returning here keeps the legacy verifier from also running after the native
                    // check has passed; a native failure leaves by exception instead.
                    return;
                }
            }
            VerifyWithLegacyApi(expectedToken);
        }

        /// <summary>
        /// Verifies through the CLR hosting COM chain, from meta host to runtime info to
        /// strong-name interface, and converts any failure into a single exception whose message
        /// names the assembly.
        /// </summary>
        private class NativeVerifier
        {
            /// <summary>
            /// Static field initializers run in order on first use of NativeVerifier; if
            /// EmbeddedData.ReadInt32 throws here, that first use fails with a
            /// TypeInitializationException.
            /// </summary>
            static private System.Guid StrongNameClsid = ReadGuid(280);


            /// <summary>
            /// Interface id requested together with StrongNameClsid in the GetInterface call.
            /// </summary>
            static private System.Guid StrongNameIid = ReadGuid(324);


            /// <summary>
            /// Class id passed to CLRCreateInstance; each GUID's data starts 44 bytes after the
            /// previous one's, which is eleven 4-byte values.
            /// </summary>
            static private System.Guid MetaHostClsid = ReadGuid(368);


            /// <summary>
            /// Interface id for the meta host returned by CLRCreateInstance.
            /// </summary>
            static private System.Guid MetaHostIid = ReadGuid(412);


            /// <summary>
            /// Interface id passed to GetRuntime to obtain the runtime info object.
            /// </summary>
            static private System.Guid RuntimeInfoIid = ReadGuid(456);


            /// <summary>
            /// Returns an HRESULT, where 0 means success, and on success writes an interface
            /// pointer that already holds a reference the caller must release.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("mscoree.dll", EntryPoint = "CLRCreateInstance")]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
            static private extern int CreateClrInstance(ref System.Guid classId, ref System.Guid interfaceId, ref System.IntPtr instance);

            /// <summary>
            /// Builds a GUID from eleven consecutive 4-byte values starting at the offset: the
            /// first value fills the 32-bit field, the next two fill the 16-bit fields, and the
            /// last eight fill the byte fields. Each cast keeps only the low bits, so a stored
            /// 0x10005 becomes 5 as a ushort, and a negative int is reinterpreted as a uint.
            /// </summary>
            private static System.Guid ReadGuid(int offset)
            {
                return new System.Guid(
                    (uint)EmbeddedData.ReadInt32(offset),
                    (ushort)EmbeddedData.ReadInt32(offset + 4),
                    (ushort)EmbeddedData.ReadInt32(offset + 8),
                    (byte)EmbeddedData.ReadInt32(offset + 12),
                    (byte)EmbeddedData.ReadInt32(offset + 16),
                    (byte)EmbeddedData.ReadInt32(offset + 20),
                    (byte)EmbeddedData.ReadInt32(offset + 24),
                    (byte)EmbeddedData.ReadInt32(offset + 28),
                    (byte)EmbeddedData.ReadInt32(offset + 32),
                    (byte)EmbeddedData.ReadInt32(offset + 36),
                    (byte)EmbeddedData.ReadInt32(offset + 40));
            }

            internal static void VerifyStrongName(string expectedToken)
            {
                // Starting verdict read from offset 228. The catch below never changes it, so an
                // exception from the token check ends in the final throw only while this is still
                // false.
                bool isValid = (byte)EmbeddedData.ReadInt32(228) != 0;
                System.Exception failure = null;
                try
                {
                    // The token comparison is skipped when the token is null or no longer than the
                    // stored minimum length at offset 232.
                    if (expectedToken != null && expectedToken.Length > EmbeddedData.ReadInt32(232))
                    {
                        // FromBase64String throws FormatException on malformed text; like every
                        // exception in this block, it is caught below and its message is kept for
                        // the final error.
                        byte[] tokenBytes = System.Convert.FromBase64String(expectedToken);
                        if (tokenBytes != null)
                        {
                            byte[] actualToken = System.Reflection.Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
                            // The start index and step both come from stored values. If the
                            // running assembly's token is shorter than the decoded bytes, indexing
                            // past its end throws, and that is caught in the same way as a
                            // mismatch.
                            for (int index = EmbeddedData.ReadInt32(236); index < tokenBytes.Length; index += EmbeddedData.ReadInt32(240))
                            {
                                if (tokenBytes[index] != actualToken[index]) throw new System.Exception("Public Key mistmatch");
                            }
                        }
                    }
                    // Location is empty for an assembly loaded from a byte array, and then no file
                    // exists for the signature API to check.
                    string location = System.Reflection.Assembly.GetExecutingAssembly().Location;
                    if (location == null || location.Length == 0)
                    {
                        // With no file path, the verdict comes only from the stored value at
                        // offset 244, and the API check is skipped.
                        isValid = (byte)EmbeddedData.ReadInt32(244) != 0;
                    }
                    else
                    {
                        isValid = VerifyViaApi(location);
                        if (!isValid)
                        {
                            // Thrown so that the catch records a reason that is appended to the
                            // final message.
                            throw new System.Exception("Verification via API failed.");
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    failure = ex;
                }
                // This is the only place the method reports failure; when isValid is true, a
                // caught exception is discarded silently.
                if (!isValid)
                {
                    string message = "Strong name validation for the assembly '" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + "'  failed. Assembly not strong-named or is tampered. ";
                    // For example, a failed API check ends the message with "Verification via API
                    // failed."
                    if (failure != null) message += failure.Message;
                    throw new System.Exception(message);
                }
            }
            /// <summary>
            /// Each step needs an HRESULT of 0 and a non-null pointer before the next step runs.
            /// Any step that fails falls through to the stored default at offset 174, and the
            /// finally block releases whatever was acquired, in reverse order.
            /// </summary>
            private static bool VerifyViaApi(string assemblyPath)
            {
                IMetaHost metaHost = null;
                IRuntimeInfo runtimeInfo = null;
                IStrongNameVerifier verifier = null;
                try
                {
                    System.IntPtr pointer = System.IntPtr.Zero;
                    int result = CreateClrInstance(ref MetaHostClsid, ref MetaHostIid, ref pointer);
                    if (result == 0)
                    {
                        if (pointer != System.IntPtr.Zero)
                        {
                            // GetObjectForIUnknown gives the wrapper its own reference, so
                            // releasing the raw pointer right after leaves the wrapper as the only
                            // owner; skipping the Release would leak one reference per call.
                            metaHost = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(pointer) as IMetaHost;
                            int metaHostRefCount = System.Runtime.InteropServices.Marshal.Release(pointer);
                            string version = System.Environment.Version.ToString();
                            // Substring starts at the stored index from offset 248 and uses, as
                            // its length, the last position of the character from offset 252, so
                            // if that character last occurs at index 9, nine characters are kept
                            // before "v" is added. If the character is absent, LastIndexOf returns
                            // -1 and Substring throws; nothing here catches that, so the caller's
                            // catch records it.
                            version = "v" + version.Substring(EmbeddedData.ReadInt32(248), version.LastIndexOf((char)EmbeddedData.ReadInt32(252)));
                            pointer = IntPtr.Zero;
                            // The runtime is looked up by the version name built above, and its
                            // pointer is received and released in the same way as the meta host's.
                            result = metaHost.GetRuntime(version, ref RuntimeInfoIid, out pointer);
                            if (result == 0 && pointer != System.IntPtr.Zero)
                            {
                                runtimeInfo = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(pointer) as IRuntimeInfo;
                                int runtimeInfoRefCount = System.Runtime.InteropServices.Marshal.Release(pointer);
                                pointer = System.IntPtr.Zero;
                                // The strong-name object is requested from the selected runtime
                                // using the class id and interface id read at offsets 280 and 324.
                                result = runtimeInfo.GetInterface(ref StrongNameClsid, ref StrongNameIid, ref pointer);
                                if (result == 0)
                                {
                                    if (pointer != System.IntPtr.Zero)
                                    {
                                        verifier = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(pointer) as IStrongNameVerifier;
                                        int verifierRefCount = System.Runtime.InteropServices.Marshal.Release(pointer);
                                        // Both the starting value of the out flag and the force
                                        // flag come from stored data at offsets 256 and 260.
                                        byte wasVerified = (byte)EmbeddedData.ReadInt32(256);
                                        result = verifier.VerifySignature(assemblyPath, (byte)EmbeddedData.ReadInt32(260), ref wasVerified);
                                        // A nonzero HRESULT returns the stored value at offset
                                        // 272. Otherwise, the code maps whether wasVerified equals
                                        // the value at offset 264 to 1 or 0 and compares that with
                                        // the value at offset 268; for example, a match gives 1
                                        // and passes only if offset 268 holds 1.
                                        return result != 0 ? EmbeddedData.ReadInt32(272) != 0 : (wasVerified == EmbeddedData.ReadInt32(264) ? 1 : 0) == EmbeddedData.ReadInt32(268);
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // Runs on the return above, on the fall-through, and on exceptions alike,
                    // releasing the wrappers in the reverse of the order they were created; the
                    // remaining counts are not used.
                    if (verifier != null)
                    {
                        int verifierRemaining = System.Runtime.InteropServices.Marshal.ReleaseComObject(verifier);
                        verifier = null;
                    }
                    if (runtimeInfo != null)
                    {
                        int runtimeInfoRemaining = System.Runtime.InteropServices.Marshal.ReleaseComObject(runtimeInfo);
                        runtimeInfo = null;
                    }
                    if (metaHost != null)
                    {
                        int metaHostRemaining = System.Runtime.InteropServices.Marshal.ReleaseComObject(metaHost);
                        metaHost = null;
                    }
                }
                // Reached whenever any step in the chain fails to yield a pointer, so the stored
                // value at offset 276 decides the result in that case.
                return EmbeddedData.ReadInt32(276) != 0;
            }

            /// <summary>
            /// COM interface methods map to vtable slots by declaration order after the three
            /// IUnknown slots, so the six placeholders keep GetInterface in the seventh slot.
            /// Removing or reordering any of them would call a different native function.
            /// </summary>
            [System.Runtime.InteropServices.ComImport()]
            [System.Runtime.InteropServices.Guid("BD39D1D2-BA2F-486a-89B0-B4B0CB466891")]
            [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
            private interface IRuntimeInfo
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot01();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot02();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot03();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot04();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot05();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot06();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int GetInterface(ref System.Guid classId, ref System.Guid interfaceId, ref System.IntPtr instance);
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot07();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot08();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot09();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot10();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot11();
            }

            /// <summary>
            /// GetRuntime must stay first and GetVersionFromPath second, and the trailing
            /// placeholders complete the slot layout.
            /// </summary>
            [System.Runtime.InteropServices.ComImport()]
            [System.Runtime.InteropServices.Guid("D332DB9E-B9B3-4125-8207-A14884F53216")]
            [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
            private interface IMetaHost
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int GetRuntime(string version, ref System.Guid interfaceId, out System.IntPtr runtime);
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int GetVersionFromPath(string filePath, System.Text.StringBuilder buffer, ref uint bufferLength);
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot01();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot02();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot03();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot04();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot05();

            }

            /// <summary>
            /// The twenty placeholders before VerifySignature put it in the twenty-first slot after
            /// IUnknown, and its flag arguments are single bytes to match the native one-byte
            /// boolean.
            /// </summary>
            [System.Runtime.InteropServices.ComImport()]
            [System.Runtime.InteropServices.Guid("9FD93CCF-3280-4391-B3A9-96E1CDE77C8D")]
            [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
            private interface IStrongNameVerifier
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot01();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot02();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot03();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot04();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot05();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot06();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot07();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot08();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot09();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot10();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot11();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot12();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot13();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot14();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot15();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot16();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot17();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot18();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot19();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot20();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int VerifySignature(string filePath, byte forceVerification, ref byte wasVerified);
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot21();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot22();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot23();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
                int ReservedSlot24();

            }

        }

    }

}
