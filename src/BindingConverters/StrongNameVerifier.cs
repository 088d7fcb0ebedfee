/*
 * Checks at run time that the executing assembly carries a valid strong-name signature, and throws
 * when it does not. VerifyStrongName chooses the path. When the runtime's major version reaches a
 * stored threshold and IsRunningOnMono returns false, ClrMetaHostVerifier first compares the
 * assembly's public key token with an expected token, then asks the runtime's hosting COM
 * interfaces to verify the file; otherwise VerifyStrongNameLegacy runs. Most constants here, from
 * loop bounds to interface identifiers, are read by offset through EmbeddedDataReader.ReadInt32,
 * so moving an offset changes the behaviour.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace BindingConverters
{
    internal partial class StrongNameVerifier
    {
        /// <summary>
        /// Flat export of the runtime's signature check; both booleans are marshaled as single
        /// bytes (U1) because the native function takes one-byte BOOLEAN values, not four-byte
        /// BOOL.
        /// </summary>
        [DllImport("mscoree.dll", EntryPoint = "StrongNameSignatureVerificationEx", CharSet = CharSet.Unicode)]
        internal static extern bool StrongNameSignatureVerificationEx(string filePath, [MarshalAs(UnmanagedType.U1)] bool forceVerification, [MarshalAs(UnmanagedType.U1)] ref bool wasVerified);

        private static bool IsRunningOnMono()
        {
            // noMonoRuntime is 1 when no type named Mono.Runtime can be loaded and 0 when one can;
            // the method returns true only when that flag equals the value stored at offset 740.
            int noMonoRuntime = Type.GetType("Mono.Runtime") == null ? 1 : 0;
            return noMonoRuntime == EmbeddedDataReader.ReadInt32(740);
        }

        /// <summary>
        /// Reports failure only by throwing; a normal return means the chosen check passed.
        /// </summary>
        internal static void VerifyStrongName()
        {
            // Base64 text of the expected public key token, handed to whichever path runs; the key
            // path decodes it and compares it byte by byte.
            string expectedToken = "TzgsIVyKLcI=";
            // Both conditions must hold to use the COM path, and the return after it keeps the
            // legacy check from also running.
            if (Environment.Version.Major >= EmbeddedDataReader.ReadInt32(744) && !IsRunningOnMono())
            {
                ClrMetaHostVerifier.VerifyStrongNameFromKey(expectedToken);
                return;
            }
            VerifyStrongNameLegacy(expectedToken);
        }

        /// <summary>
        /// Verifies through the runtime's COM hosting API: the public key token is compared first,
        /// then the file on disk is checked by the runtime itself.
        /// </summary>
        private class ClrMetaHostVerifier
        {
            /// <summary>
            /// Identifiers passed by ref to the COM creation and query calls; the static
            /// constructor fills all five before any method of this class runs.
            /// </summary>
            private static Guid ClrStrongNameClsid;
            private static Guid ClrStrongNameIid;
            private static Guid ClrMetaHostClsid;
            private static Guid ClrMetaHostIid;
            private static Guid ClrRuntimeInfoIid;

            [DllImport("mscoree.dll", EntryPoint = "CLRCreateInstance")]
            private static extern int CLRCreateInstance(ref Guid clsid, ref Guid riid, ref IntPtr instance);

            /// <summary>
            /// Each GUID takes 11 stored ints of 4 bytes, 44 bytes in all, which is why the offsets
            /// step by 44: 860, 904, 948, 992, 1036.
            /// </summary>
            static ClrMetaHostVerifier()
            {
                ClrStrongNameClsid = ReadGuid(860);
                ClrStrongNameIid = ReadGuid(904);
                ClrMetaHostClsid = ReadGuid(948);
                ClrMetaHostIid = ReadGuid(992);
                ClrRuntimeInfoIid = ReadGuid(1036);
            }

            private static Guid ReadGuid(int offset)
            {
                // Each stored int is narrowed to its Guid field, uint, two ushorts and eight
                // bytes, so any higher bits of a stored value are dropped. Example: offset 860
                // reads 860, 864, up to 900.
                return new Guid(
                    (uint)EmbeddedDataReader.ReadInt32(offset),
                    (ushort)EmbeddedDataReader.ReadInt32(offset + 4),
                    (ushort)EmbeddedDataReader.ReadInt32(offset + 8),
                    (byte)EmbeddedDataReader.ReadInt32(offset + 12),
                    (byte)EmbeddedDataReader.ReadInt32(offset + 16),
                    (byte)EmbeddedDataReader.ReadInt32(offset + 20),
                    (byte)EmbeddedDataReader.ReadInt32(offset + 24),
                    (byte)EmbeddedDataReader.ReadInt32(offset + 28),
                    (byte)EmbeddedDataReader.ReadInt32(offset + 32),
                    (byte)EmbeddedDataReader.ReadInt32(offset + 36),
                    (byte)EmbeddedDataReader.ReadInt32(offset + 40));
            }

            internal static void VerifyStrongNameFromKey(string expectedToken)
            {
                // Starting value of the result, used unchanged if the checks below never assign
                // it; casting to byte keeps only the low 8 bits, so a stored 256 would give false.
                bool verified = (byte)EmbeddedDataReader.ReadInt32(808) != 0;
                Exception failure = null;
                try
                {
                    // The token comparison runs only when the text is longer than a stored length;
                    // a null or shorter token skips straight to the file check.
                    if (expectedToken != null && expectedToken.Length > EmbeddedDataReader.ReadInt32(812))
                    {
                        byte[] expected = Convert.FromBase64String(expectedToken);
                        if (expected != null)
                        {
                            byte[] actual = Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
                            // Start index and step both come from stored values, so the comparison
                            // may cover every byte or only some; expected bytes are compared with
                            // the running assembly's token at the same index.
                            for (int i = EmbeddedDataReader.ReadInt32(816); i < expected.Length; i += EmbeddedDataReader.ReadInt32(820))
                            {
                                if (expected[i] != actual[i])
                                {
                                    // Thrown inside the try, so it is caught below and its message
                                    // is added to the final error.
                                    throw new Exception("Public Key mistmatch");
                                }
                            }
                        }
                    }

                    string location = Assembly.GetExecutingAssembly().Location;
                    // Location is empty for an assembly loaded from bytes rather than a file, so
                    // there is no path to verify and a stored value decides the result.
                    if (location == null || location.Length == 0)
                    {
                        verified = (byte)EmbeddedDataReader.ReadInt32(824) != 0;
                    }
                    else
                    {
                        verified = VerifyWithClrApi(location);
                        if (!verified)
                        {
                            // Turns a false result into an exception so that its message joins the
                            // final error text.
                            throw new Exception("Verification via API failed.");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Every failure above ends here and is only recorded; whether to throw is
                    // decided from verified alone.
                    failure = ex;
                }

                if (!verified)
                {
                    // The recorded exception's message, if there is one, follows the fixed text,
                    // so a token mismatch and an API failure produce different messages.
                    string message = "Strong name validation for the assembly '" + Assembly.GetExecutingAssembly().GetName().Name + "'  failed. Assembly not strong-named or is tampered. ";
                    if (failure != null)
                    {
                        message += failure.Message;
                    }
                    throw new Exception(message);
                }
            }

            /// <summary>
            /// Walks the COM chain meta host, runtime info, strong-name interface, then verifies
            /// the file. A failed step falls through to the stored default at the end, and finally
            /// releases whatever wrappers were created.
            /// </summary>
            private static bool VerifyWithClrApi(string filePath)
            {
                IRuntimeVersionProvider metaHost = null;
                IClrStrongNameFactory runtimeInfo = null;
                IStrongNameVerifier strongName = null;
                try
                {
                    IntPtr pointer = IntPtr.Zero;
                    // Both a success code of 0 and a non-null pointer are required before the
                    // pointer is wrapped.
                    int result = CLRCreateInstance(ref ClrMetaHostClsid, ref ClrMetaHostIid, ref pointer);
                    if (result == 0 && pointer != IntPtr.Zero)
                    {
                        metaHost = Marshal.GetObjectForIUnknown(pointer) as IRuntimeVersionProvider;
                        // GetObjectForIUnknown keeps its own reference in the wrapper, so the
                        // reference returned by the creation call is released at once; the same
                        // pattern repeats for each pointer below.
                        Marshal.Release(pointer);

                        string version = Environment.Version.ToString();
                        // Builds the version text for GetRuntime as "v" plus the text of
                        // Environment.Version from a stored start index, with a length equal to
                        // the position of the last occurrence of a stored character.
                        version = string.Concat("v", version.Substring(EmbeddedDataReader.ReadInt32(828), version.LastIndexOf((char)EmbeddedDataReader.ReadInt32(832))));

                        pointer = IntPtr.Zero;
                        result = metaHost.GetRuntime(version, ref ClrRuntimeInfoIid, out pointer);
                        if (result == 0 && pointer != IntPtr.Zero)
                        {
                            runtimeInfo = Marshal.GetObjectForIUnknown(pointer) as IClrStrongNameFactory;
                            Marshal.Release(pointer);

                            pointer = IntPtr.Zero;
                            // The runtime-info object hands out the strong-name interface, using
                            // the class and interface identifiers read in the static constructor.
                            result = runtimeInfo.GetInterface(ref ClrStrongNameClsid, ref ClrStrongNameIid, ref pointer);
                            if (result == 0 && pointer != IntPtr.Zero)
                            {
                                strongName = Marshal.GetObjectForIUnknown(pointer) as IStrongNameVerifier;
                                Marshal.Release(pointer);

                                byte wasVerified = (byte)EmbeddedDataReader.ReadInt32(836);
                                // The force flag and the initial wasVerified byte come from stored
                                // values; the call writes wasVerified back through the ref.
                                result = strongName.StrongNameSignatureVerificationEx(filePath, (byte)EmbeddedDataReader.ReadInt32(840), ref wasVerified);
                                if (result != 0)
                                {
                                    // A non-zero return code means the call itself failed, and a
                                    // stored value becomes the result without looking at
                                    // wasVerified.
                                    return EmbeddedDataReader.ReadInt32(852) != 0;
                                }
                                // Converts the written byte to a 0 or 1 flag by comparing it with
                                // one stored value, then compares that flag with another, so both
                                // stored values decide which byte counts as success.
                                int verifiedFlag = wasVerified == EmbeddedDataReader.ReadInt32(844) ? 1 : 0;
                                return verifiedFlag == EmbeddedDataReader.ReadInt32(848);
                            }
                        }
                    }
                }
                finally
                {
                    // Released in reverse order of creation, and each only if it was created, so
                    // an early failure still frees the wrappers already made.
                    if (strongName != null)
                    {
                        Marshal.ReleaseComObject(strongName);
                        strongName = null;
                    }
                    if (runtimeInfo != null)
                    {
                        Marshal.ReleaseComObject(runtimeInfo);
                        runtimeInfo = null;
                    }
                    if (metaHost != null)
                    {
                        Marshal.ReleaseComObject(metaHost);
                        metaHost = null;
                    }
                }
                // Reached when any step of the chain fails or yields a null pointer.
                return EmbeddedDataReader.ReadInt32(856) != 0;
            }

            /// <summary>
            /// Only GetInterface is called, but because the interface is IUnknown-based, calls go
            /// by slot position, so the members before it must stay in this order and number.
            /// </summary>
            [ComImport]
            [Guid("BD39D1D2-BA2F-486a-89B0-B4B0CB466891")]
            [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            private interface IClrStrongNameFactory
            {
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetVersionString();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetRuntimeDirectory();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int IsLoaded();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int LoadErrorString();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int LoadLibrary();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetProcAddress();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetInterface(ref Guid clsid, ref Guid riid, ref IntPtr instance);
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int IsLoadable();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int SetDefaultStartupFlags();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetDefaultStartupFlags();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int BindAsLegacyV2Runtime();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int IsStarted();
            }

            /// <summary>
            /// Only GetRuntime is called; the other members keep the COM slot layout, and
            /// reordering them would send calls to the wrong methods.
            /// </summary>
            [ComImport]
            [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            [Guid("D332DB9E-B9B3-4125-8207-A14884F53216")]
            private interface IRuntimeVersionProvider
            {
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetRuntime(string version, ref Guid riid, out IntPtr runtime);
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetVersionFromFile(string filePath, StringBuilder buffer, ref uint bufferLength);
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int EnumerateInstalledRuntimes();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int EnumerateLoadedRuntimes();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int RequestRuntimeLoadedNotification();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int QueryLegacyV2RuntimeBinding();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ExitProcess();
            }

            /// <summary>
            /// Only StrongNameSignatureVerificationEx is called. Its position among the members
            /// above it sets its COM slot, so none may be removed or reordered.
            /// </summary>
            [ComImport]
            [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            [Guid("9FD93CCF-3280-4391-B3A9-96E1CDE77C8D")]
            private interface IStrongNameVerifier
            {
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetHashFromAssemblyFile();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetHashFromAssemblyFileW();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetHashFromBlob();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetHashFromFile();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetHashFromFileW();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetHashFromHandle();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameCompressedSize();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameFreeBuffer();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameGetBlob();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameGetBlobFromImage();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameGetPublicKey();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameHashSize();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameKeyDelete();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameKeyGen();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameKeyGenEx();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameKeyInstall();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameSignatureGeneration();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameSignatureGenerationEx();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameSignatureSize();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameSignatureVerification();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameSignatureVerificationEx(string filePath, byte forceVerification, ref byte wasVerified);
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameSignatureVerificationFromImage();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameTokenFromAssembly();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameTokenFromAssemblyEx();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameTokenFromPublicKey();
            }
        }
    }
}
