/*
 * Checks at run time that the executing assembly has a valid strong-name signature and, on one
 * path, a public key token that matches an expected value, and throws an exception when the check
 * fails. VerifyStrongName is the entry point: it compares the runtime's major version with a
 * stored threshold and tests for Mono, then either passes the expected token to
 * RuntimeHost.VerifyStrongNameWithKey or calls VerifyStrongNameLegacy. RuntimeHost compares the
 * token bytes and then reaches the CLR strong-name validator through three COM hosting interfaces,
 * using GUIDs built from stored integers. Numeric values throughout come from
 * EmbeddedDataReader.ReadInt32 at fixed offsets, so each branch outcome depends on those stored
 * values.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace App.Detection
{
    internal partial class StrongNameVerifier
    {
        /// <summary>
        /// Direct mscoree.dll import of the signature check. Both bools are marshalled as single
        /// bytes (U1), and wasVerified is set by the native side to report whether verification
        /// actually ran.
        /// </summary>
        [DllImport("mscoree.dll", EntryPoint = "StrongNameSignatureVerificationEx", CharSet = CharSet.Unicode)]
        internal static extern bool StrongNameSignatureVerificationEx([MarshalAs(UnmanagedType.LPWStr)] string filePath, [In, MarshalAs(UnmanagedType.U1)] bool forceVerification, [MarshalAs(UnmanagedType.U1)] ref bool wasVerified);

        /// <summary>
        /// Maps "Mono.Runtime type absent" to 1 and "present" to 0, then compares that with the
        /// stored value at offset 432. The stored value decides which outcome counts as Mono: if it
        /// were 0, the method would return true exactly when Type.GetType finds the Mono.Runtime
        /// type.
        /// </summary>
        private static bool IsRunningOnMono()
        {
            return (Type.GetType("Mono.Runtime") == null ? 1 : 0) == EmbeddedDataReader.ReadInt32(432);
        }

        internal static void VerifyStrongName()
        {
            // Expected public key token, Base64-encoded, passed unchanged to whichever verifier
            // runs.
            string publicKeyToken = "TzgsIVyKLcI=";
            // The COM hosting path runs only when the major version reaches the stored threshold
            // and IsRunningOnMono returns false; every other case falls through to the legacy
            // verifier.
            if (Environment.Version.Major >= EmbeddedDataReader.ReadInt32(436))
            {
                if (!IsRunningOnMono())
                {
                    RuntimeHost.VerifyStrongNameWithKey(publicKeyToken);
                    // Returning here keeps the legacy check from also running after the
                    // hosting-path check succeeds.
                    return;
                }
            }
            VerifyStrongNameLegacy(publicKeyToken);
        }

        /// <summary>
        /// Holds the GUIDs, the CLRCreateInstance import and the COM interface declarations needed
        /// to reach the strong-name validator.
        /// </summary>
        private class RuntimeHost
        {
            /// <summary>
            /// Each GUID is built with the Guid(uint, ushort, ushort, eight bytes) constructor from
            /// eleven stored integers, and the casts truncate each one to its field width. These
            /// fields are not readonly because static readonly fields cannot be passed by ref
            /// outside a static constructor.
            /// </summary>
            private static Guid _strongNameClassId = new Guid(
                (uint)EmbeddedDataReader.ReadInt32(552), (ushort)EmbeddedDataReader.ReadInt32(556), (ushort)EmbeddedDataReader.ReadInt32(560),
                (byte)EmbeddedDataReader.ReadInt32(564), (byte)EmbeddedDataReader.ReadInt32(568), (byte)EmbeddedDataReader.ReadInt32(572), (byte)EmbeddedDataReader.ReadInt32(576),
                (byte)EmbeddedDataReader.ReadInt32(580), (byte)EmbeddedDataReader.ReadInt32(584), (byte)EmbeddedDataReader.ReadInt32(588), (byte)EmbeddedDataReader.ReadInt32(592));
            /// <summary>
            /// Passed together with _strongNameClassId to IRuntimeInfo.GetInterface.
            /// </summary>
            private static Guid _strongNameInterfaceId = new Guid(
                (uint)EmbeddedDataReader.ReadInt32(596), (ushort)EmbeddedDataReader.ReadInt32(600), (ushort)EmbeddedDataReader.ReadInt32(604),
                (byte)EmbeddedDataReader.ReadInt32(608), (byte)EmbeddedDataReader.ReadInt32(612), (byte)EmbeddedDataReader.ReadInt32(616), (byte)EmbeddedDataReader.ReadInt32(620),
                (byte)EmbeddedDataReader.ReadInt32(624), (byte)EmbeddedDataReader.ReadInt32(628), (byte)EmbeddedDataReader.ReadInt32(632), (byte)EmbeddedDataReader.ReadInt32(636));
            /// <summary>
            /// Passed with _metaHostInterfaceId to CLRCreateInstance to obtain the IMetaHost
            /// pointer.
            /// </summary>
            private static Guid _metaHostClassId = new Guid(
                (uint)EmbeddedDataReader.ReadInt32(640), (ushort)EmbeddedDataReader.ReadInt32(644), (ushort)EmbeddedDataReader.ReadInt32(648),
                (byte)EmbeddedDataReader.ReadInt32(652), (byte)EmbeddedDataReader.ReadInt32(656), (byte)EmbeddedDataReader.ReadInt32(660), (byte)EmbeddedDataReader.ReadInt32(664),
                (byte)EmbeddedDataReader.ReadInt32(668), (byte)EmbeddedDataReader.ReadInt32(672), (byte)EmbeddedDataReader.ReadInt32(676), (byte)EmbeddedDataReader.ReadInt32(680));
            private static Guid _metaHostInterfaceId = new Guid(
                (uint)EmbeddedDataReader.ReadInt32(684), (ushort)EmbeddedDataReader.ReadInt32(688), (ushort)EmbeddedDataReader.ReadInt32(692),
                (byte)EmbeddedDataReader.ReadInt32(696), (byte)EmbeddedDataReader.ReadInt32(700), (byte)EmbeddedDataReader.ReadInt32(704), (byte)EmbeddedDataReader.ReadInt32(708),
                (byte)EmbeddedDataReader.ReadInt32(712), (byte)EmbeddedDataReader.ReadInt32(716), (byte)EmbeddedDataReader.ReadInt32(720), (byte)EmbeddedDataReader.ReadInt32(724));
            /// <summary>
            /// Interface requested from IMetaHost.GetRuntime.
            /// </summary>
            private static Guid _runtimeInfoInterfaceId = new Guid(
                (uint)EmbeddedDataReader.ReadInt32(728), (ushort)EmbeddedDataReader.ReadInt32(732), (ushort)EmbeddedDataReader.ReadInt32(736),
                (byte)EmbeddedDataReader.ReadInt32(740), (byte)EmbeddedDataReader.ReadInt32(744), (byte)EmbeddedDataReader.ReadInt32(748), (byte)EmbeddedDataReader.ReadInt32(752),
                (byte)EmbeddedDataReader.ReadInt32(756), (byte)EmbeddedDataReader.ReadInt32(760), (byte)EmbeddedDataReader.ReadInt32(764), (byte)EmbeddedDataReader.ReadInt32(768));

            /// <summary>
            /// Returns an HRESULT, and callers treat only 0 as success. On success, instance holds
            /// an interface pointer that carries a reference the caller must release.
            /// </summary>
            [DllImport("mscoree.dll", CharSet = CharSet.Unicode, EntryPoint="CLRCreateInstance")]
            private static extern int CLRCreateInstance(ref System.Guid classId, ref System.Guid interfaceId, ref IntPtr instance);

            /// <summary>
            /// Any exception inside the try block is captured rather than propagated. The method
            /// throws only if verified is false at the end, and the captured message is appended to
            /// the exception it throws.
            /// </summary>
            internal static void VerifyStrongNameWithKey(string expectedToken)
            {
                // If an exception occurs before verified is reassigned, this stored initial value
                // alone decides whether the method throws.
                bool verified = (byte)EmbeddedDataReader.ReadInt32(500) != 0;
                Exception failure = null;
                try
                {
                    if (expectedToken != null)
                    {
                        // The token is compared only when the Base64 text is longer than the
                        // stored length limit.
                        if (expectedToken.Length > EmbeddedDataReader.ReadInt32(504))
                        {
                            // Invalid Base64 throws FormatException, which the catch below records
                            // as the failure.
                            byte[] expectedBytes = Convert.FromBase64String(expectedToken);
                            if (expectedBytes != null)
                            {
                                // For an assembly without a strong name, GetPublicKeyToken returns
                                // null or an empty array. Indexing it then throws, and that
                                // exception is caught and reported like a mismatch.
                                byte[] actualBytes = Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
                                // The start index and step are stored values, so they decide which
                                // bytes are compared. With a start of 0 and a step of 1, every
                                // expected byte would be checked.
                                for (int index = EmbeddedDataReader.ReadInt32(508); index < expectedBytes.Length; index += EmbeddedDataReader.ReadInt32(512))
                                {
                                    if (expectedBytes[index] != actualBytes[index])
                                    {
                                        // The catch below records this exception, and verified
                                        // keeps its initial stored value.
                                        throw new Exception("Public Key mistmatch");
                                    }
                                }
                            }
                        }
                    }
                    string location = Assembly.GetExecutingAssembly().Location;
                    // Location is empty for an assembly loaded from a byte array, so in that case
                    // the stored value at offset 516 is used instead of calling the API.
                    if (location == null || location.Length == 0)
                    {
                        verified = (byte)EmbeddedDataReader.ReadInt32(516) != 0;
                    }
                    else
                    {
                        // A false result is turned into an exception so that the final message
                        // carries a reason.
                        verified = VerifyViaApi(location);
                        if (!verified)
                        {
                            throw new Exception("Verification via API failed.");
                        }
                    }
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                if (!verified)
                {
                    // This exception replaces the captured one, so the original exception type and
                    // stack trace are lost and only its message is kept.
                    string message = "Strong name validation for the assembly '" + Assembly.GetExecutingAssembly().GetName().Name + "'  failed. Assembly not strong-named or is tampered. ";
                    if (failure != null)
                    {
                        message = message + failure.Message;
                    }
                    throw new Exception(message);
                }
            }

            /// <summary>
            /// Calls CLRCreateInstance, then IMetaHost.GetRuntime, then IRuntimeInfo.GetInterface,
            /// then StrongNameSignatureVerificationEx. A nonzero HRESULT or a null pointer at any
            /// step skips to the stored default at the end. Exceptions, such as a null reference
            /// from a failed `as` cast, propagate to the caller's catch after finally runs.
            /// </summary>
            private static bool VerifyViaApi(string assemblyPath)
            {
                IMetaHost metaHost = null;
                IRuntimeInfo runtimeInfo = null;
                IStrongNameValidator validator = null;
                try
                {
                    IntPtr pointer = IntPtr.Zero;
                    int result = CLRCreateInstance(ref _metaHostClassId, ref _metaHostInterfaceId, ref pointer);
                    if (result == 0)
                    {
                        if (pointer != IntPtr.Zero)
                        {
                            // GetObjectForIUnknown takes its own reference for the wrapper, so the
                            // reference returned by the native call is released at once. The
                            // wrapper itself is released in finally.
                            metaHost = Marshal.GetObjectForIUnknown(pointer) as IMetaHost;
                            Marshal.Release(pointer);
                            string version = Environment.Version.ToString();
                            // Substring's second argument is a length, not an end index. The text
                            // therefore starts at the stored index and runs for as many characters
                            // as the position of the last stored separator character, so with a
                            // start of 0 the result is everything before that last separator.
                            version = "v" + version.Substring(EmbeddedDataReader.ReadInt32(520), version.LastIndexOf((char)EmbeddedDataReader.ReadInt32(524)));
                            pointer = IntPtr.Zero;
                            result = metaHost.GetRuntime(version, ref _runtimeInfoInterfaceId, out pointer);
                            if (result == 0)
                            {
                                if (pointer != IntPtr.Zero)
                                {
                                    runtimeInfo = Marshal.GetObjectForIUnknown(pointer) as IRuntimeInfo;
                                    Marshal.Release(pointer);
                                    pointer = IntPtr.Zero;
                                    result = runtimeInfo.GetInterface(ref _strongNameClassId, ref _strongNameInterfaceId, ref pointer);
                                    if (result == 0 && pointer != IntPtr.Zero)
                                    {
                                        validator = Marshal.GetObjectForIUnknown(pointer) as IStrongNameValidator;
                                        Marshal.Release(pointer);
                                        // The starting value is overwritten by the native call
                                        // through ref.
                                        byte wasVerified = (byte)EmbeddedDataReader.ReadInt32(528);
                                        result = validator.StrongNameSignatureVerificationEx(assemblyPath, (byte)EmbeddedDataReader.ReadInt32(532), ref wasVerified);
                                        // A failed HRESULT yields the stored value at offset 544.
                                        // Otherwise wasVerified is compared with the value at 536
                                        // to give 1 or 0, and that result is compared with the
                                        // value at 540. A nonzero outcome means verified.
                                        return (result != 0
                                            ? EmbeddedDataReader.ReadInt32(544)
                                            : ((wasVerified == EmbeddedDataReader.ReadInt32(536) ? 1 : 0) == EmbeddedDataReader.ReadInt32(540) ? 1 : 0)) != 0;
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // The wrappers are released in the reverse order of acquisition, and each one
                    // is released only if it was obtained.
                    if (validator != null)
                    {
                        Marshal.ReleaseComObject(validator);
                        validator = null;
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
                // Reached only when a step failed with a nonzero HRESULT or returned a null
                // pointer.
                return EmbeddedDataReader.ReadInt32(548) != 0;
            }

            /// <summary>
            /// COM calls go by vtable slot, so members must keep their declared order. PreserveSig
            /// makes each method return its raw HRESULT instead of throwing.
            /// </summary>
            [ComImport, Guid("D332DB9E-B9B3-4125-8207-A14884F53216"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            private interface IMetaHost
            {
                [PreserveSig]
                int GetRuntime([MarshalAs(UnmanagedType.LPWStr)] string version, ref System.Guid interfaceId, out System.IntPtr runtime);
                [PreserveSig]
                int GetVersionFromFile([MarshalAs(UnmanagedType.LPWStr)] string filePath, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder buffer, ref uint bufferLength);
                [PreserveSig]
                int EnumerateInstalledRuntimes();
                [PreserveSig]
                int EnumerateLoadedRuntimes();
                [PreserveSig]
                int RequestRuntimeLoadedNotification();
                [PreserveSig]
                int QueryLegacyV2RuntimeBinding();
                [PreserveSig]
                int ExitProcess();
            }

            /// <summary>
            /// GetInterface is the seventh slot, and the six parameterless entries before it keep
            /// it at the right position.
            /// </summary>
            [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("BD39D1D2-BA2F-486a-89B0-B4B0CB466891"), ComImport]
            private interface IRuntimeInfo
            {
                [PreserveSig]
                int GetVersionString();
                [PreserveSig]
                int GetRuntimeDirectory();
                [PreserveSig]
                int IsLoaded();
                [PreserveSig]
                int LoadErrorString();
                [PreserveSig]
                int LoadLibrary();
                [PreserveSig]
                int GetProcAddress();
                [PreserveSig]
                int GetInterface(ref System.Guid classId, ref System.Guid interfaceId, ref IntPtr instance);
                [PreserveSig]
                int IsLoadable();
                [PreserveSig]
                int SetDefaultStartupFlags();
                [PreserveSig]
                int GetDefaultStartupFlags();
                [PreserveSig]
                int BindAsLegacyV2Runtime();
                [PreserveSig]
                int IsStarted();
            }

            /// <summary>
            /// StrongNameSignatureVerificationEx is the twenty-first slot, and the twenty
            /// placeholders before it fix that position. Its bool arguments are passed as bytes.
            /// </summary>
            [Guid("9FD93CCF-3280-4391-B3A9-96E1CDE77C8D"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            private interface IStrongNameValidator
            {
                [PreserveSig]
                int GetHashFromAssemblyFile();
                [PreserveSig]
                int GetHashFromAssemblyFileW();
                [PreserveSig]
                int GetHashFromBlob();
                [PreserveSig]
                int GetHashFromFile();
                [PreserveSig]
                int GetHashFromFileW();
                [PreserveSig]
                int GetHashFromHandle();
                [PreserveSig]
                int StrongNameCompareAssemblies();
                [PreserveSig]
                int StrongNameFreeBuffer();
                [PreserveSig]
                int StrongNameGetBlob();
                [PreserveSig]
                int StrongNameGetBlobFromImage();
                [PreserveSig]
                int StrongNameGetPublicKey();
                [PreserveSig]
                int StrongNameHashSize();
                [PreserveSig]
                int StrongNameKeyDelete();
                [PreserveSig]
                int StrongNameKeyGen();
                [PreserveSig]
                int StrongNameKeyGenEx();
                [PreserveSig]
                int StrongNameKeyInstall();
                [PreserveSig]
                int StrongNameSignatureGeneration();
                [PreserveSig]
                int StrongNameSignatureGenerationEx();
                [PreserveSig]
                int StrongNameSignatureSize();
                [PreserveSig]
                int StrongNameSignatureVerification();
                [PreserveSig]
                int StrongNameSignatureVerificationEx([MarshalAs(UnmanagedType.LPWStr)] string filePath, byte forceVerification, ref byte wasVerified);
                [PreserveSig]
                int StrongNameSignatureVerificationFromImage();
                [PreserveSig]
                int StrongNameTokenFromAssembly();
                [PreserveSig]
                int StrongNameTokenFromAssemblyEx();
                [PreserveSig]
                int StrongNameTokenFromPublicKey();
            }
        }
    }
}
