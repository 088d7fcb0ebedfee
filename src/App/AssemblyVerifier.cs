/*
 * Checks at run time that the executing assembly has a valid strong-name signature and the
 * expected public key token, and throws an exception when the check fails. EnsureStrongNamed picks
 * the path: when the runtime's major version reaches a stored threshold and IsMonoRuntime is
 * false, the nested ClrHostVerifier compares the token and then asks the CLR hosting COM
 * interfaces to verify the file; otherwise VerifyStrongNameFallback gets the same token. Nearly
 * every constant, including the five COM GUIDs, is read from CompressedResourceData.ReadInt32 at
 * fixed offsets, so the outcomes depend on that stored data.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace App
{
    internal partial class AssemblyVerifier
    {
        /// <summary>
        /// Both bool parameters are marshaled as single bytes, and pfWasVerified is passed by
        /// reference so the native call can write its flag back.
        /// </summary>
        [DllImport("mscoree.dll", EntryPoint = "StrongNameSignatureVerificationEx", CharSet = CharSet.Unicode)]
        internal static extern bool StrongNameSignatureVerificationEx(string pwzFilePath, [MarshalAs(UnmanagedType.U1)] bool fForceVerification, [MarshalAs(UnmanagedType.U1)] ref bool pfWasVerified);

        /// <summary>
        /// Compares 1 when the type Mono.Runtime cannot be found (0 when it can) with the integer
        /// at offset 392, so the result depends on that stored value and not on the lookup alone.
        /// </summary>
        private static bool IsMonoRuntime()
        {
            return (null == Type.GetType("Mono.Runtime") ? 1 : 0) == CompressedResourceData.ReadInt32(392);
        }

        /// <summary>
        /// Returns nothing: success means returning normally, and failure shows up as an exception
        /// from whichever verifier runs.
        /// </summary>
        internal static void EnsureStrongNamed()
        {
            // Base64 text of the expected public key token; EnsureStrongNamedEntry decodes it and
            // compares it byte by byte with the running assembly's token.
            string publicKeyToken = "TzgsIVyKLcI=";

            // Only runtimes whose major version is at or above the threshold stored at offset 396
            // can take the hosting-interface path; all others drop through to the fallback.
            if (Environment.Version.Major >= CompressedResourceData.ReadInt32(396))
            {
                if (!IsMonoRuntime())
                {
                    ClrHostVerifier.EnsureStrongNamedEntry(publicKeyToken);
                    return;
                }
            }

            VerifyStrongNameFallback(publicKeyToken);
        }

        /// <summary>
        /// The static constructor fills the identifiers, EnsureStrongNamedEntry checks the token
        /// and hands the file path to VerifyThroughClrHost, and the private interfaces describe the
        /// vtables that path calls.
        /// </summary>
        private class ClrHostVerifier
        {
            /// <summary>
            /// The GUIDs are passed by ref into native calls, so they are static fields rather than
            /// constants; the static constructor sets them before any member of this class runs.
            /// </summary>
            private static Guid strongNameClassId;
            private static Guid strongNameInterfaceId;
            private static Guid metaHostClassId;
            private static Guid metaHostInterfaceId;
            private static Guid runtimeInfoInterfaceId;

            [DllImport("mscoree.dll", EntryPoint = "CLRCreateInstance")]
            private static extern int CreateClrInstance(ref Guid classId, ref Guid interfaceId, ref IntPtr instance);

            /// <summary>
            /// Each GUID takes eleven consecutive 4-byte entries (one uint, two ushorts and eight
            /// bytes), matching the Guid constructor's parameters; the five GUIDs cover offsets 512
            /// through 728 with no gaps.
            /// </summary>
            static ClrHostVerifier()
            {
                strongNameClassId = new Guid(
                    (uint)CompressedResourceData.ReadInt32(512), (ushort)CompressedResourceData.ReadInt32(516), (ushort)CompressedResourceData.ReadInt32(520),
                    (byte)CompressedResourceData.ReadInt32(524), (byte)CompressedResourceData.ReadInt32(528), (byte)CompressedResourceData.ReadInt32(532), (byte)CompressedResourceData.ReadInt32(536),
                    (byte)CompressedResourceData.ReadInt32(540), (byte)CompressedResourceData.ReadInt32(544), (byte)CompressedResourceData.ReadInt32(548), (byte)CompressedResourceData.ReadInt32(552));
                strongNameInterfaceId = new Guid(
                    (uint)CompressedResourceData.ReadInt32(556), (ushort)CompressedResourceData.ReadInt32(560), (ushort)CompressedResourceData.ReadInt32(564),
                    (byte)CompressedResourceData.ReadInt32(568), (byte)CompressedResourceData.ReadInt32(572), (byte)CompressedResourceData.ReadInt32(576), (byte)CompressedResourceData.ReadInt32(580),
                    (byte)CompressedResourceData.ReadInt32(584), (byte)CompressedResourceData.ReadInt32(588), (byte)CompressedResourceData.ReadInt32(592), (byte)CompressedResourceData.ReadInt32(596));
                metaHostClassId = new Guid(
                    (uint)CompressedResourceData.ReadInt32(600), (ushort)CompressedResourceData.ReadInt32(604), (ushort)CompressedResourceData.ReadInt32(608),
                    (byte)CompressedResourceData.ReadInt32(612), (byte)CompressedResourceData.ReadInt32(616), (byte)CompressedResourceData.ReadInt32(620), (byte)CompressedResourceData.ReadInt32(624),
                    (byte)CompressedResourceData.ReadInt32(628), (byte)CompressedResourceData.ReadInt32(632), (byte)CompressedResourceData.ReadInt32(636), (byte)CompressedResourceData.ReadInt32(640));
                metaHostInterfaceId = new Guid(
                    (uint)CompressedResourceData.ReadInt32(644), (ushort)CompressedResourceData.ReadInt32(648), (ushort)CompressedResourceData.ReadInt32(652),
                    (byte)CompressedResourceData.ReadInt32(656), (byte)CompressedResourceData.ReadInt32(660), (byte)CompressedResourceData.ReadInt32(664), (byte)CompressedResourceData.ReadInt32(668),
                    (byte)CompressedResourceData.ReadInt32(672), (byte)CompressedResourceData.ReadInt32(676), (byte)CompressedResourceData.ReadInt32(680), (byte)CompressedResourceData.ReadInt32(684));
                runtimeInfoInterfaceId = new Guid(
                    (uint)CompressedResourceData.ReadInt32(688), (ushort)CompressedResourceData.ReadInt32(692), (ushort)CompressedResourceData.ReadInt32(696),
                    (byte)CompressedResourceData.ReadInt32(700), (byte)CompressedResourceData.ReadInt32(704), (byte)CompressedResourceData.ReadInt32(708), (byte)CompressedResourceData.ReadInt32(712),
                    (byte)CompressedResourceData.ReadInt32(716), (byte)CompressedResourceData.ReadInt32(720), (byte)CompressedResourceData.ReadInt32(724), (byte)CompressedResourceData.ReadInt32(728));
            }

            /// <summary>
            /// Either returns normally or throws a single exception whose message names the
            /// assembly and appends any captured failure message.
            /// </summary>
            internal static void EnsureStrongNamedEntry(string strPublicKey)
            {
                // If an exception occurs before verified is reassigned, for example during the
                // token comparison, this initial stored value alone decides whether the final
                // throw happens.
                bool verified = (byte)CompressedResourceData.ReadInt32(460) != 0;
                Exception failure = null;

                try
                {
                    // The token comparison runs only when a key string is supplied and is longer
                    // than the stored minimum at offset 464.
                    if (strPublicKey != null && strPublicKey.Length > CompressedResourceData.ReadInt32(464))
                    {
                        // Only re-validate the public key if the signed assembly has been configured with one.
                        byte[] expectedToken = Convert.FromBase64String(strPublicKey);

                        if (expectedToken != null)
                        {
                            byte[] actualToken = System.Reflection.Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();

                            // The start index and step come from offsets 468 and 472, and the loop
                            // is bounded by the expected token's length, so a shorter actual token
                            // raises an index exception that the catch below records.
                            for (int index = CompressedResourceData.ReadInt32(468); index < expectedToken.Length; index += CompressedResourceData.ReadInt32(472))
                            {
                                if (expectedToken[index] != actualToken[index])
                                {
                                    throw new System.Exception("Public Key mistmatch");
                                }
                            }
                        }
                    }

                    // Location is empty for an assembly loaded from a byte array, and then there
                    // is no file path to hand to the native verifier.
                    string location = Assembly.GetExecutingAssembly().Location;

                    if (location == null || location.Length == 0)
                    {
                        // With no file, verified takes the stored byte at offset 476 instead of a
                        // native result.
                        verified = (byte)CompressedResourceData.ReadInt32(476) != 0;
                    }
                    else
                    {
                        // A false result is turned into an exception so that a message is attached
                        // to the final error.
                        verified = VerifyThroughClrHost(location);

                        if (!verified)
                        {
                            throw new System.Exception("Verification via API failed.");
                        }
                    }
                }
                catch (Exception e)
                {
                    // The exception is kept only to be folded into the single exception thrown
                    // below when verified is false; if verified is already true, it is discarded.
                    failure = e;
                }

                if (!verified)
                {
                    string message = "Strong name validation for the assembly '" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + "'  failed. Assembly not strong-named or is tampered. ";

                    if (failure != null)
                    {
                        message += failure.Message;
                    }

                    throw new System.Exception(message);
                }
            }

            /// <summary>
            /// Walks the hosting chain: CLRCreateInstance yields the meta host,
            /// GetInterfaceForVersion yields a runtime object for the current version,
            /// CreateInterface on that yields the verifier, and VerifyStrongName checks the file. A
            /// nonzero HRESULT or a null pointer at any step skips to the stored default at offset
            /// 508.
            /// </summary>
            private static bool VerifyThroughClrHost(string assemblyPath)
            {
                IClrMetaHost metaHost = null;
                IClrHostFactory hostFactory = null;
                IStrongNameVerifier strongNameVerifier = null;

                try
                {
                    IntPtr pointer = IntPtr.Zero;
                    int hresult = CreateClrInstance(ref metaHostClassId, ref metaHostInterfaceId, ref pointer);

                    if (hresult == 0 && pointer != IntPtr.Zero)
                    {
                        metaHost = Marshal.GetObjectForIUnknown(pointer) as IClrMetaHost;
                        // GetObjectForIUnknown takes its own reference for the wrapper, so the raw
                        // reference from the native call is released here to keep the count
                        // balanced; the same pattern repeats for each later pointer.
                        Marshal.Release(pointer);

                        string version = Environment.Version.ToString();
                        // Substring's second argument is a length: the text kept starts at the
                        // index stored at offset 480 and is as long as the position of the last
                        // occurrence of the character whose code is at offset 484. That text,
                        // prefixed with v, is the runtime version requested.
                        version = "v" + version.Substring(CompressedResourceData.ReadInt32(480), version.LastIndexOf((char)CompressedResourceData.ReadInt32(484)));

                        pointer = IntPtr.Zero;
                        hresult = metaHost.GetInterfaceForVersion(version, ref runtimeInfoInterfaceId, out pointer);

                        if (hresult == 0)
                        {
                            if (pointer != IntPtr.Zero)
                            {
                                hostFactory = Marshal.GetObjectForIUnknown(pointer) as IClrHostFactory;
                                Marshal.Release(pointer);

                                pointer = IntPtr.Zero;
                                hresult = hostFactory.CreateInterface(ref strongNameClassId, ref strongNameInterfaceId, ref pointer);

                                if (hresult == 0)
                                {
                                    if (pointer != IntPtr.Zero)
                                    {
                                        strongNameVerifier = Marshal.GetObjectForIUnknown(pointer) as IStrongNameVerifier;
                                        Marshal.Release(pointer);

                                        // wasVerified is seeded from offset 488 and overwritten by
                                        // the native call; the force flag comes from offset 492.
                                        byte wasVerified = (byte)CompressedResourceData.ReadInt32(488);
                                        hresult = strongNameVerifier.VerifyStrongName(assemblyPath, (byte)CompressedResourceData.ReadInt32(492), ref wasVerified);

                                        // A failed HRESULT returns the stored value at offset 504.
                                        // Otherwise, wasVerified equal to the value at 496 gives 1
                                        // and any other value gives 0, and the method returns true
                                        // when that result matches the value at 500.
                                        return (hresult != 0 ? CompressedResourceData.ReadInt32(504) : ((wasVerified == CompressedResourceData.ReadInt32(496) ? 1 : 0) == CompressedResourceData.ReadInt32(500) ? 1 : 0)) != 0;
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // Releases the wrappers in the reverse order of creation whether the method
                    // returned, fell through or threw; the null checks cover chains that stopped
                    // early.
                    if (strongNameVerifier != null)
                    {
                        Marshal.ReleaseComObject(strongNameVerifier);
                        strongNameVerifier = null;
                    }

                    if (hostFactory != null)
                    {
                        Marshal.ReleaseComObject(hostFactory);
                        hostFactory = null;
                    }

                    if (metaHost != null)
                    {
                        Marshal.ReleaseComObject(metaHost);
                        metaHost = null;
                    }
                }

                // Reached only when some step returned a nonzero HRESULT or a null pointer.
                return CompressedResourceData.ReadInt32(508) != 0;
            }

            /// <summary>
            /// PreserveSig makes each method return the raw HRESULT instead of throwing, and the
            /// caller compares it against zero. Declaration order sets each method's vtable slot
            /// after the three IUnknown methods, so the reserved placeholders keep the called
            /// methods at their positions.
            /// </summary>
            [ComImport]
            [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            [Guid("D332DB9E-B9B3-4125-8207-A14884F53216")]
            private interface IClrMetaHost
            {
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetInterfaceForVersion(string version, ref Guid interfaceId, out IntPtr instance);

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetVersionString(string filePath, StringBuilder buffer, ref uint bufferLength);

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot01();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot02();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot03();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot04();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot05();
            }

            /// <summary>
            /// Six placeholders put CreateInterface in the seventh slot after IUnknown.
            /// </summary>
            [ComImport]
            [Guid("BD39D1D2-BA2F-486a-89B0-B4B0CB466891")]
            [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            private interface IClrHostFactory
            {
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot01();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot02();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot03();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot04();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot05();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot06();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int CreateInterface(ref Guid classId, ref Guid interfaceId, ref IntPtr instance);

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot07();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot08();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot09();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot10();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot11();
            }

            /// <summary>
            /// Twenty placeholders put VerifyStrongName in the twenty-first slot; removing or
            /// reordering any of them would call a different native method.
            /// </summary>
            [ComImport]
            [Guid("9FD93CCF-3280-4391-B3A9-96E1CDE77C8D")]
            [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            private interface IStrongNameVerifier
            {
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot01();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot02();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot03();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot04();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot05();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot06();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot07();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot08();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot09();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot10();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot11();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot12();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot13();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot14();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot15();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot16();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot17();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot18();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot19();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot20();

                /// <summary>
                /// forceVerification and wasVerified are single bytes on the native side, which is
                /// why they are declared as byte rather than bool.
                /// </summary>
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int VerifyStrongName(string filePath, byte forceVerification, ref byte wasVerified);

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot21();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot22();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot23();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot24();
            }
        }
    }
}
