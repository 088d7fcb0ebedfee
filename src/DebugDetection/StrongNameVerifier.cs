using System;
using System.Text;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

[assembly: DebugDetection.AssemblyInfo(@"TzgsIVyKLcI=")]

namespace DebugDetection
{
    class AssemblyInfoAttribute : Attribute { public AssemblyInfoAttribute(string str) { } }

    internal partial class StrongNameVerifier
    {
        [DllImport("mscoree.dll", CharSet = CharSet.Unicode)]
        internal static extern bool StrongNameSignatureVerificationEx(String wszFilePath,[MarshalAs(UnmanagedType.U1)]bool fForceVerification, [MarshalAs(UnmanagedType.U1)] ref bool pfWasVerified);
        static bool IsMonoRuntime() { return (Type.GetType("Mono.Runtime") == null ? 1 : 0) == ResourceBlob.ReadInt32(112); }
        internal static void VerifyStrongName()
        {
            string str = @"TzgsIVyKLcI=";
            if (Environment.Version.Major >= ResourceBlob.ReadInt32(116))
            {
                if (!IsMonoRuntime())
                {
                    ClrMetaHost.VerifyPublicKeyAndSignature(str);
                    return;
                }
            }
            Check35(str);
        }
        class ClrMetaHost
        {
            [DllImport("mscoree.dll")]
            private static extern int CLRCreateInstance(ref Guid clsid, ref Guid riid, ref IntPtr ppInterface);
            static Guid IID_ICLRMetaHost = new Guid(0xD332DB9E, 0xB9B3, 0x4125, 0x82, 0x07, 0xA1, 0x48, 0x84, 0xF5, 0x32, 0x16);
            static Guid CLSID_CLRMetaHost = new Guid(0x9280188d, 0xe8e, 0x4867, 0xb3, 0xc, 0x7f, 0xa8, 0x38, 0x84, 0xe8, 0xde);
            static Guid IID_ICLRStrongName = new Guid(0x9fd93ccf, 0x3280, 0x4391, 0xb3, 0xa9, 0x96, 0xe1, 0xcd, 0xe7, 0x7c, 0x8d);
            static Guid IID_ICLRRuntimeInfo = new Guid(0xBD39D1D2, 0xBA2F, 0x486a, 0x89, 0xB0, 0xB4, 0xB0, 0xCB, 0x46, 0x68, 0x91);
            static Guid CLSID_CLRStrongName = new Guid(0xB15805CA, 0x7705, 0x4662, 0x89, 0x57, 0x1F, 0xC3, 0x19, 0x1B, 0x8E, 0x1E);

            internal static void VerifyPublicKeyAndSignature(string publicKey)
            {
                bool result = ResourceBlob.ReadInt32(180) != 0;
                Exception eResult = null;
                try
                {
                    if (publicKey != null && publicKey.Length > ResourceBlob.ReadInt32(184))
                    {
                        byte[] kToken = Convert.FromBase64String(publicKey);

                        if (kToken != null)
                        {
                            byte[] pkt = Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
                            for (int i = ResourceBlob.ReadInt32(188); i < kToken.Length; i += ResourceBlob.ReadInt32(192))
                                if (kToken[i] != pkt[i]) throw new Exception("Public Key mistmatch");
                        }
                    }

                    string asmLoc = Assembly.GetExecutingAssembly().Location;
                    if (asmLoc == null || asmLoc.Length == 0) result = ResourceBlob.ReadInt32(196) != 0;
                    else
                    {
                        result = VerifyFile(asmLoc);
                        if (!result) throw new Exception("Verification via API failed.");
                    }
                }
                catch (Exception ex)
                {
                    eResult = ex;
                }

                if (!result)
                {
                    string a = "Strong name validation for the assembly '" + Assembly.GetExecutingAssembly().GetName().Name + "'  failed. Assembly not strong-named or is tampered. ";
                    if (eResult != null) a += eResult.Message;
                    throw new Exception(a);
                }
            }

