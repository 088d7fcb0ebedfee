#pragma warning disable
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace DebuggerDetection
{
    /// <summary>
    /// Verifies the strong-name signature of the executing assembly at runtime.
    /// </summary>
    internal partial class StrongNameNative
    {
        /// <summary>
        /// Both flags are marshalled as single bytes to match the native one-byte boolean
        /// parameters.
        /// </summary>
        [DllImport("mscoree.dll", EntryPoint = "StrongNameSignatureVerificationEx", CharSet = CharSet.Unicode)]
        internal static extern bool StrongNameSignatureVerificationEx(string filePath, [MarshalAs(UnmanagedType.U1)] bool forceVerification, [MarshalAs(UnmanagedType.U1)] ref bool wasVerified);

        public StrongNameNative()
        {
        }

        /// <summary>
        /// Compares whether "Mono.Runtime" resolves against the embedded value at offset 252. The
        /// result depends on that value as much as on the runtime.
        /// </summary>
        private static bool IsMonoRuntime()
        {
            return (Type.GetType("Mono.Runtime") == null ? 1 : 0) == EmbeddedDataReader.ReadInt32(252);
        }

        /// <summary>
        /// Uses the metahost COM path only when the runtime major version reaches the embedded
        /// threshold and IsMonoRuntime returns false. Every other case falls through to
        /// VerifyStrongNameLegacy, and both paths get the same base64 token.
        /// </summary>
        internal static void VerifyStrongName()
        {
            string expectedToken = "TzgsIVyKLcI=";
            if (Environment.Version.Major >= EmbeddedDataReader.ReadInt32(256))
            {
                if (!IsMonoRuntime())
                {
                    // Returning here keeps the legacy check from also running after the COM path
                    // has passed.
                    MetaHostVerifier.VerifyStrongName(expectedToken);
                    return;
                }
            }
            VerifyStrongNameLegacy(expectedToken);
        }

        private class MetaHostVerifier
        {
            private static Guid strongNameClassId;
            private static Guid strongNameInterfaceId;
            private static Guid metaHostClassId;
            private static Guid metaHostInterfaceId;
            private static Guid runtimeInfoInterfaceId;

            [DllImport("mscoree.dll", EntryPoint = "CLRCreateInstance")]
            private static extern int CreateClrInstance(ref Guid classId, ref Guid interfaceId, ref IntPtr instance);

            public MetaHostVerifier()
            {
            }

            /// <summary>
            /// Each GUID takes eleven 4-byte slots, 44 bytes in all, so the offsets 372, 416, 460,
            /// 504 and 548 lie exactly 44 apart. An edit here must keep that spacing.
            /// </summary>
            static MetaHostVerifier()
            {
                strongNameClassId = ReadGuid(372);
                strongNameInterfaceId = ReadGuid(416);
                metaHostClassId = ReadGuid(460);
                metaHostInterfaceId = ReadGuid(504);
                runtimeInfoInterfaceId = ReadGuid(548);
            }

            /// <summary>
            /// Reads eleven Int32 slots 4 bytes apart and narrows each to its Guid field width: one
            /// uint, two ushorts and eight bytes. Any higher bits are dropped. Offset 372 reads
            /// slots 372 through 412.
            /// </summary>
            private static Guid ReadGuid(int offset)
            {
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

            /// <summary>
            /// Two stages: an optional comparison of the expected token with the executing
            /// assembly's public key token, then a signature check of the file on disk. Any
            /// exception inside the try is captured, and its message is appended to one final
            /// Exception that names the assembly.
            /// </summary>
            internal static void VerifyStrongName(string expectedToken)
            {
                bool verified = (byte)EmbeddedDataReader.ReadInt32(320) != 0;
                Exception failure = null;
                try
                {
                    // The token comparison runs only when the token is longer than the embedded
                    // minimum length, so a null token goes straight to the file check. Malformed
                    // base64 makes FromBase64String throw FormatException, which the catch records
                    // as a failure.
                    if (expectedToken != null && expectedToken.Length > EmbeddedDataReader.ReadInt32(324))
                    {
                        byte[] expected = Convert.FromBase64String(expectedToken);
                        if (expected != null)
                        {
                            byte[] actual = Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
                            // The start index and stride come from embedded data, so not every
                            // byte need be compared. An actual token shorter than the expected one
                            // throws IndexOutOfRangeException, which is caught like a mismatch.
                            for (int i = EmbeddedDataReader.ReadInt32(328); i < expected.Length; i += EmbeddedDataReader.ReadInt32(332))
                            {
                                if (expected[i] != actual[i])
                                {
                                    throw new Exception("Public Key mistmatch");
                                }
                            }
                        }
                    }
                    // Location is empty for an assembly loaded from a byte array, so there is no
                    // file to check. The outcome then rests only on the embedded value at 336.
                    string location = Assembly.GetExecutingAssembly().Location;
                    if (location == null || location.Length == 0)
                    {
                        verified = (byte)EmbeddedDataReader.ReadInt32(336) != 0;
                    }
                    else
                    {
                        verified = VerifyWithApi(location);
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
                // A false flag throws even when nothing was captured, so the message may carry no
                // inner detail.
                if (!verified)
                {
                    string message = "Strong name validation for the assembly '" + Assembly.GetExecutingAssembly().GetName().Name + "'  failed. Assembly not strong-named or is tampered. ";
                    if (failure != null)
                    {
                        message += failure.Message;
                    }
                    throw new Exception(message);
                }
            }

            private static bool VerifyWithApi(string filePath)
            {
                IRuntimeHostLocator metaHost = null;
                IRuntimeInfoProvider runtimeInfo = null;
                IStrongNameVerifier strongName = null;
                try
                {
                    IntPtr pointer = IntPtr.Zero;
                    int result = CreateClrInstance(ref metaHostClassId, ref metaHostInterfaceId, ref pointer);
                    if (result == 0 && pointer != IntPtr.Zero)
                    {
                        metaHost = Marshal.GetObjectForIUnknown(pointer) as IRuntimeHostLocator;
                        // Each raw pointer is wrapped in a runtime callable wrapper and then
                        // released, so the wrapper holds the only counted reference. The finally
                        // block frees the wrappers in reverse order of acquisition.
                        Marshal.Release(pointer);
                        string version = Environment.Version.ToString();
                        // The second Substring argument is a length, not an end index. It marks
                        // the last separator only when the start offset is zero.
                        version = string.Concat("v", version.Substring(EmbeddedDataReader.ReadInt32(340), version.LastIndexOf((char)EmbeddedDataReader.ReadInt32(344))));
                        // The pointer is reset before each call so that a failed call cannot leave
                        // an already released pointer looking valid.
                        pointer = IntPtr.Zero;
                        result = metaHost.GetRuntimeHost(version, ref runtimeInfoInterfaceId, out pointer);
                        if (result == 0 && pointer != IntPtr.Zero)
                        {
                            runtimeInfo = Marshal.GetObjectForIUnknown(pointer) as IRuntimeInfoProvider;
                            Marshal.Release(pointer);
                            pointer = IntPtr.Zero;
                            result = runtimeInfo.GetInterfaceForRuntime(ref strongNameClassId, ref strongNameInterfaceId, ref pointer);
                            if (result == 0 && pointer != IntPtr.Zero)
                            {
                                strongName = Marshal.GetObjectForIUnknown(pointer) as IStrongNameVerifier;
                                Marshal.Release(pointer);
                                byte wasVerified = (byte)EmbeddedDataReader.ReadInt32(348);
                                result = strongName.VerifyStrongNameSignature(filePath, (byte)EmbeddedDataReader.ReadInt32(352), ref wasVerified);
                                if (result != 0)
                                {
                                    // A failing HRESULT from the verify call yields the embedded
                                    // value at 364 instead of reading wasVerified.
                                    return EmbeddedDataReader.ReadInt32(364) != 0;
                                }
                                // Success needs both a zero HRESULT and a wasVerified byte that
                                // matches the embedded expectation.
                                return ((wasVerified == EmbeddedDataReader.ReadInt32(356)) ? 1 : 0) == EmbeddedDataReader.ReadInt32(360);
                            }
                        }
                    }
                }
                finally
                {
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
                // Reached only when some step failed to produce its interface.
                return EmbeddedDataReader.ReadInt32(368) != 0;
            }

            /// <summary>
            /// Placeholder members only hold vtable slots so that each named method sits at its
            /// native position. Removing, adding or reordering any member misroutes calls through
            /// these interfaces.
            /// </summary>
            [ComImport]
            [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            [Guid("BD39D1D2-BA2F-486a-89B0-B4B0CB466891")]
            private interface IRuntimeInfoProvider
            {
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Query01();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Query02();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Query03();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Query04();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Query05();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Query06();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetInterfaceForRuntime(ref Guid classId, ref Guid interfaceId, ref IntPtr instance);
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Query07();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Query08();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Query09();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Query10();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Query11();
            }

            [ComImport]
            [Guid("D332DB9E-B9B3-4125-8207-A14884F53216")]
            [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            private interface IRuntimeHostLocator
            {
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetRuntimeHost(string version, ref Guid interfaceId, out IntPtr runtime);
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReadFileVersion(string filePath, StringBuilder buffer, ref uint bufferLength);
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Locate01();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Locate02();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Locate03();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Locate04();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Locate05();
            }

            [ComImport]
            [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            [Guid("9FD93CCF-3280-4391-B3A9-96E1CDE77C8D")]
            private interface IStrongNameVerifier
            {
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Check01();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Check02();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Check03();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Check04();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Check05();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Check06();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Check07();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Check08();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Check09();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Check10();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Check11();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Check12();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Check13();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Check14();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Check15();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Check16();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Check17();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Check18();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Check19();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Check20();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int VerifyStrongNameSignature(string filePath, byte forceVerification, ref byte wasVerified);
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Check21();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Check22();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Check23();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Check24();
            }
        }
    }
}
