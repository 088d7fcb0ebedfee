/*
 * Checks at run time that the executing assembly passes strong-name verification, and throws an
 * exception with an explanatory message when it does not. Verify chooses the path: if the
 * runtime's major version reaches a stored threshold and IsMono is false, it calls
 * StrongNameVerifier.VerifyAssembly, and otherwise it hands the same string to VerifyLegacy.
 * VerifyAssembly compares bytes of a base64 string with the assembly's public key token, then
 * walks a chain of COM hosting interfaces to have the runtime verify the file on disk. Every
 * number used in these decisions, GUIDs included, is read from ResourceReader.ReadInt32 at fixed
 * offsets, so the outcome depends on that stored data.
 */
using System;
using System.Text;
using System.Reflection;
using System.Runtime.InteropServices;

namespace App.Resources
{
    internal partial class StrongNameChecker
    {
        /// <summary>
        /// CharSet.Unicode marshals the path as UTF-16, and the U1 attributes pass each bool as a
        /// single byte rather than a four-byte Win32 BOOL.
        /// </summary>
        [DllImport("mscoree.dll", EntryPoint = "StrongNameSignatureVerificationEx", CharSet = CharSet.Unicode)]
        internal static extern bool StrongNameSignatureVerificationEx(string fullPath, [MarshalAs(UnmanagedType.U1)]bool forceVerification, [MarshalAs(UnmanagedType.U1)]ref bool skipVerification);

        /// <summary>
        /// The result is true when the 0/1 flag for "Mono.Runtime type not found" equals the value
        /// stored at offset 176. For example, on a runtime without that type the flag is 1, so
        /// IsMono is true only if offset 176 holds 1.
        /// </summary>
        private static bool IsMono
        {
            get
            {
                return (System.Type.GetType("Mono.Runtime") == null ? 1 : 0) == ResourceReader.ReadInt32(176);
            }
        }

        internal static void Verify()
        {
            string strongNameVerificationInformation = "TzgsIVyKLcI=";

            // Both conditions must hold to take the COM-based path. Failing either one drops
            // through to VerifyLegacy.
            if (System.Environment.Version.Major >= ResourceReader.ReadInt32(180))
            {
                if (!IsMono)
                {
                    StrongNameVerifier.VerifyAssembly(strongNameVerificationInformation);
                    // Returning here keeps VerifyLegacy from also running after a successful API
                    // check.
                    return;
                }
            }
            VerifyLegacy(strongNameVerificationInformation);
        }

        private class StrongNameVerifier
        {
            /// <summary>
            /// These GUIDs are mutable statics and not locals because the COM calls take them by
            /// ref.
            /// </summary>
            private static System.Guid strongNameClassId;
            private static System.Guid strongNameInterfaceId;
            private static System.Guid metaHostClassId;
            private static System.Guid metaHostInterfaceId;
            private static System.Guid runtimeInfoInterfaceId;

            [DllImport("mscoree.dll", EntryPoint = "CLRCreateInstance")]
            private static extern int CLRCreateInstance(ref System.Guid clsid, ref System.Guid riid, ref System.IntPtr ppInterface);

            /// <summary>
            /// Runs before the first use of VerifyAssembly, so every GUID is loaded before
            /// PerformStrongNameVerification needs it. The offsets are 44 apart because ReadGuid
            /// consumes eleven four-byte values, for example 296 + 44 = 340.
            /// </summary>
            static StrongNameVerifier()
            {
                strongNameClassId = ReadGuid(296);
                strongNameInterfaceId = ReadGuid(340);
                metaHostClassId = ReadGuid(384);
                metaHostInterfaceId = ReadGuid(428);
                runtimeInfoInterfaceId = ReadGuid(472);
            }

            /// <summary>
            /// Reads eleven consecutive Int32 values at offset, offset+4, up to offset+40, and
            /// narrows each one with an unchecked cast to the uint, ushort and byte fields of the
            /// Guid constructor. For offset 296 the reads run from 296 to 336.
            /// </summary>
            private static System.Guid ReadGuid(int offset)
            {
                return new System.Guid(
                    (uint)ResourceReader.ReadInt32(offset),
                    (ushort)ResourceReader.ReadInt32(offset + 4),
                    (ushort)ResourceReader.ReadInt32(offset + 8),
                    (byte)ResourceReader.ReadInt32(offset + 12),
                    (byte)ResourceReader.ReadInt32(offset + 16),
                    (byte)ResourceReader.ReadInt32(offset + 20),
                    (byte)ResourceReader.ReadInt32(offset + 24),
                    (byte)ResourceReader.ReadInt32(offset + 28),
                    (byte)ResourceReader.ReadInt32(offset + 32),
                    (byte)ResourceReader.ReadInt32(offset + 36),
                    (byte)ResourceReader.ReadInt32(offset + 40));
            }

