#pragma warning disable 1591

namespace AntiDebug
{
    
    internal partial class StrongNameValidator
    {
        
        /// <summary>
        /// U1 marshals each bool as a single byte to match the native one-byte boolean. A four-byte
        /// BOOL would misread wasVerified.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("mscoree.dll", EntryPoint="StrongNameSignatureVerificationEx", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
        internal static extern bool StrongNameSignatureVerificationEx(string filePath, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool forceVerification, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] ref bool wasVerified);
        
        private static bool IsMonoRuntime()
        {
            // The result depends on the blob value at 533. The comparison inverts or keeps the
            // "Mono.Runtime type is absent" flag depending on whether that value is 1 or 0.
            return (System.Type.GetType("Mono.Runtime") == null ? 1 : 0) 
                        == EmbeddedBlob.ReadInt32(533);
        }
        
        internal static void VerifyAssemblyStrongName()
        {
            string publicKeyToken = "TzgsIVyKLcI=";
            // The ClrVerifier path runs only when the runtime's major version reaches the blob
            // value at 537 and IsMonoRuntime returns false. Otherwise the token goes to
            // c15df46cc8385cd1784ad9f3140bcc3ae.
            if ((System.Environment.Version.Major >= EmbeddedBlob.ReadInt32(537)))
            {
                if ((false == IsMonoRuntime()))
                {
                    StrongNameValidator.ClrVerifier.VerifyStrongName(publicKeyToken);
                    return;
                }
            }
            c15df46cc8385cd1784ad9f3140bcc3ae(publicKeyToken);
        }
        
        private class ClrVerifier
        {
            private static System.Guid strongNameClassId;
            private static System.Guid strongNameInterfaceId;
            private static System.Guid metaHostClassId;
            private static System.Guid metaHostInterfaceId;
            private static System.Guid runtimeInfoInterfaceId;
            
            [System.Runtime.InteropServices.DllImportAttribute("mscoree.dll", EntryPoint="CLRCreateInstance")]
            private static extern int CreateClrInstance(ref System.Guid classId, ref System.Guid interfaceId, ref System.IntPtr instance);
            
