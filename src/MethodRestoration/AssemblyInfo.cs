using System;
using System.Resources;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using MethodRestoration;

// Общие сведения об этой сборке предоставляются следующим набором 
// атрибутов. Измините значения этих атрибутов для изменения сведений,
// связанные со сборкой.
[assembly: AssemblyTitle("Zallevio.SQLTuning.Interfaces")]
[assembly: AssemblyProduct("Zallevio.SQLTuning.Interfaces")]
[assembly: AssemblyCopyright("Copyright © Zallevio 2014-2017")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: NeutralResourcesLanguageAttribute("ru-RU")]

[assembly: AssemblyInfo("BCCL AutoTuningAssembly3 v4.0.30319 -IT -IT_Client")]

// AssemblyVersion MUST be set when assembly used as ClickOnce framework, 
// don't use pattern like this "1.0.*"
[assembly: AssemblyVersion("1.1.1.418")]

// The following GUID is for the ID of the typelib if this project is exposed to COM
[assembly: Guid("b1169c56-4b42-4bd0-887d-20266c8b7b4f")]

[assembly: AssemblyDelaySign(false)]

namespace MethodRestoration
{
    /// <summary>
    /// Attribute is responsible for storing service information 
    /// </summary>
    internal class AssemblyInfoAttribute : Attribute
    {
        /// <summary>
        /// default constructor
        /// </summary>
        public AssemblyInfoAttribute(String str) { }
    }

    /// <summary>
    /// strong name verificator
    /// </summary>
    internal partial class StrongNameValidator
    {
        [DllImport("mscoree.dll", EntryPoint = "StrongNameSignatureVerificationEx", CharSet = CharSet.Unicode)]
        internal static extern bool VerifyStrongNameEx(string filePath, 
            [MarshalAs(UnmanagedType.U1)] bool forceVerification, 
            [MarshalAs(UnmanagedType.U1)] ref bool wasVerified);

        private static bool IsNotMono()
        {
            return (System.Type.GetType("Mono.Runtime") == null ? 1 : 0) == ConstantTable.GetValue(88);
        }

        internal static void VerifyAssembly()
        {
            string publicKeyToken = "TzgsIVyKLcI=";
            if (System.Environment.Version.Major >= ConstantTable.GetValue(92))
            {
                if (!IsNotMono())
                {
                    ClrHost.VerifyStrongName(publicKeyToken);
                    return;
                }
            }
            VerifyStrongNameFallback(publicKeyToken);
        }

        /// <summary>
        /// Checks strong naming via Strong Naming API. Calls the method mscoree!StrongNameSignatureVerificationEx()
        /// </summary>
        private class ClrHost
        {
            private static Guid StrongNameClassId = new Guid(
                (uint)ConstantTable.GetValue(208),
                (ushort)ConstantTable.GetValue(212),
                (ushort)ConstantTable.GetValue(216),
                (byte)ConstantTable.GetValue(220),
                (byte)ConstantTable.GetValue(224),
                (byte)ConstantTable.GetValue(228),
                (byte)ConstantTable.GetValue(232),
                (byte)ConstantTable.GetValue(236),
                (byte)ConstantTable.GetValue(240),
                (byte)ConstantTable.GetValue(244),
                (byte)ConstantTable.GetValue(248));

            private static Guid StrongNameInterfaceId = new Guid(
                (uint)ConstantTable.GetValue(252),
                (ushort)ConstantTable.GetValue(256),
                (ushort)ConstantTable.GetValue(260),
                (byte)ConstantTable.GetValue(264),
                (byte)ConstantTable.GetValue(268),
                (byte)ConstantTable.GetValue(272),
                (byte)ConstantTable.GetValue(276),
                (byte)ConstantTable.GetValue(280),
                (byte)ConstantTable.GetValue(284),
                (byte)ConstantTable.GetValue(288),
                (byte)ConstantTable.GetValue(292));