            internal static void VerifyAssembly(string strongNameVerificationInformation)
            {
                // Every path through the try that does not throw overwrites this value. After an
                // exception, this initial value alone decides whether the failure message is
                // thrown.
                bool isValid = (byte)ResourceReader.ReadInt32(244) != 0;
                Exception validationException = null;
                try
                {
                    // Decoding and comparison only happen when the string is longer than the
                    // stored threshold. A null or short string skips straight to the file check.
                    if (strongNameVerificationInformation != null && strongNameVerificationInformation.Length > ResourceReader.ReadInt32(248))
                    {
                        // First step check is for the public key.
                        byte[] publicKey = Convert.FromBase64String(strongNameVerificationInformation);
                        if (publicKey != null)
                        {
                            byte[] publicKeyToken = Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();

                            // Start index and step both come from stored values. Bytes at the same
                            // index in the decoded string and the token are compared. Any
                            // exception raised here, the mismatch included, is caught below.
                            for (int index = ResourceReader.ReadInt32(252); index < publicKey.Length; index += ResourceReader.ReadInt32(256))
                            {
                                if (publicKey[index] != publicKeyToken[index])
                                {
                                    throw new Exception("Public Key mistmatch");
                                }
                            }
                        }
                    }

                    // Get the location for the current assembly.
                    string fullPath = Assembly.GetExecutingAssembly().Location;
                    // Assembly.Location is empty for an assembly loaded from a byte array. In that
                    // case the result is the stored flag at offset 260 and no API call is made.
                    if (fullPath == null || fullPath.Length == 0)
                    {
                        isValid = (byte)ResourceReader.ReadInt32(260) != 0;
                    }
                    else
                    {
                        // Do an API-based verification.
                        isValid = PerformStrongNameVerification(fullPath);
                        if (!isValid)
                        {
                            throw new Exception("Verification via API failed.");
                        }
                    }
                }
                catch (Exception e)
                {
                    // The exception is kept so that its message can be appended to the failure
                    // text below.
                    validationException = e;
                }
                if (!isValid)
                {
                    string message = "Strong name validation for the assembly '" + Assembly.GetExecutingAssembly().GetName().Name + "'  failed. Assembly not strong-named or is tampered. ";
                    if (validationException != null)
                    {
                        message += validationException.Message;
                    }
                    throw new Exception(message);
                }
            }