            /// <summary>
            /// These Guids are fields because CLRCreateInstance and GetInterface take them by ref.
            /// </summary>
            static ClrVerifier()
            {
                // Each Guid takes 11 values read 4 bytes apart, so one Guid spans 44 bytes. For
                // example, 653 + 11 * 4 = 697, where the next Guid starts. The casts keep only the
                // low bits of each int that fit the field width.
                strongNameClassId = new System.Guid(((uint)(EmbeddedBlob.ReadInt32(653))), ((ushort)(EmbeddedBlob.ReadInt32(657))), ((ushort)(EmbeddedBlob.ReadInt32(661))), ((byte)(EmbeddedBlob.ReadInt32(665))), ((byte)(EmbeddedBlob.ReadInt32(669))), ((byte)(EmbeddedBlob.ReadInt32(673))), ((byte)(EmbeddedBlob.ReadInt32(677))), ((byte)(EmbeddedBlob.ReadInt32(681))), ((byte)(EmbeddedBlob.ReadInt32(685))), ((byte)(EmbeddedBlob.ReadInt32(689))), ((byte)(EmbeddedBlob.ReadInt32(693))));
                strongNameInterfaceId = new System.Guid(((uint)(EmbeddedBlob.ReadInt32(697))), ((ushort)(EmbeddedBlob.ReadInt32(701))), ((ushort)(EmbeddedBlob.ReadInt32(705))), ((byte)(EmbeddedBlob.ReadInt32(709))), ((byte)(EmbeddedBlob.ReadInt32(713))), ((byte)(EmbeddedBlob.ReadInt32(717))), ((byte)(EmbeddedBlob.ReadInt32(721))), ((byte)(EmbeddedBlob.ReadInt32(725))), ((byte)(EmbeddedBlob.ReadInt32(729))), ((byte)(EmbeddedBlob.ReadInt32(733))), ((byte)(EmbeddedBlob.ReadInt32(737))));
                metaHostClassId = new System.Guid(((uint)(EmbeddedBlob.ReadInt32(741))), ((ushort)(EmbeddedBlob.ReadInt32(745))), ((ushort)(EmbeddedBlob.ReadInt32(749))), ((byte)(EmbeddedBlob.ReadInt32(753))), ((byte)(EmbeddedBlob.ReadInt32(757))), ((byte)(EmbeddedBlob.ReadInt32(761))), ((byte)(EmbeddedBlob.ReadInt32(765))), ((byte)(EmbeddedBlob.ReadInt32(769))), ((byte)(EmbeddedBlob.ReadInt32(773))), ((byte)(EmbeddedBlob.ReadInt32(777))), ((byte)(EmbeddedBlob.ReadInt32(781))));
                metaHostInterfaceId = new System.Guid(((uint)(EmbeddedBlob.ReadInt32(785))), ((ushort)(EmbeddedBlob.ReadInt32(789))), ((ushort)(EmbeddedBlob.ReadInt32(793))), ((byte)(EmbeddedBlob.ReadInt32(797))), ((byte)(EmbeddedBlob.ReadInt32(801))), ((byte)(EmbeddedBlob.ReadInt32(805))), ((byte)(EmbeddedBlob.ReadInt32(809))), ((byte)(EmbeddedBlob.ReadInt32(813))), ((byte)(EmbeddedBlob.ReadInt32(817))), ((byte)(EmbeddedBlob.ReadInt32(821))), ((byte)(EmbeddedBlob.ReadInt32(825))));
                runtimeInfoInterfaceId = new System.Guid(((uint)(EmbeddedBlob.ReadInt32(829))), ((ushort)(EmbeddedBlob.ReadInt32(833))), ((ushort)(EmbeddedBlob.ReadInt32(837))), ((byte)(EmbeddedBlob.ReadInt32(841))), ((byte)(EmbeddedBlob.ReadInt32(845))), ((byte)(EmbeddedBlob.ReadInt32(849))), ((byte)(EmbeddedBlob.ReadInt32(853))), ((byte)(EmbeddedBlob.ReadInt32(857))), ((byte)(EmbeddedBlob.ReadInt32(861))), ((byte)(EmbeddedBlob.ReadInt32(865))), ((byte)(EmbeddedBlob.ReadInt32(869))));
            }
            
            internal static void VerifyStrongName(string expectedToken)
            {
                // If an exception is thrown before isValid is reassigned, it keeps this initial
                // value, and the outcome depends on the blob value at 601.
                bool isValid = ((byte)(EmbeddedBlob.ReadInt32(601)) != 0);
                System.Exception failure = null;
                try {
                    if ((expectedToken != null))
                    {
                        // The token is checked only when its length exceeds the blob threshold. A
                        // null token or a shorter one skips straight to the file check.
                        if ((expectedToken.Length > EmbeddedBlob.ReadInt32(605)))
                        {
                            // Invalid base64 throws FormatException. The catch records it, and its
                            // message is appended to the final error.
                            byte[] expectedBytes = System.Convert.FromBase64String(expectedToken);
                            if ((expectedBytes != null))
                            {
                                byte[] actualBytes = System.Reflection.Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
                                for (int index = EmbeddedBlob.ReadInt32(609); (index < expectedBytes.Length); index += EmbeddedBlob.ReadInt32(613))
                                {
                                    // If the assembly's token is shorter than the expected bytes,
                                    // indexing throws IndexOutOfRangeException. The catch records
                                    // it the same way as a mismatch.
                                    if ((expectedBytes[index] != actualBytes[index]))
                                    {
                                        throw new System.Exception("Public Key mistmatch");
                                    }
                                }
                            }
                        }
                    }
                    // An assembly loaded from bytes has an empty Location, so there is no file to
                    // verify. In that case isValid comes from the blob value at 617.
                    string location = System.Reflection.Assembly.GetExecutingAssembly().Location;
                    if (((location == null) 
                                || (location.Length == 0)))
                    {
                        isValid = ((byte)(EmbeddedBlob.ReadInt32(617)) != 0);
                    }
                    else
                    {
                        isValid = VerifyWithClrApi(location);
                        if ((false == isValid))
                        {
                            throw new System.Exception("Verification via API failed.");
                        }
                    }
                }
                catch (System.Exception ex) {
                    failure = ex;
                }
                // A caught exception is reported only when isValid is false; when isValid is true,
                // the exception is dropped and nothing is thrown.
                if ((false == isValid))
                {
                    string message = ("Strong name validation for the assembly '" 
                                + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name 
                                + "'  failed. Assembly not strong-named or is tampered. ");
                    if ((failure != null))
                    {
                        // The recorded exception's message is appended so the cause of the failure
                        // stays visible in the single exception thrown.
                        message = (message + failure.Message);
                    }
                    throw new System.Exception(message);
                }
            }
            