            private static Guid MetaHostClassId = new Guid(
                (uint)ConstantTable.GetValue(296),
                (ushort)ConstantTable.GetValue(300),
                (ushort)ConstantTable.GetValue(304),
                (byte)ConstantTable.GetValue(308),
                (byte)ConstantTable.GetValue(312),
                (byte)ConstantTable.GetValue(316),
                (byte)ConstantTable.GetValue(320),
                (byte)ConstantTable.GetValue(324),
                (byte)ConstantTable.GetValue(328),
                (byte)ConstantTable.GetValue(332),
                (byte)ConstantTable.GetValue(336));

            private static Guid MetaHostInterfaceId = new Guid(
                (uint)ConstantTable.GetValue(340),
                (ushort)ConstantTable.GetValue(344),
                (ushort)ConstantTable.GetValue(348),
                (byte)ConstantTable.GetValue(352),
                (byte)ConstantTable.GetValue(356),
                (byte)ConstantTable.GetValue(360),
                (byte)ConstantTable.GetValue(364),
                (byte)ConstantTable.GetValue(368),
                (byte)ConstantTable.GetValue(372),
                (byte)ConstantTable.GetValue(376),
                (byte)ConstantTable.GetValue(380));

            private static Guid RuntimeInfoInterfaceId = new Guid(
                (uint)ConstantTable.GetValue(384),
                (ushort)ConstantTable.GetValue(388),
                (ushort)ConstantTable.GetValue(392),
                (byte)ConstantTable.GetValue(396),
                (byte)ConstantTable.GetValue(400),
                (byte)ConstantTable.GetValue(404),
                (byte)ConstantTable.GetValue(408),
                (byte)ConstantTable.GetValue(412),
                (byte)ConstantTable.GetValue(416),
                (byte)ConstantTable.GetValue(420),
                (byte)ConstantTable.GetValue(424));

            [DllImport("mscoree.dll", EntryPoint = "CLRCreateInstance")]
            private static extern int CreateInstance(ref Guid classId, ref Guid interfaceId, ref IntPtr instance);

            /// <summary>
            /// .NET mscoree.dll assembly verification
            /// </summary>
            /// <param name="publicKeyToken">Expected public key token</param>
            internal static void VerifyStrongName(string publicKeyToken)
            {
                bool isValid = (byte)ConstantTable.GetValue(156) != 0;
                Exception error = null;

                try
                {
                    // check availability of strong name public key
                    if (publicKeyToken != null)
                    {
                        if (publicKeyToken.Length > ConstantTable.GetValue(160))
                        {
                            byte[] expectedToken = Convert.FromBase64String(publicKeyToken);

                            if (expectedToken != null)
                            {
                                // receiving real public key in Assembly Metadata
                                byte[] actualToken = System.Reflection.Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
                                for (int i = ConstantTable.GetValue(164); i < expectedToken.Length; i += ConstantTable.GetValue(168))
                                {
                                    if (expectedToken[i] != actualToken[i])
                                    {
                                        throw new Exception("Public Key mistmatch");
                                    }
                                }
                            }
                        }
                    }

                    string assemblyPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
                    if (assemblyPath == null || assemblyPath.Length == 0)
                    {
                        isValid = (byte)ConstantTable.GetValue(172) != 0;
                    }
                    else
                    {
                        isValid = VerifyFile(assemblyPath);

                        if (!isValid)
                        {
                            throw new Exception("Verification via API failed.");
                        }
                    }
                }
                catch (Exception ex)
                {
                    error = ex;
                }

                if (!isValid)
                {
                    string message = "Strong name validation for the " +
                                       "assembly '" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + "' " +
                                       " failed. Assembly not strong-named or is tampered. ";
                    if (error != null)
                    {
                        message += error.Message;
                    }

                    throw new Exception(message);
                }
            }

