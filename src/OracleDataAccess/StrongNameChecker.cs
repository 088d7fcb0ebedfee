/*
 * Checks at run time that the executing assembly carries the expected strong-name signature and
 * throws an exception if it does not. VerifyStrongName is the entry point: it compares the
 * runtime's major version and the result of IsMonoRuntime against stored values, then picks either
 * NativeVerifier.VerifyStrongNameToken or VerifyStrongNameFallback. NativeVerifier first compares
 * the assembly's public key token with a Base64 token. It then obtains a strong-name COM object
 * through CLRCreateInstance, a meta-host, and runtime-info interfaces. Last, it asks that object
 * to verify the assembly file. Every threshold, index, flag and GUID component comes from
 * EmbeddedDataReader.ReadInt32 at fixed offsets.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace OracleDataAccess
{
    internal partial class StrongNameChecker
    {
        /// <summary>
        /// The bool parameters are marshalled as one-byte values (U1), and CharSet.Unicode passes
        /// the path as a wide string.
        /// </summary>
        [DllImport("mscoree.dll", EntryPoint = "StrongNameSignatureVerificationEx", CharSet = CharSet.Unicode)]
        internal static extern bool StrongNameSignatureVerificationEx(string filePath, [MarshalAs(UnmanagedType.U1)] bool forceVerification, [MarshalAs(UnmanagedType.U1)] ref bool wasVerified);

        public StrongNameChecker() {}

        /// <summary>
        /// Returns true when the 1/0 result of the Type.GetType("Mono.Runtime") null test equals
        /// the stored integer at offset 208, so what "true" means depends on that stored value.
        /// </summary>
        private static bool IsMonoRuntime() { return (Type.GetType("Mono.Runtime") == null ? 1 : 0) == EmbeddedDataReader.ReadInt32(208); }

        /// <summary>
        /// Throws on failure and returns normally on success. The native path is taken only when
        /// the runtime's major version reaches the stored threshold and IsMonoRuntime returns
        /// false. Every other case goes to VerifyStrongNameFallback with the same token.
        /// </summary>
        internal static void VerifyStrongName()
        {
            string publicKeyToken = "TzgsIVyKLcI=";
            if (System.Environment.Version.Major >= EmbeddedDataReader.ReadInt32(212))
            {
                if (!IsMonoRuntime())
                {
                    StrongNameChecker.NativeVerifier.VerifyStrongNameToken(publicKeyToken);
                    return;
                }
            }
            VerifyStrongNameFallback(publicKeyToken);
        }


        /// <summary>
        /// Holds the COM-based check. Its static GUID fields are filled once by the static
        /// constructor before any member runs, and VerifyAssemblySignature passes them by reference
        /// to the native calls.
        /// </summary>
        private class NativeVerifier
        {
            private static Guid strongNameClsid;
            private static Guid strongNameIid;
            private static Guid metaHostClsid;
            private static Guid metaHostIid;
            private static Guid runtimeInterfaceIid;

            [DllImport("mscoree.dll", EntryPoint = "CLRCreateInstance")]
            private static extern int CLRCreateInstance(ref Guid classId, ref Guid interfaceId, ref IntPtr instance);

            public NativeVerifier() { }

            /// <summary>
            /// Each Guid is built from eleven stored values cast to uint, two ushorts and eight
            /// bytes, matching the Guid(uint, ushort, ushort, byte×8) constructor. The offsets
            /// advance by 4 per value, so each GUID takes 44 bytes, from offset 328 up to 547.
            /// </summary>
            static NativeVerifier()
            {
                strongNameClsid = new Guid((uint)EmbeddedDataReader.ReadInt32(328), (ushort)EmbeddedDataReader.ReadInt32(332), (ushort)EmbeddedDataReader.ReadInt32(336), (byte)EmbeddedDataReader.ReadInt32(340), (byte)EmbeddedDataReader.ReadInt32(344), (byte)EmbeddedDataReader.ReadInt32(348), (byte)EmbeddedDataReader.ReadInt32(352), (byte)EmbeddedDataReader.ReadInt32(356), (byte)EmbeddedDataReader.ReadInt32(360), (byte)EmbeddedDataReader.ReadInt32(364), (byte)EmbeddedDataReader.ReadInt32(368));
                strongNameIid = new Guid((uint)EmbeddedDataReader.ReadInt32(372), (ushort)EmbeddedDataReader.ReadInt32(376), (ushort)EmbeddedDataReader.ReadInt32(380), (byte)EmbeddedDataReader.ReadInt32(384), (byte)EmbeddedDataReader.ReadInt32(388), (byte)EmbeddedDataReader.ReadInt32(392), (byte)EmbeddedDataReader.ReadInt32(396), (byte)EmbeddedDataReader.ReadInt32(400), (byte)EmbeddedDataReader.ReadInt32(404), (byte)EmbeddedDataReader.ReadInt32(408), (byte)EmbeddedDataReader.ReadInt32(412));
                metaHostClsid = new Guid((uint)EmbeddedDataReader.ReadInt32(416), (ushort)EmbeddedDataReader.ReadInt32(420), (ushort)EmbeddedDataReader.ReadInt32(424), (byte)EmbeddedDataReader.ReadInt32(428), (byte)EmbeddedDataReader.ReadInt32(432), (byte)EmbeddedDataReader.ReadInt32(436), (byte)EmbeddedDataReader.ReadInt32(440), (byte)EmbeddedDataReader.ReadInt32(444), (byte)EmbeddedDataReader.ReadInt32(448), (byte)EmbeddedDataReader.ReadInt32(452), (byte)EmbeddedDataReader.ReadInt32(456));
                metaHostIid = new Guid((uint)EmbeddedDataReader.ReadInt32(460), (ushort)EmbeddedDataReader.ReadInt32(464), (ushort)EmbeddedDataReader.ReadInt32(468), (byte)EmbeddedDataReader.ReadInt32(472), (byte)EmbeddedDataReader.ReadInt32(476), (byte)EmbeddedDataReader.ReadInt32(480), (byte)EmbeddedDataReader.ReadInt32(484), (byte)EmbeddedDataReader.ReadInt32(488), (byte)EmbeddedDataReader.ReadInt32(492), (byte)EmbeddedDataReader.ReadInt32(496), (byte)EmbeddedDataReader.ReadInt32(500));
                runtimeInterfaceIid = new Guid((uint)EmbeddedDataReader.ReadInt32(504), (ushort)EmbeddedDataReader.ReadInt32(508), (ushort)EmbeddedDataReader.ReadInt32(512), (byte)EmbeddedDataReader.ReadInt32(516), (byte)EmbeddedDataReader.ReadInt32(520), (byte)EmbeddedDataReader.ReadInt32(524), (byte)EmbeddedDataReader.ReadInt32(528), (byte)EmbeddedDataReader.ReadInt32(532), (byte)EmbeddedDataReader.ReadInt32(536), (byte)EmbeddedDataReader.ReadInt32(540), (byte)EmbeddedDataReader.ReadInt32(544));
            }

            /// <summary>
            /// Any exception thrown inside the try is caught and kept only for its message. The
            /// method throws only when verified ends up false, so a caught exception that leaves
            /// verified unchanged from its stored start value does not by itself cause a failure.
            /// </summary>
            internal static void VerifyStrongNameToken(string expectedToken)
            {
                // This is the result used if the token comparison throws before verified is
                // reassigned.
                bool verified = (byte)EmbeddedDataReader.ReadInt32(276) != 0;
                System.Exception error = null;
                try
                {
                    if (expectedToken != null)
                    {
                        // The byte comparison runs only when the token is longer than the stored
                        // length threshold. A shorter or null token skips straight to the file
                        // check.
                        if (expectedToken.Length > EmbeddedDataReader.ReadInt32(280))
                        {
                            byte[] expected = Convert.FromBase64String(expectedToken);
                            if (expected != null)
                            {
                                byte[] actual = System.Reflection.Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
                                // Compares the expected and actual token bytes at the indices
                                // produced by a stored start and step. For example, a start of 0
                                // and a step of 1 would compare every byte of the decoded token.
                                // The first difference throws, and the catch below records that
                                // error.
                                for (int index = EmbeddedDataReader.ReadInt32(284); index < expected.Length; index += EmbeddedDataReader.ReadInt32(288))
                                {
                                    if (expected[index] != actual[index])
                                    {
                                        throw new System.Exception("Public Key mistmatch");
                                    }
                                }
                            }
                        }
                    }
                    string location = System.Reflection.Assembly.GetExecutingAssembly().Location;
                    // Location is empty for an assembly loaded from memory rather than from a
                    // file. No path can then be checked, so verified takes a stored value instead
                    // of a native result.
                    if (location == null || location.Length == 0)
                    {
                        verified = (byte)EmbeddedDataReader.ReadInt32(292) != 0;
                    }
                    else
                    {
                        verified = VerifyAssemblySignature(location);
                        if (!verified)
                        {
                            // Thrown so the catch records a reason. verified is already false
                            // here, so the final check below throws with this message appended.
                            throw new System.Exception("Verification via API failed.");
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    error = ex;
                }
                // The final exception names the executing assembly and appends the caught error's
                // message when there is one.
                if (!verified)
                {
                    string message = "Strong name validation for the assembly '" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + "'  failed. Assembly not strong-named or is tampered. ";
                    if (error != null)
                    {
                        message += error.Message;
                    }
                    throw new System.Exception(message);
                }
            }

            /// <summary>
            /// Walks a chain of three COM objects: CLRCreateInstance gives a meta-host, GetRuntime
            /// gives runtime info for a version string, and GetInterface gives the strong-name
            /// verifier. Each step runs only if the previous HRESULT is 0 and the returned pointer
            /// is non-null. Any failed step falls through to the stored default at offset 158.
            /// </summary>
            private static bool VerifyAssemblySignature(string assemblyPath)
            {
                StrongNameChecker.NativeVerifier.IMetaHost metaHost = null;
                StrongNameChecker.NativeVerifier.IRuntimeInfo runtimeInfo = null;
                StrongNameChecker.NativeVerifier.IStrongNameVerifier strongName = null;
                try
                {
                    System.IntPtr pointer = IntPtr.Zero;
                    int hresult = CLRCreateInstance(ref metaHostClsid, ref metaHostIid, ref pointer);
                    if (hresult == 0)
                    {
                        if (pointer != System.IntPtr.Zero)
                        {
                            // GetObjectForIUnknown takes its own reference for the runtime
                            // callable wrapper, so Release drops the reference handed back by the
                            // native call. The wrapper itself is released in the finally block.
                            metaHost = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(pointer) as StrongNameChecker.NativeVerifier.IMetaHost;
                            System.Runtime.InteropServices.Marshal.Release(pointer);
                            string version = System.Environment.Version.ToString();
                            // Builds the version string passed to GetRuntime. It starts at a
                            // stored offset, its length is the position of the last occurrence of
                            // a stored character in Environment.Version's text, and it is prefixed
                            // with "v".
                            version = string.Concat("v", version.Substring(EmbeddedDataReader.ReadInt32(296), version.LastIndexOf((char)EmbeddedDataReader.ReadInt32(300))));
                            // pointer is reset before each out/ref call so a failed call cannot
                            // leave the previous, already released pointer looking valid.
                            pointer = System.IntPtr.Zero;
                            hresult = metaHost.GetRuntime(version, ref runtimeInterfaceIid, out pointer);
                            if (hresult == 0)
                            {
                                if (pointer != System.IntPtr.Zero)
                                {
                                    runtimeInfo = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(pointer) as StrongNameChecker.NativeVerifier.IRuntimeInfo;
                                    System.Runtime.InteropServices.Marshal.Release(pointer);
                                    pointer = System.IntPtr.Zero;
                                    hresult = runtimeInfo.GetInterface(ref strongNameClsid, ref strongNameIid, ref pointer);
                                    if (hresult == 0)
                                    {
                                        if (pointer != System.IntPtr.Zero)
                                        {
                                            strongName = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(pointer) as StrongNameChecker.NativeVerifier.IStrongNameVerifier;
                                            System.Runtime.InteropServices.Marshal.Release(pointer);
                                            // wasVerified starts from a stored byte and is passed
                                            // by reference, so the native call can overwrite it.
                                            // The force flag comes from offset 308.
                                            byte wasVerified = (byte)EmbeddedDataReader.ReadInt32(304);
                                            hresult = strongName.VerifyStrongNameSignature(assemblyPath, (byte)EmbeddedDataReader.ReadInt32(308), ref wasVerified);
                                            // A nonzero HRESULT returns the stored value at offset
                                            // 320 tested against zero. Otherwise wasVerified is
                                            // compared with the stored value at 312, and that 1/0
                                            // outcome is compared with the stored value at 316 to
                                            // give the result.
                                            return (hresult != 0 ? EmbeddedDataReader.ReadInt32(320) : ((wasVerified == EmbeddedDataReader.ReadInt32(312) ? 1 : 0) == EmbeddedDataReader.ReadInt32(316) ? 1 : 0)) != 0;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // Releases the wrappers in reverse order of acquisition, and this runs on both
                    // the return path and the exception path.
                    if (strongName != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(strongName); strongName = null; }
                    if (runtimeInfo != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(runtimeInfo); runtimeInfo = null; }
                    if (metaHost != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(metaHost); metaHost = null; }
                }
                return EmbeddedDataReader.ReadInt32(324) != 0;
            }

            /// <summary>
            /// PreserveSig makes each method return its HRESULT instead of throwing. The
            /// placeholder members exist only to fill vtable slots, so GetInterface is the seventh
            /// method after IUnknown. Adding, removing or reordering a member would shift the slot
            /// that gets called.
            /// </summary>
            [
              ComImport,
              Guid("BD39D1D2-BA2F-486a-89B0-B4B0CB466891"),
              InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
            ]
            private interface IRuntimeInfo
            {
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int RuntimeInfoOp01();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int RuntimeInfoOp02();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int RuntimeInfoOp03();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int RuntimeInfoOp04();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int RuntimeInfoOp05();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int RuntimeInfoOp06();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetInterface(ref Guid classId, ref Guid interfaceId, ref IntPtr instance);
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int RuntimeInfoOp08();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int RuntimeInfoOp09();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int RuntimeInfoOp10();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int RuntimeInfoOp11();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int RuntimeInfoOp12();
            }

            /// <summary>
            /// GetRuntime must stay first and GetRuntimeVersion second, because calls go by vtable
            /// position, not by name.
            /// </summary>
            [
              ComImport,
              InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
              Guid("D332DB9E-B9B3-4125-8207-A14884F53216")
            ]
            private interface IMetaHost
            {
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetRuntime(string version, ref Guid interfaceId, out IntPtr runtime);
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetRuntimeVersion(string filePath, StringBuilder buffer, ref uint bufferLength);
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int MetaHostOp03();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int MetaHostOp04();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int MetaHostOp05();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int MetaHostOp06();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int MetaHostOp07();
            }

            /// <summary>
            /// The twenty placeholders put VerifyStrongNameSignature in the twenty-first slot after
            /// IUnknown. Its byte parameters match the one-byte flags the native method uses.
            /// </summary>
            [
              ComImport,
              InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
              Guid("9FD93CCF-3280-4391-B3A9-96E1CDE77C8D")
            ]
            private interface IStrongNameVerifier
            {
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameOp01();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameOp02();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameOp03();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameOp04();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameOp05();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameOp06();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameOp07();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameOp08();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameOp09();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameOp10();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameOp11();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameOp12();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameOp13();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameOp14();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameOp15();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameOp16();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameOp17();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameOp18();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameOp19();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameOp20();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int VerifyStrongNameSignature(string filePath, byte forceVerification, ref byte wasVerified);
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameOp22();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameOp23();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameOp24();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameOp25();
            }

        }
    }
}