            private static bool VerifyWithClrApi(string assemblyPath)
            {
                IRuntimeInfoProvider metaHost = null;
                IStrongNameService runtimeInfo = null;
                IVerificationService strongName = null;
                try {
                    System.IntPtr pointer = System.IntPtr.Zero;
                    int result = CreateClrInstance(ref metaHostClassId, ref metaHostInterfaceId, ref pointer);
                    if ((result == 0))
                    {
                        if ((pointer != System.IntPtr.Zero))
                        {
                            // If the returned object does not implement the interface, the as cast
                            // yields null, and the next call throws NullReferenceException inside
                            // VerifyStrongName's try.
                            metaHost = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(pointer) as StrongNameValidator.ClrVerifier.IRuntimeInfoProvider;
                            // GetObjectForIUnknown takes its own reference on the wrapper, so the
                            // reference returned by the native call is dropped here. Without this
                            // the native object leaks one reference.
                            System.Runtime.InteropServices.Marshal.Release(pointer);
                            string version = System.Environment.Version.ToString();
                            // The runtime version string is cut at the last occurrence of a
                            // character read from the blob, and "v" is put in front to build the
                            // name for GetRuntime. If that character is absent, LastIndexOf
                            // returns -1 and Substring throws ArgumentOutOfRangeException.
                            // VerifyStrongName's catch records that exception.
                            version = ("v" + version.Substring(EmbeddedBlob.ReadInt32(621), version.LastIndexOf((char)(EmbeddedBlob.ReadInt32(625)))));
                            // The pointer is cleared before each native call so a zero check never
                            // sees the previous object's pointer.
                            pointer = System.IntPtr.Zero;
                            result = metaHost.GetRuntime(version, ref runtimeInfoInterfaceId, out pointer);
                            if ((result == 0))
                            {
                                if ((pointer != System.IntPtr.Zero))
                                {
                                    runtimeInfo = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(pointer) as StrongNameValidator.ClrVerifier.IStrongNameService;
                                    System.Runtime.InteropServices.Marshal.Release(pointer);
                                    pointer = System.IntPtr.Zero;
                                    result = runtimeInfo.GetInterface(ref strongNameClassId, ref strongNameInterfaceId, ref pointer);
                                    if ((result == 0))
                                    {
                                        if ((pointer != System.IntPtr.Zero))
                                        {
                                            strongName = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(pointer) as StrongNameValidator.ClrVerifier.IVerificationService;
                                            System.Runtime.InteropServices.Marshal.Release(pointer);
                                            byte wasVerified = ((byte)(EmbeddedBlob.ReadInt32(629)));
                                            result = strongName.StrongNameSignatureVerificationEx(assemblyPath, ((byte)(EmbeddedBlob.ReadInt32(633))), ref wasVerified);
                                            if ((result != 0))
                                            {
                                                // A failing HRESULT from the verification call
                                                // itself gives the blob value at 645, not the
                                                // wasVerified flag.
                                                return (EmbeddedBlob.ReadInt32(645) != 0);
                                            }
                                            // wasVerified is compared with the blob value at 637,
                                            // and that comparison is then checked against the blob
                                            // value at 641.
                                            return ((wasVerified == EmbeddedBlob.ReadInt32(637) ? 1 : 0) 
                                                        == EmbeddedBlob.ReadInt32(641));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                finally {
                    if ((strongName != null))
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(strongName);
                        strongName = null;
                    }
                    if ((runtimeInfo != null))
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(runtimeInfo);
                        runtimeInfo = null;
                    }
                    if ((metaHost != null))
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(metaHost);
                        metaHost = null;
                    }
                }
                // Any failed HRESULT or null pointer along the chain ends here, with the blob
                // value at 649 as the result.
                return (EmbeddedBlob.ReadInt32(649) != 0);
            }
            
            private class EmptyState
            {
            }
            
            /// <summary>
            /// Slots follow declaration order, so GetInterface must stay the seventh method. The
            /// parameterless entries only keep the slots in place.
            /// </summary>
            [System.Runtime.InteropServices.ComImportAttribute()]
            [System.Runtime.InteropServices.GuidAttribute("BD39D1D2-BA2F-486a-89B0-B4B0CB466891")]
            [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
            private interface IStrongNameService
            {
                /// <summary>
                /// PreserveSig makes each method return its HRESULT instead of throwing, which is
                /// why every result is checked against 0.
                /// </summary>
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int GetVersionString();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int GetRuntimeDirectory();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int IsLoaded();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int LoadErrorString();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int LoadLibrary();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int GetProcAddress();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int GetInterface(ref System.Guid classId, ref System.Guid interfaceId, ref System.IntPtr instance);
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int IsLoadable();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int SetDefaultStartupFlags();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int GetDefaultStartupFlags();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int BindAsLegacyV2Runtime();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int IsStarted();
            }
            
            /// <summary>
            /// GetRuntime has to stay the first method after IUnknown, because it is called by slot
            /// position.
            /// </summary>
            [System.Runtime.InteropServices.ComImportAttribute()]
            [System.Runtime.InteropServices.GuidAttribute("D332DB9E-B9B3-4125-8207-A14884F53216")]
            [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
            private interface IRuntimeInfoProvider
            {
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int GetRuntime(string version, ref System.Guid interfaceId, out System.IntPtr runtime);
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int GetVersionFromFile(string filePath, System.Text.StringBuilder buffer, ref uint bufferLength);
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int EnumerateInstalledRuntimes();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int EnumerateLoadedRuntimes();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int RequestRuntimeLoaded();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int QueryLegacyV2RuntimeBinding();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int ExitProcess();
            }
            
            /// <summary>
            /// Native callers reach these methods by vtable slot, not by name, so the declaration
            /// order must stay as it is. StrongNameSignatureVerificationEx is the 21st method after
            /// the three IUnknown slots. The parameterless methods only hold earlier slots and must
            /// never be called.
            /// </summary>
            [System.Runtime.InteropServices.ComImportAttribute()]
            [System.Runtime.InteropServices.GuidAttribute("9FD93CCF-3280-4391-B3A9-96E1CDE77C8D")]
            [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
            private interface IVerificationService
            {
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int GetHashFromAssemblyFile();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int GetHashFromAssemblyFileW();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int GetHashFromBlob();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int GetHashFromFile();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int GetHashFromFileW();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int GetHashFromHandle();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int StrongNameCompressPublicKey();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int StrongNameFreeBuffer();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int StrongNameGetBlob();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int StrongNameGetBlobFromImage();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int StrongNameGetPublicKey();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int StrongNameHashSize();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int StrongNameKeyDelete();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int StrongNameKeyGen();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int StrongNameKeyGenEx();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int StrongNameKeyInstall();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int StrongNameSignatureGeneration();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int StrongNameSignatureGenerationEx();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int StrongNameSignatureSize();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int StrongNameSignatureVerification();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int StrongNameSignatureVerificationEx(string filePath, byte forceVerification, ref byte wasVerified);
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int StrongNameSignatureVerificationFromImage();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int StrongNameTokenFromAssembly();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int StrongNameTokenFromAssemblyEx();
                
                [System.Runtime.InteropServices.PreserveSigAttribute()]
                int StrongNameTokenFromPublicKey();
            }
        }
    }
}

#pragma warning restore 1591