            /// <summary>
            /// .NET strong name API verification
            /// </summary>
            /// <param name="filePath">Checked file</param>
            /// <returns>Result of validation</returns>
            private static bool VerifyFile(string filePath)
            {
                IRuntimeMetaHost metaHost = null;
                IRuntimeFactory runtimeInfo = null;
                IStrongNameVerifier strongName = null;

                try
                {
                    System.IntPtr pointer = System.IntPtr.Zero;
                    int result = CreateInstance(ref MetaHostClassId, ref MetaHostInterfaceId, ref pointer);
                    if (result == 0)
                    {
                        if (pointer != System.IntPtr.Zero)
                        {
                            metaHost = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(pointer) as IRuntimeMetaHost;
                            System.Runtime.InteropServices.Marshal.Release(pointer);

                            string runtimeVersion = System.Environment.Version.ToString();
                            runtimeVersion = "v" + runtimeVersion.Substring(ConstantTable.GetValue(176), 
                                runtimeVersion.LastIndexOf((char)ConstantTable.GetValue(180)));

                            pointer = System.IntPtr.Zero;
                            result = metaHost.GetRuntime(runtimeVersion, ref RuntimeInfoInterfaceId, out pointer);
                            if (result == 0)
                            {
                                if (pointer != System.IntPtr.Zero)
                                {
                                    runtimeInfo = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(pointer) as IRuntimeFactory;
                                    int releaseCount = System.Runtime.InteropServices.Marshal.Release(pointer);

                                    pointer = System.IntPtr.Zero;
                                    result = runtimeInfo.GetRuntimeInterface(
                                        ref StrongNameClassId, ref StrongNameInterfaceId, ref pointer);
                                    if (result == 0)
                                    {
                                        if (pointer != System.IntPtr.Zero)
                                        {
                                            strongName = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(pointer) as IStrongNameVerifier;
                                            System.Runtime.InteropServices.Marshal.Release(pointer);

                                            byte wasVerified = (byte)ConstantTable.GetValue(184);
                                            result = strongName.VerifyStrongName(filePath, (byte)ConstantTable.GetValue(188), ref wasVerified);
                                            return (result != 0
                                                ? ConstantTable.GetValue(200)
                                                : ((wasVerified == ConstantTable.GetValue(192) ? 1 : 0) == ConstantTable.GetValue(196) ? 1 : 0)) != 0;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    return ConstantTable.GetValue(204) != 0;
                }
                finally
                {
                    if (strongName != null)
                    {
                        int strongNameCount = System.Runtime.InteropServices.Marshal.ReleaseComObject(strongName);
                        strongName = null;
                    }
                
                    if (runtimeInfo != null)
                    {
                        int runtimeInfoCount = System.Runtime.InteropServices.Marshal.ReleaseComObject(runtimeInfo);
                        runtimeInfo = null;
                    }
                
                    if (metaHost != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(metaHost);
                        metaHost = null;
                    }
                }
            }

            // mscoree.dll ICLRRuntimeInfo interface
            [ComImport, Guid("BD39D1D2-BA2F-486a-89B0-B4B0CB466891"),
            InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            private interface IRuntimeFactory
            {
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved01();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved02();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved03();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved04();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved05();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved06();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetRuntimeInterface
                    (    
                        ref Guid classId,
                        ref Guid interfaceId,
                        ref IntPtr instance
                    );

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved07();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved08();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved09();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved10();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved11();
            }

            // mscoree.dll ICLRMetaHost interface
            [ComImport, Guid("D332DB9E-B9B3-4125-8207-A14884F53216"),
            InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            private interface IRuntimeMetaHost
            {
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetRuntime
                    (
                        String version,
                        ref Guid interfaceId,
                        out IntPtr runtime
                    );

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetVersionFromPath
                    (
                        String filePath,
                        System.Text.StringBuilder buffer,
                        ref uint bufferLength
                    );

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved12();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved13();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved14();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved15();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved16();
            }

            // mscoree.dll ICLRStrongName interface
            [ComImport, Guid("9FD93CCF-3280-4391-B3A9-96E1CDE77C8D"),
            InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            private interface IStrongNameVerifier
            {
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved17();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved18();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved19();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved20();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved21();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved22();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved23();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved24();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved25();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved26();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved27();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved28();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved29();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved30();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved31();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved32();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved33();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved34();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved35();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved36();

                /// <summary>
                /// ICLRStrongName.StrongNameSignatureVerificationEx member
                /// </summary>
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int VerifyStrongName
                    (
                        string filePath, 
                        byte forceVerification,
                        ref byte wasVerified
                    );

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved37();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved38();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved39();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved40();
            }
        }
    }
}
