/*
 * Checks that the running assembly carries an intact strong-name signature and throws an exception
 * if it does not. Verify picks one of two paths. On a runtime whose major version reaches a stored
 * threshold and that IsRunningOnMono does not flag, ClrMetaHost.VerifyPublicKeyToken compares the
 * assembly's public key token with an expected Base64 token and then asks the native runtime to
 * verify the signature through COM. Otherwise the check goes to VerifyWithStrongNameApi. The COM
 * path gets a meta-host from CLRCreateInstance, then a runtime-info object for the current runtime
 * version, then a strong-name object whose VerifySignature gives the result. Constants and
 * interface identifiers come from BinaryResourceReader.ReadInt32 by offset, so the outcome depends
 * on that table.
 */
namespace ConnectionManager.Services
{
    internal partial class StrongNameVerifier
    {
        /// <summary>
        /// Entry point into mscoree.dll. Both bool parameters are marshalled as UnmanagedType.U1, a
        /// one-byte boolean, instead of the default four-byte BOOL, so they must stay U1 to match
        /// the native signature.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("mscoree.dll", EntryPoint = "StrongNameSignatureVerificationEx",
            CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        internal static extern bool StrongNameSignatureVerificationEx(
            string filePath,
            [System.Runtime.InteropServices.MarshalAs(
                System.Runtime.InteropServices.UnmanagedType.U1)]
            bool forceVerification,
            [System.Runtime.InteropServices.MarshalAs(
                System.Runtime.InteropServices.UnmanagedType.U1)]
            ref bool wasVerified);
        public StrongNameVerifier()
        {
        }
        /// <summary>
        /// Tests whether the type named Mono.Runtime can be resolved, turns that into 1 when it is
        /// absent or 0 when present, and compares the result with a flag stored at offset 396. The
        /// method's return value therefore comes from that stored flag, not from the type lookup
        /// alone.
        /// </summary>
        static bool IsRunningOnMono()
        {
            return (System.Type.GetType("Mono.Runtime") == null ? 1 : 0) ==
                BinaryResourceReader.ReadInt32(396);
        }
        /// <summary>
        /// Entry point for the check, which throws on failure. The COM meta-host path is taken only
        /// when both conditions hold. In every other case, including a major version below the
        /// threshold at offset 400, the check falls through to VerifyWithStrongNameApi with the
        /// same token.
        /// </summary>
        internal static void Verify()
        {
            // Base64 form of the public key token that VerifyPublicKeyToken compares against the
            // running assembly's token. It must match the key the assembly is signed with.
            string expectedToken = "TzgsIVyKLcI=";
            if (System.Environment.Version.Major >= BinaryResourceReader.ReadInt32(400))
            {
                if (!IsRunningOnMono())
                {
                    StrongNameVerifier.ClrMetaHost.VerifyPublicKeyToken(
                        expectedToken);
                    // Returning here keeps the meta-host check and the strong-name API check from
                    // both running.
                    return;
                }
            }
            VerifyWithStrongNameApi(expectedToken);
        }
        /// <summary>
        /// Groups the COM-based verification: the CLRCreateInstance import, the five GUIDs it needs
        /// and the three COM interface declarations used to walk from meta-host to strong-name
        /// object.
        /// </summary>
        class ClrMetaHost
        {
            /// <summary>
            /// Native factory that fills instance with an interface pointer for the requested class
            /// and interface. A return of 0 means success, and the caller then owns one reference
            /// on the pointer.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("mscoree.dll", EntryPoint = "CLRCreateInstance")]
            static extern int CLRCreateInstance(
                ref System.Guid classId,
                ref System.Guid interfaceId,
                ref System.IntPtr instance);
            /// <summary>
            /// The five GUIDs are static fields so they can be passed by ref to the native calls,
            /// which take the identifiers by reference. The static constructor fills them before
            /// any of them is used.
            /// </summary>
            static System.Guid strongNameClassId;
            static System.Guid strongNameInterfaceId;
            static System.Guid metaHostClassId;
            static System.Guid metaHostInterfaceId;
            static System.Guid runtimeInfoInterfaceId;
            public ClrMetaHost()
            {
            }
            /// <summary>
            /// Builds each GUID from eleven table reads: one uint, two ushorts and eight bytes. The
            /// reads take consecutive offsets four apart, from 516 through 732. Changing an offset
            /// or the read order changes which COM class or interface is requested.
            /// </summary>
            static ClrMetaHost()
            {
                strongNameClassId = new System.Guid((uint)BinaryResourceReader.ReadInt32(516),
                    (ushort)BinaryResourceReader.ReadInt32(520), (ushort)BinaryResourceReader.ReadInt32(524),
                    (byte)BinaryResourceReader.ReadInt32(528), (byte)BinaryResourceReader.ReadInt32(532),
                    (byte)BinaryResourceReader.ReadInt32(536), (byte)BinaryResourceReader.ReadInt32(540),
                    (byte)BinaryResourceReader.ReadInt32(544), (byte)BinaryResourceReader.ReadInt32(548),
                    (byte)BinaryResourceReader.ReadInt32(552), (byte)BinaryResourceReader.ReadInt32(556));
                strongNameInterfaceId = new System.Guid((uint)BinaryResourceReader.ReadInt32(560),
                    (ushort)BinaryResourceReader.ReadInt32(564), (ushort)BinaryResourceReader.ReadInt32(568),
                    (byte)BinaryResourceReader.ReadInt32(572), (byte)BinaryResourceReader.ReadInt32(576),
                    (byte)BinaryResourceReader.ReadInt32(580), (byte)BinaryResourceReader.ReadInt32(584),
                    (byte)BinaryResourceReader.ReadInt32(588), (byte)BinaryResourceReader.ReadInt32(592),
                    (byte)BinaryResourceReader.ReadInt32(596), (byte)BinaryResourceReader.ReadInt32(600));
                metaHostClassId = new System.Guid((uint)BinaryResourceReader.ReadInt32(604),
                    (ushort)BinaryResourceReader.ReadInt32(608), (ushort)BinaryResourceReader.ReadInt32(612),
                    (byte)BinaryResourceReader.ReadInt32(616), (byte)BinaryResourceReader.ReadInt32(620),
                    (byte)BinaryResourceReader.ReadInt32(624), (byte)BinaryResourceReader.ReadInt32(628),
                    (byte)BinaryResourceReader.ReadInt32(632), (byte)BinaryResourceReader.ReadInt32(636),
                    (byte)BinaryResourceReader.ReadInt32(640), (byte)BinaryResourceReader.ReadInt32(644));
                metaHostInterfaceId = new System.Guid((uint)BinaryResourceReader.ReadInt32(648),
                    (ushort)BinaryResourceReader.ReadInt32(652), (ushort)BinaryResourceReader.ReadInt32(656),
                    (byte)BinaryResourceReader.ReadInt32(660), (byte)BinaryResourceReader.ReadInt32(664),
                    (byte)BinaryResourceReader.ReadInt32(668), (byte)BinaryResourceReader.ReadInt32(672),
                    (byte)BinaryResourceReader.ReadInt32(676), (byte)BinaryResourceReader.ReadInt32(680),
                    (byte)BinaryResourceReader.ReadInt32(684), (byte)BinaryResourceReader.ReadInt32(688));
                runtimeInfoInterfaceId = new System.Guid((uint)BinaryResourceReader.ReadInt32(692),
                    (ushort)BinaryResourceReader.ReadInt32(696), (ushort)BinaryResourceReader.ReadInt32(700),
                    (byte)BinaryResourceReader.ReadInt32(704), (byte)BinaryResourceReader.ReadInt32(708),
                    (byte)BinaryResourceReader.ReadInt32(712), (byte)BinaryResourceReader.ReadInt32(716),
                    (byte)BinaryResourceReader.ReadInt32(720), (byte)BinaryResourceReader.ReadInt32(724),
                    (byte)BinaryResourceReader.ReadInt32(728), (byte)BinaryResourceReader.ReadInt32(732));
            }
            /// <summary>
            /// Throws unless verification succeeds. Any exception raised inside the try is caught
            /// and kept in failure, and its message is appended to the final error. Whether an
            /// exception leads to that final throw depends on verified, which keeps its starting
            /// value from offset 464 when the exception fires before verified is reassigned.
            /// </summary>
            internal static void VerifyPublicKeyToken(string expectedToken)
            {
                bool verified = (byte)BinaryResourceReader.ReadInt32(464) != 0;
                System.Exception failure = null;
                try
                {
                    // The token comparison runs only for a non-null token longer than the length
                    // stored at offset 468. A shorter or null token skips straight to the
                    // signature check.
                    if (expectedToken != null)
                    {
                        if (expectedToken.Length > BinaryResourceReader.ReadInt32(468))
                        {
                            // A string that is not valid Base64 throws a FormatException here.
                            // That exception is caught below and reported in the final message.
                            byte[] expectedBytes = System.Convert.FromBase64String(expectedToken);
                            if (expectedBytes != null)
                            {
                                byte[] actualBytes =
                                    System.Reflection.Assembly.GetExecutingAssembly().GetName().
                                    GetPublicKeyToken();
                                // Compares the expected bytes with the assembly's actual public
                                // key token. The start index comes from offset 472 and the step
                                // from offset 476, so not every byte need be checked. The first
                                // mismatch throws, which jumps to the catch block and skips the
                                // native signature check.
                                for (int index = BinaryResourceReader.ReadInt32(472); index < expectedBytes.Length;
                                    index += BinaryResourceReader.ReadInt32(476))
                                {
                                    if (expectedBytes[index] != actualBytes[index]) throw new System.Exception(
                                        "Public Key mistmatch");
                                }
                            }
                        }
                    }
                    // Assembly.Location is empty when the assembly was loaded from bytes rather
                    // than a file. In that case there is no path to give the native verifier, so
                    // the result is taken from offset 480 instead.
                    string location = System.Reflection.Assembly.GetExecutingAssembly().Location;
                    if (location == null || location.Length == 0)
                    {
                        verified = (byte)BinaryResourceReader.ReadInt32(480) != 0;
                    }
                    else
                    {
                        // The native verifier needs a file path. A false result is turned into an
                        // exception so that its message is included in the final error.
                        verified = VerifyWithMetaHost(location);
                        if (!verified) throw new System.Exception(
                            "Verification via API failed.");
                    }
                }
                catch (System.Exception exception)
                {
                    failure = exception;
                }
                if (!verified)
                {
                    // The assembly name in the message comes from the running assembly's metadata.
                    // Any caught exception's message is appended to the end.
                    string message = "Strong name validation for the assembly '" +
                        System.Reflection.Assembly.GetExecutingAssembly().GetName().Name +
                        "'  failed. Assembly not strong-named or is tampered. ";
                    if (failure != null) message += failure.Message;
                    throw new System.Exception(message);
                }
            }
            /// <summary>
            /// Walks the COM chain one step at a time: meta-host, then runtime info, then
            /// strong-name object. Each step continues only when the HRESULT is 0 and the returned
            /// pointer is non-null. Any failed step leaves the nested ifs and ends at the fallback
            /// return after the finally block, which gives the value at offset 512. The finally
            /// block runs on both the inner return and the fallback.
            /// </summary>
            static bool VerifyWithMetaHost(string filePath)
            {
                IMetaHost metaHost = null;
                IRuntimeInfo runtimeInfo = null;
                IStrongNameVerifier strongName = null;
                try
                {
                    System.IntPtr pointer = System.IntPtr.Zero;
                    int result = CLRCreateInstance(
                        ref metaHostClassId,
                        ref metaHostInterfaceId, ref pointer);
                    if (result == 0)
                    {
                        if (pointer != System.IntPtr.Zero)
                        {
                            // GetObjectForIUnknown creates a runtime-callable wrapper that holds
                            // its own reference. The raw pointer's reference from the native call
                            // is released right after, so only the wrapper keeps the object alive.
                            metaHost = System.Runtime.InteropServices.Marshal.
                                GetObjectForIUnknown(pointer) as
                                StrongNameVerifier.ClrMetaHost.
                                IMetaHost;
                            System.Runtime.InteropServices.Marshal.Release(pointer);
                            // The runtime version string is cut with Substring, using a start from
                            // offset 484 and a length equal to the position of the last occurrence
                            // of a character from offset 488. The result is prefixed with "v" to
                            // form the version name passed to GetRuntime. GetRuntime fails with a
                            // non-zero HRESULT if no runtime matches that name.
                            string version = System.Environment.Version.ToString();
                            version =
                                "v" +
                                version.Substring(BinaryResourceReader.ReadInt32(484),
                                    version.LastIndexOf((char)BinaryResourceReader.ReadInt32(488)));
                            // The pointer is reset before reuse so that a call which returns
                            // success without writing a pointer is caught by the null check rather
                            // than reusing the stale, already released value.
                            pointer = System.IntPtr.Zero;
                            result = metaHost.GetRuntime(
                                version,
                                ref runtimeInfoInterfaceId,
                                out pointer);
                            if (result == 0)
                            {
                                if (pointer != System.IntPtr.Zero)
                                {
                                    runtimeInfo = System.Runtime.InteropServices.Marshal.
                                        GetObjectForIUnknown(pointer) as
                                        StrongNameVerifier.
                                        ClrMetaHost.
                                        IRuntimeInfo;
                                    System.Runtime.InteropServices.Marshal.Release(pointer);
                                    pointer = System.IntPtr.Zero;
                                    // Asks the runtime-info object for the strong-name
                                    // implementation using the class and interface GUIDs from the
                                    // static constructor.
                                    result = runtimeInfo.
                                        GetInterface(
                                        ref strongNameClassId,
                                        ref strongNameInterfaceId, ref pointer);
                                    if (result == 0)
                                    {
                                        if (pointer != System.IntPtr.Zero)
                                        {
                                            strongName = System.Runtime.InteropServices.Marshal.
                                                GetObjectForIUnknown(pointer) as
                                                StrongNameVerifier.
                                                ClrMetaHost.
                                                IStrongNameVerifier;
                                            System.Runtime.InteropServices.Marshal.Release(pointer);
                                            // wasVerified starts at the value from offset 492 and
                                            // is overwritten by the native call. The force flag
                                            // passed to the call comes from offset 496.
                                            byte wasVerified = (byte)BinaryResourceReader.ReadInt32(492);
                                            result = strongName.
                                                VerifySignature(
                                                filePath, (byte)BinaryResourceReader.ReadInt32(496), ref wasVerified);
                                            // A non-zero HRESULT makes the result depend only on
                                            // offset 508. On success, the method tests whether
                                            // wasVerified equals the value at offset 500, turns
                                            // that into 1 or 0, and returns true only when this
                                            // matches offset 504.
                                            return (result != 0 ?
                                                BinaryResourceReader.ReadInt32(508) :
                                                ((wasVerified == BinaryResourceReader.ReadInt32(500) ? 1 : 0) ==
                                                BinaryResourceReader.ReadInt32(504) ? 1 : 0)) != 0;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // Wrappers are released in reverse order of creation: strong-name object, then
                    // runtime info, then meta-host. A null check skips any step that was never
                    // reached.
                    if (strongName != null)
                    {
                        int remainingRefs = System.Runtime.InteropServices.Marshal.ReleaseComObject(strongName);
                        strongName = null;
                    }
                    if (runtimeInfo != null)
                    {
                        int remainingRefs = System.Runtime.InteropServices.Marshal.ReleaseComObject(runtimeInfo);
                        runtimeInfo = null;
                    }
                    if (metaHost != null)
                    {
                        int remainingRefs = System.Runtime.InteropServices.Marshal.ReleaseComObject(metaHost);
                        metaHost = null;
                    }
                }
                return BinaryResourceReader.ReadInt32(512) != 0;
            }
            /// <summary>
            /// COM interface declared through IUnknown. The runtime maps declared methods to vtable
            /// slots in declaration order after the IUnknown methods. The six SlotNN members before
            /// GetInterface put it in the seventh slot, and removing or reordering any of them
            /// would make the call land on a different native method.
            /// </summary>
            [System.Runtime.InteropServices.ComImport,
            System.Runtime.InteropServices.InterfaceType(
            System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown),
            System.Runtime.InteropServices.Guid("BD39D1D2-BA2F-486a-89B0-B4B0CB466891")]
            interface IRuntimeInfo
            {
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot01();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot02();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot03();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot04();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot05();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot06();
                /// <summary>
                /// PreserveSig keeps the raw HRESULT as the int return instead of turning failures
                /// into exceptions, so the caller can check it against 0.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int GetInterface(
                    ref System.Guid classId,
                    ref System.Guid interfaceId,
                    ref System.IntPtr instance);
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot07();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot08();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot09();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot10();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot11();
            }
            /// <summary>
            /// Only GetRuntime is called in this code. It must stay first so that it occupies the
            /// first slot after IUnknown, and the members after it keep the remaining vtable
            /// positions in order.
            /// </summary>
            [System.Runtime.InteropServices.ComImport, 
            System.Runtime.InteropServices.Guid("D332DB9E-B9B3-4125-8207-A14884F53216"), 
            System.Runtime.InteropServices.InterfaceType(
                System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
            interface IMetaHost
            {
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int GetRuntime(
                    string version,
                    ref System.Guid interfaceId,
                    out System.IntPtr runtime);
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int GetVersionFromFile(
                    string filePath,
                    System.Text.StringBuilder buffer,
                    ref uint bufferLength);
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int EnumerateInstalledRuntimes();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int EnumerateLoadedRuntimes();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int RequestRuntimeLoadedNotification();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int QueryLegacyV2RuntimeBinding();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int ExitProcess();
            }
            /// <summary>
            /// Twenty SlotNN members come before VerifySignature, which places it in the
            /// twenty-first vtable slot after IUnknown. The slots after it keep the rest of the
            /// layout in order.
            /// </summary>
            [System.Runtime.InteropServices.ComImport, 
            System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.
            ComInterfaceType.InterfaceIsIUnknown), 
            System.Runtime.InteropServices.Guid("9FD93CCF-3280-4391-B3A9-96E1CDE77C8D")]
            interface IStrongNameVerifier
            {
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot01();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot02();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot03();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot04();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot05();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot06();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot07();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot08();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot09();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot10();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot11();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot12();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot13();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot14();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot15();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot16();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot17();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot18();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot19();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot20();
                /// <summary>
                /// forceVerification and wasVerified are passed as single bytes so their size
                /// matches the native one-byte boolean. The int return is the HRESULT, which is 0
                /// on success.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int VerifySignature(
                    string filePath,
                    byte forceVerification,
                    ref byte wasVerified);
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot21();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot22();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot23();
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Slot24();
            }
        }
    }
}
