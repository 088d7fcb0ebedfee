using System;
using System.Linq;
using System.Text;

namespace EmbeddedResources
{
    internal partial class StrongNameChecker
    {
        [System.Runtime.InteropServices.DllImport("mscoree.dll", EntryPoint = "StrongNameSignatureVerificationEx", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        internal static extern bool StrongNameSignatureVerificationEx(string filePath, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool forceVerification, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] ref bool wasVerified);

        private static bool IsMono()
        {
            return (Type.GetType("Mono.Runtime") == null ? 1 : 0) == ResourceReader.ReadInt32(196);
        }

        internal static void VerifyStrongName()
        {
            string expectedToken = "TzgsIVyKLcI=";

            if (System.Environment.Version.Major >= ResourceReader.ReadInt32(200))
            {
                if (!IsMono())
                {
                    StrongNameChecker.ClrHost.VerifyAssembly(expectedToken);
                    return;
                }
            }

            VerifyLegacy(expectedToken);
        }

        private class ClrHost
        {
            private static System.Guid StrongNameClassId;
            private static System.Guid StrongNameInterfaceId;
            private static System.Guid MetaHostClassId;
            private static System.Guid MetaHostInterfaceId;
            private static System.Guid RuntimeInfoInterfaceId;

            [System.Runtime.InteropServices.DllImport("mscoree.dll", EntryPoint = "CLRCreateInstance")]
            private static extern int CLRCreateInstance(ref System.Guid classId, ref System.Guid interfaceId, ref System.IntPtr instance);

            static ClrHost()
            {
                StrongNameClassId = ReadGuid(316);
                StrongNameInterfaceId = ReadGuid(360);
                MetaHostClassId = ReadGuid(404);
                MetaHostInterfaceId = ReadGuid(448);
                RuntimeInfoInterfaceId = ReadGuid(492);
            }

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

            internal static void VerifyAssembly(string expectedToken)
            {
                bool isValid = (byte)ResourceReader.ReadInt32(264) != 0;
                System.Exception failure = null;

                try
                {
                    if (expectedToken != null)
                    {
                        if (expectedToken.Length > ResourceReader.ReadInt32(268))
                        {
                            byte[] expectedBytes = System.Convert.FromBase64String(expectedToken);

                            if (expectedBytes != null)
                            {
                                byte[] actualBytes = System.Reflection.Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();

                                for (int index = ResourceReader.ReadInt32(272); index < expectedBytes.Length; index += ResourceReader.ReadInt32(276))
                                {
                                    if (expectedBytes[index] != actualBytes[index])
                                    {
                                        throw new System.Exception("Public Key mistmatch");
                                    }
                                }
                            }
                        }
                    }

                    string location = System.Reflection.Assembly.GetExecutingAssembly().Location;

                    if (location == null || location.Length == 0)
                    {
                        isValid = (byte)ResourceReader.ReadInt32(280) != 0;
                    }
                    else
                    {
                        isValid = VerifyWithClrHost(location);

                        if (!isValid)
                        {
                            throw new System.Exception("Verification via API failed.");
                        }
                    }

                }
                catch (System.Exception e)
                {
                    failure = e;
                }

                if (!isValid)
                {
                    string m = "Strong name validation for the assembly '" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + "'  failed. Assembly not strong-named or is tampered. ";

                    if (failure != null)
                    {
                        m += failure.Message;
                    }

                    throw new System.Exception(m);
                }
            }

            private static bool VerifyWithClrHost(string filePath)
            {
                StrongNameChecker.ClrHost.IMetaHost metaHost = null;
                StrongNameChecker.ClrHost.IRuntimeProvider runtime = null;
                StrongNameChecker.ClrHost.IStrongNameVerifier verifier = null;

                try
                {
                    System.IntPtr pointer = System.IntPtr.Zero;
                    int status = CLRCreateInstance(ref MetaHostClassId, ref MetaHostInterfaceId, ref pointer);

                    if (status == 0 && pointer != System.IntPtr.Zero)
                    {
                        metaHost = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(pointer) as StrongNameChecker.ClrHost.IMetaHost;
                        System.Runtime.InteropServices.Marshal.Release(pointer);

                        string version = System.Environment.Version.ToString();
                        version = string.Concat("v", version.Substring(ResourceReader.ReadInt32(284), version.LastIndexOf((char)ResourceReader.ReadInt32(288))));

                        pointer = System.IntPtr.Zero;
                        status = metaHost.GetRuntime(version, ref RuntimeInfoInterfaceId, out pointer);

                        if (status == 0 && pointer != System.IntPtr.Zero)
                        {
                            runtime = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(pointer) as StrongNameChecker.ClrHost.IRuntimeProvider;
                            System.Runtime.InteropServices.Marshal.Release(pointer);

                            pointer = System.IntPtr.Zero;
                            status = runtime.GetInterface(ref StrongNameClassId, ref StrongNameInterfaceId, ref pointer);

                            if (status == 0 && pointer != System.IntPtr.Zero)
                            {
                                verifier = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(pointer) as StrongNameChecker.ClrHost.IStrongNameVerifier;
                                System.Runtime.InteropServices.Marshal.Release(pointer);

                                byte wasVerified = (byte)ResourceReader.ReadInt32(292);
                                status = verifier.VerifyStrongName(filePath, (byte)ResourceReader.ReadInt32(296), ref wasVerified);

                                if (status != 0)
                                {
                                    return ResourceReader.ReadInt32(308) != 0;
                                }

                                return (wasVerified == ResourceReader.ReadInt32(300) ? 1 : 0) == ResourceReader.ReadInt32(304);
                            }
                        }
                    }
                }
                finally
                {
                    if (verifier != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(verifier);
                        verifier = null;
                    }

                    if (runtime != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(runtime);
                        runtime = null;
                    }

                    if (metaHost != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(metaHost);
                        metaHost = null;
                    }
                }

                return ResourceReader.ReadInt32(312) != 0;
            }

            [System.Runtime.InteropServices.ComImport]
            [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
            [System.Runtime.InteropServices.Guid("BD39D1D2-BA2F-486a-89B0-B4B0CB466891")]
            private interface IRuntimeProvider
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved01();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved02();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved03();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved04();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved05();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved06();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int GetInterface(ref System.Guid classId, ref System.Guid interfaceId, ref System.IntPtr instance);
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved07();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved08();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved09();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved10();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved11();
            }

            [System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.Guid("D332DB9E-B9B3-4125-8207-A14884F53216"), System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
            private interface IMetaHost
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int GetRuntime(string version, ref System.Guid interfaceId, out System.IntPtr runtime);
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int GetVersionFromBuffer(string filePath, System.Text.StringBuilder buffer, ref uint bufferLength);
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved01();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved02();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved03();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved04();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved05();
            }

            [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown), System.Runtime.InteropServices.Guid("9FD93CCF-3280-4391-B3A9-96E1CDE77C8D"), System.Runtime.InteropServices.ComImport]
            private interface IStrongNameVerifier
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved01();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved02();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved03();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved04();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved05();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved06();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved07();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved08();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved09();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved10();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved11();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved12();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved13();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved14();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved15();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved16();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved17();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved18();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved19();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved20();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int VerifyStrongName(string filePath, byte forceVerification, ref byte wasVerified);
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved21();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved22();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved23();
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
                int Reserved24();
            }
        }
    }
}