            private static bool VerifyFile(string file)
            {
                IRuntimeInfo pMetaHost = null;
                IRuntimeLocator pRuntimeInfo = null;
                IStrongNameVerifier pStrong = null;
                try
                {
                    IntPtr ptr = IntPtr.Zero;
                    int hr = CLRCreateInstance(ref CLSID_CLRMetaHost, ref IID_ICLRMetaHost, ref ptr);

                    if (hr == 0)
                    {

                        if (ptr != IntPtr.Zero)
                        {
                            pMetaHost = Marshal.GetObjectForIUnknown(ptr) as IRuntimeInfo;
                            int cnt = Marshal.Release(ptr);

                            string runtimeVersion = Environment.Version.ToString();
                            runtimeVersion = "v" + runtimeVersion.Substring(0, runtimeVersion.LastIndexOf('.'));

                            ptr = IntPtr.Zero;
                            hr = pMetaHost.GetRuntime(runtimeVersion, ref IID_ICLRRuntimeInfo, out ptr);
                            if (hr == 0 && ptr != IntPtr.Zero)
                            {
                                pRuntimeInfo = Marshal.GetObjectForIUnknown(ptr) as IRuntimeLocator;
                                Marshal.Release(ptr);

                                ptr = IntPtr.Zero;

                                hr = pRuntimeInfo.GetRuntime(ref CLSID_CLRStrongName, ref IID_ICLRStrongName, ref ptr);
                                if (hr == 0 && ptr != IntPtr.Zero)
                                {
                                    pStrong = Marshal.GetObjectForIUnknown(ptr) as IStrongNameVerifier;
                                    int cnt2 = Marshal.Release(ptr);
                                    byte pfWasVerified = 0;
                                    hr = pStrong.VerifySignature(file, 1, ref pfWasVerified);
                                    return hr != 0 ? false : pfWasVerified != 0;
                                }
                            }
                        }
                    }
                }
                finally
                {
                    if (pStrong != null)
                    {
                        int cnt = Marshal.ReleaseComObject(pStrong);
                        pStrong = null;
                    }
                    if (pRuntimeInfo != null)
                    {
                        int cnt = Marshal.ReleaseComObject(pRuntimeInfo);
                        pRuntimeInfo = null;
                    }
                    if (pMetaHost != null)
                    {
                        int cnt = Marshal.ReleaseComObject(pMetaHost);
                        pMetaHost = null;
                    }
                }
                return false;
            }

            [ComImport]
            [Guid("BD39D1D2-BA2F-486a-89B0-B4B0CB466891")]
            [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            interface IRuntimeLocator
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
                int GetRuntime(ref Guid coClassId, ref Guid interfaceId, ref IntPtr pUnkInterface);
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
            [ComImport]
            [Guid("D332DB9E-B9B3-4125-8207-A14884F53216")]
            [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            interface IRuntimeInfo
            {
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetRuntime([MarshalAs(UnmanagedType.LPWStr)] string pwzVersion, ref Guid interfaceId, out IntPtr pUnkInterface);
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetVersionString([MarshalAs(UnmanagedType.LPWStr)] String pwzFilePath, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder pwzBuffer, ref uint pcchBuffer);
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
            }
            [ComImport]
            [Guid("9FD93CCF-3280-4391-B3A9-96E1CDE77C8D")]
            [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            interface IStrongNameVerifier
            {
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot17();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot18();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot19();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot20();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot21();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot22();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot23();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot24();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot25();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot26();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot27();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot28();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot29();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot30();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot31();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot32();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot33();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot34();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot35();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot36();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int VerifySignature([MarshalAs(UnmanagedType.LPWStr)] string wszFilePath, byte fForceVerification, ref byte pfWasVerified);

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot37();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot38();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot39();
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int ReservedSlot40();
            }
        }
    }
}
