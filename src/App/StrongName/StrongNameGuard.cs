#define STRNAME_FALLBACK
using System;
using System.Text;
using System.Security;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace App.StrongName
{

	#pragma warning disable SA1502 // Element must not be on a single line
	internal partial class StrongNameGuard
	{
		[DllImport("mscoree.dll", EntryPoint = "StrongNameSignatureVerificationEx", CharSet = CharSet.Unicode)]
		internal static extern bool StrongNameSignatureVerificationEx(string filePath, [MarshalAs(UnmanagedType.U1)] bool forceVerification, [MarshalAs(UnmanagedType.U1)] ref bool pfWasVerified);

        private static bool IsMonoRuntime() {
            return (Type.GetType("Mono.Runtime") == null ? 1 : 0) == PackedData.ReadInt(648);
        }


		internal static void EnsureStrongName()
		{
			string publicKeyToken = "TzgsIVyKLcI=";
			if (Environment.Version.Major >= PackedData.ReadInt(652))
			{
				if (!IsMonoRuntime())
				{
					ClrHostBinding.VerifyStrongName(publicKeyToken);
					return;
				}
			}
			VerifyStrongNameLegacy(publicKeyToken);
		}


		class ClrHostBinding
		{
			static Guid CLSID_CLRStrongName = ReadGuid(768);
			static Guid IID_ICLRStrongName = ReadGuid(812);
			static Guid CLSID_CLRMetaHost = ReadGuid(856);
			static Guid IID_ICLRMetaHost = ReadGuid(900);
			static Guid IID_ICLRRuntimeInfo = ReadGuid(944);

			[DllImport("mscoree.dll", EntryPoint = "CLRCreateInstance")]
			private static extern int CLRCreateInstance(ref Guid clsid, ref Guid iid, ref IntPtr ppInterface);

			private static Guid ReadGuid(int offset)
			{
				return new Guid(
					(uint)PackedData.ReadInt(offset),
					(ushort)PackedData.ReadInt(offset + 4),
					(ushort)PackedData.ReadInt(offset + 8),
					(byte)PackedData.ReadInt(offset + 12),
					(byte)PackedData.ReadInt(offset + 16),
					(byte)PackedData.ReadInt(offset + 20),
					(byte)PackedData.ReadInt(offset + 24),
					(byte)PackedData.ReadInt(offset + 28),
					(byte)PackedData.ReadInt(offset + 32),
					(byte)PackedData.ReadInt(offset + 36),
					(byte)PackedData.ReadInt(offset + 40));
			}

			public static void VerifyStrongName(string publicKeyToken)
			{
				bool pfWasVerified = PackedData.ReadInt(716) != 0;

				Exception ex = null;
				try
				{
#if STRNAME_FALLBACK
					// Compare the expected public key token with the assembly's one
					byte[] token, asmToken;
					if (publicKeyToken != null && publicKeyToken.Length > PackedData.ReadInt(720))
					{
						token = Convert.FromBase64String(publicKeyToken);
						if (token != null)
						{
							asmToken = Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
							for (int i = PackedData.ReadInt(724); i < token.Length; i += PackedData.ReadInt(728))
							{
								if (token[i] != asmToken[i])
									throw new Exception("Public Key mistmatch");
							}
						}
					}
#endif
					// Perform a custom validation of the strong name.
					string currLocation = Assembly.GetExecutingAssembly().Location;
					if (currLocation == null || currLocation.Length == 0)
						pfWasVerified = PackedData.ReadInt(732) != 0;	// Dynamic DLL ?
					else
					{
						pfWasVerified = ClrStrongNameVerify(currLocation);
						if (!pfWasVerified)
							throw new Exception("Verification via API failed.");
					}
				}
				catch (Exception ex1)
				{
					ex = ex1;
				}
				if (pfWasVerified == false)
				{
					string msg = "Strong name validation for the assembly '" + Assembly.GetExecutingAssembly().GetName().Name + "'  failed. Assembly not strong-named or is tampered. ";
					if (ex != null)
						msg += ex.Message;
					throw new Exception(msg);
				}
			}

			private static bool ClrStrongNameVerify(string assemblyFilePath)
			{
				IClrMetaHost metaHost = null;
				IClrRuntimeInfo runtimeInfo = null;
				IClrStrongName strongName = null;

				try
				{
					IntPtr ptrClr = IntPtr.Zero;
					int hr = CLRCreateInstance(ref CLSID_CLRMetaHost, ref IID_ICLRMetaHost, ref ptrClr);
					if (hr == 0)
					{
						if (ptrClr != IntPtr.Zero)
						{
							metaHost = Marshal.GetObjectForIUnknown(ptrClr) as IClrMetaHost;
							Marshal.Release(ptrClr);

							// Get framework version
							string version = Environment.Version.ToString();
							version = "v" + version.Substring(PackedData.ReadInt(736), version.LastIndexOf((char)PackedData.ReadInt(740)));

							// Get the runtime of that version
							ptrClr = IntPtr.Zero;
							hr = metaHost.GetRuntime(version, ref IID_ICLRRuntimeInfo, out ptrClr);
							if (hr == 0)
							{
								if (ptrClr != IntPtr.Zero)
								{
									runtimeInfo = Marshal.GetObjectForIUnknown(ptrClr) as IClrRuntimeInfo;
									Marshal.Release(ptrClr);
									ptrClr = IntPtr.Zero;

									// Get the strong name interface of the runtime
									hr = runtimeInfo.GetRuntimeInterface(ref CLSID_CLRStrongName, ref IID_ICLRStrongName, ref ptrClr);
									if (hr == 0)
									{
										if (ptrClr != IntPtr.Zero)
										{
											strongName = Marshal.GetObjectForIUnknown(ptrClr) as IClrStrongName;
											Marshal.Release(ptrClr);

											// Perform the verification of the signature
											byte wasVerified = (byte)PackedData.ReadInt(744);
											hr = strongName.VerifySignature(assemblyFilePath, (byte)PackedData.ReadInt(748), ref wasVerified);
											if (hr != 0)
												return PackedData.ReadInt(760) != 0;
											bool matches = wasVerified == PackedData.ReadInt(752);
											return (matches ? 1 : 0) == PackedData.ReadInt(756);
										}
									}
								}
							}
						}
					}
				}
				finally
				{
					// Release the COM objects
					if (strongName != null)
					{
						int n = Marshal.ReleaseComObject(strongName);
						strongName = null;
					}
					if (runtimeInfo != null)
					{
						Marshal.ReleaseComObject(runtimeInfo);
						runtimeInfo = null;
					}
					if (metaHost != null)
					{
						int n = Marshal.ReleaseComObject(metaHost);
						metaHost = null;
					}
				}
				return PackedData.ReadInt(764) != 0;
			}

			#region COM Interfaces
			[ComImport]
			[Guid("BD39D1D2-BA2F-486a-89B0-B4B0CB466891")]
			[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
			private interface IClrRuntimeInfo
			{
				[PreserveSig]
				int RuntimeInfoOp01();

				[PreserveSig]
				int RuntimeInfoOp02();

				[PreserveSig]
				int RuntimeInfoOp03();

				[PreserveSig]
				int RuntimeInfoOp04();

				[PreserveSig]
				int RuntimeInfoOp05();

				[PreserveSig]
				int RuntimeInfoOp06();

				[PreserveSig]
				int GetRuntimeInterface(ref Guid rclsid, ref Guid riid, ref IntPtr ppUnk);

				[PreserveSig]
				int RuntimeInfoOp08();

				[PreserveSig]
				int RuntimeInfoOp09();

				[PreserveSig]
				int RuntimeInfoOp10();

				[PreserveSig]
				int RuntimeInfoOp11();

				[PreserveSig]
				int RuntimeInfoOp12();
			}

			[ComImport]
			[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
			[Guid("D332DB9E-B9B3-4125-8207-A14884F53216")]
			private interface IClrMetaHost
			{
				[PreserveSig]
				int GetRuntime(string pwzVersion, ref Guid riid, out IntPtr ppRuntime);

				[PreserveSig]
				int QueryVersionBuffer(string pwzFilePath, StringBuilder pwzBuffer, ref uint pcchBuffer);

				[PreserveSig]
				int MetaHostOp03();

				[PreserveSig]
				int MetaHostOp04();

				[PreserveSig]
				int MetaHostOp05();

				[PreserveSig]
				int MetaHostOp06();

				[PreserveSig]
				int MetaHostOp07();
			}

			[ComImport]
			[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
			[Guid("9FD93CCF-3280-4391-B3A9-96E1CDE77C8D")]
			private interface IClrStrongName
			{
				[PreserveSig]
				int StrongNameOp01();

				[PreserveSig]
				int StrongNameOp02();

				[PreserveSig]
				int StrongNameOp03();

				[PreserveSig]
				int StrongNameOp04();

				[PreserveSig]
				int StrongNameOp05();

				[PreserveSig]
				int StrongNameOp06();

				[PreserveSig]
				int StrongNameOp07();

				[PreserveSig]
				int StrongNameOp08();

				[PreserveSig]
				int StrongNameOp09();

				[PreserveSig]
				int StrongNameOp10();

				[PreserveSig]
				int StrongNameOp11();

				[PreserveSig]
				int StrongNameOp12();

				[PreserveSig]
				int StrongNameOp13();

				[PreserveSig]
				int StrongNameOp14();

				[PreserveSig]
				int StrongNameOp15();

				[PreserveSig]
				int StrongNameOp16();

				[PreserveSig]
				int StrongNameOp17();

				[PreserveSig]
				int StrongNameOp18();

				[PreserveSig]
				int StrongNameOp19();

				[PreserveSig]
				int StrongNameOp20();

				[PreserveSig]
				int VerifySignature(string wszFilePath, byte fForceVerification, ref byte pfWasVerified);

				[PreserveSig]
				int StrongNameOp22();

				[PreserveSig]
				int StrongNameOp23();

				[PreserveSig]
				int StrongNameOp24();

				[PreserveSig]
				int StrongNameOp25();
			}
			#endregion
		}


	}


}