            /// <summary>
            /// Chains four COM steps: CLRCreateInstance gives IMetaHost, GetRuntime gives
            /// IRuntimeInfo, GetInterface gives IStrongNameVerifier, and that interface performs
            /// the check. Each step needs hr == 0 and a non-zero pointer. Otherwise control falls
            /// through to the stored default at the end.
            /// </summary>
            private static bool PerformStrongNameVerification(string fullPath)
            {
                IMetaHost runtime = null;
                IRuntimeInfo strongName = null;
                IStrongNameVerifier signatureInspection = null;
                try
                {
                    IntPtr pvInterface = System.IntPtr.Zero;
                    // Retrieve the object that represents the runtime meta host.
                    int hr = CLRCreateInstance(ref metaHostClassId, ref metaHostInterfaceId, ref pvInterface);

                    if (hr == 0)
                    {
                        if (pvInterface != IntPtr.Zero)
                        {
                            runtime = Marshal.GetObjectForIUnknown(pvInterface) as IMetaHost;
                            // The runtime callable wrapper holds its own reference, so the
                            // reference returned by the native call is released at once.
                            int release = Marshal.Release(pvInterface);

                            // Retrieve the runtime information for the current runtime version.
                            string version = System.Environment.Version.ToString();
                            // Substring takes its length from LastIndexOf, so the slice ends at
                            // that character's last position only when the start index is zero. If
                            // the character is absent, LastIndexOf returns -1, Substring throws,
                            // and VerifyAssembly catches the exception.
                            version = "v" + version.Substring(ResourceReader.ReadInt32(264), version.LastIndexOf((char)ResourceReader.ReadInt32(268)));
                            pvInterface = IntPtr.Zero;
                            hr = runtime.GetRuntime(version, ref runtimeInfoInterfaceId, out pvInterface);
                            if (hr == 0)
                            {
                                if (pvInterface != IntPtr.Zero)
                                {
                                    strongName = Marshal.GetObjectForIUnknown(pvInterface) as IRuntimeInfo;
                                    release = Marshal.Release(pvInterface);
                                    // The pointer is reset so that the next call's by-ref argument
                                    // starts at zero.
                                    pvInterface = IntPtr.Zero;

                                    // Request the strong name interface from the runtime.
                                    hr = strongName.GetInterface(ref strongNameClassId, ref strongNameInterfaceId, ref pvInterface);

                                    if (hr == 0)
                                    {
                                        if (pvInterface != IntPtr.Zero)
                                        {
                                            signatureInspection = Marshal.GetObjectForIUnknown(pvInterface) as IStrongNameVerifier;
                                            release = Marshal.Release(pvInterface);

                                            // Initial value of the out flag, passed by ref and
                                            // possibly replaced by the native call.
                                            byte wasVerified = (byte)ResourceReader.ReadInt32(272);

                                            // Perform the actual verification.
                                            hr = signatureInspection.StrongNameSignatureVerificationEx(fullPath, (byte)ResourceReader.ReadInt32(276), ref wasVerified);
                                            // A failing HRESULT returns the stored flag at offset
                                            // 288 without consulting wasVerified.
                                            if (hr != 0)
                                            {
                                                return ResourceReader.ReadInt32(288) != 0;
                                            }
                                            // The byte is first reduced to 0/1 by comparing it
                                            // with offset 280, and that flag is then compared with
                                            // offset 284.
                                            return (wasVerified == ResourceReader.ReadInt32(280) ? 1 : 0) == ResourceReader.ReadInt32(284);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // Releases the wrappers in reverse order of creation. This runs on every
                    // return and on exceptions, so no wrapper outlives the call.
                    if (signatureInspection != null)
                    {
                        int cleanup = Marshal.ReleaseComObject(signatureInspection);
                        signatureInspection = null;
                    }

                    if (strongName != null)
                    {
                        int cleanup = Marshal.ReleaseComObject(strongName);
                        strongName = null;
                    }

                    if (runtime != null)
                    {
                        Marshal.ReleaseComObject(runtime);
                        runtime = null;
                    }
                }
                // Reached only when some HRESULT or pointer check in the chain failed.
                return ResourceReader.ReadInt32(292) != 0;
            }

            /// <summary>
            /// COM interop binds by declaration order, not by name. The placeholder members keep
            /// GetInterface in the seventh slot after IUnknown, so removing or reordering them
            /// would call a different native method. PreserveSig returns each HRESULT as an int
            /// instead of throwing.
            /// </summary>
            [
            ComImport,
            Guid("BD39D1D2-BA2F-486a-89B0-B4B0CB466891"),
            InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
            ]
            private interface IRuntimeInfo
            {
                [PreserveSig]
                int Operation01();

                [PreserveSig]
                int Operation02();

                [PreserveSig]
                int Operation03();

                [PreserveSig]
                int Operation04();

                [PreserveSig]
                int Operation05();

                [PreserveSig]
                int Operation06();

                [PreserveSig]
                int GetInterface(ref System.Guid classId, ref System.Guid interfaceId, ref IntPtr ppInterface);

                [PreserveSig]
                int Operation07();

                [PreserveSig]
                int Operation08();

                [PreserveSig]
                int Operation09();

                [PreserveSig]
                int Operation10();

                [PreserveSig]
                int Operation11();
            }

            /// <summary>
            /// GetRuntime must stay first and GetVersionFromFile second, because declaration order
            /// sets the vtable slot that each call reaches.
            /// </summary>
            [
            ComImport,
            InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
            Guid("D332DB9E-B9B3-4125-8207-A14884F53216")
            ]
            private interface IMetaHost
            {
                [PreserveSig]
                int GetRuntime(string version, ref System.Guid interfaceId, out IntPtr ppRuntime);

                [PreserveSig]
                int GetVersionFromFile(string fullPath, StringBuilder versionBuffer, ref uint bufferLength);

                [PreserveSig]
                int Operation01();

                [PreserveSig]
                int Operation02();

                [PreserveSig]
                int Operation03();

                [PreserveSig]
                int Operation04();

                [PreserveSig]
                int Operation05();
            }

            /// <summary>
            /// Twenty placeholders put StrongNameSignatureVerificationEx in the twenty-first slot
            /// after IUnknown. Its byte parameters match the one-byte booleans of the native
            /// signature.
            /// </summary>
            [
            ComImport,
            Guid("9FD93CCF-3280-4391-B3A9-96E1CDE77C8D"),
            InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
            ]
            private interface IStrongNameVerifier
            {
                [PreserveSig]
                int Operation01();

                [PreserveSig]
                int Operation02();

                [PreserveSig]
                int Operation03();

                [PreserveSig]
                int Operation04();

                [PreserveSig]
                int Operation05();

                [PreserveSig]
                int Operation06();

                [PreserveSig]
                int Operation07();

                [PreserveSig]
                int Operation08();

                [PreserveSig]
                int Operation09();

                [PreserveSig]
                int Operation10();

                [PreserveSig]
                int Operation11();

                [PreserveSig]
                int Operation12();

                [PreserveSig]
                int Operation13();

                [PreserveSig]
                int Operation14();

                [PreserveSig]
                int Operation15();

                [PreserveSig]
                int Operation16();

                [PreserveSig]
                int Operation17();

                [PreserveSig]
                int Operation18();

                [PreserveSig]
                int Operation19();

                [PreserveSig]
                int Operation20();

                [PreserveSig]
                int StrongNameSignatureVerificationEx(string fullPath, byte forceVerification, ref byte wasVerified);

                [PreserveSig]
                int Operation21();

                [PreserveSig]
                int Operation22();

                [PreserveSig]
                int Operation23();

                [PreserveSig]
                int Operation24();
            }
        }
    }
}
