/*
 * Checks at run time that the executing assembly carries the expected public key token and a valid
 * strong-name signature, and throws an exception when it does not. VerifyStrongName is the entry
 * point: it compares the runtime's major version and whether the Mono runtime type resolves
 * against integers from EmbeddedData, then takes either the COM-hosted path in
 * NativeAssemblyVerifier or the legacy routine. The COM path first compares a base64 token byte by
 * byte with the assembly's own token. It then walks CLRCreateInstance, runtime info, strong-name
 * host and strong-name interface to verify the assembly file on disk. Every threshold, offset,
 * loop bound and GUID field comes from EmbeddedData.ReadInt32, so those stored values decide which
 * branches run.
 */
using System;
using System.Security;

namespace App.Protection
{
    internal partial class NativeVerifier
    {
		/// <summary>
		/// Both bool parameters are marshalled as single bytes (U1) rather than the default
		/// four-byte Win32 BOOL, so the native call sees one-byte flags.
		/// </summary>
		[System.Runtime.InteropServices.DllImportAttribute("mscoree.dll", EntryPoint = "StrongNameSignatureVerificationEx", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]internal static extern bool StrongNameSignatureVerificationEx(string filePath, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]bool forceVerification, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] ref bool wasVerified);
		private static bool IsAlternateRuntime()
		{
			// Type.GetType returns null when no type with that name can be loaded, so the left
			// side is 1 when Mono.Runtime is absent and 0 when present. The method returns true
			// only when that 1 or 0 equals the integer stored at offset 224.
			return (System.Type.GetType("Mono.Runtime") == null ? 1 : 0) == EmbeddedData.ReadInt32(224);
		}
		internal static void VerifyStrongName()
		{
			string expectedToken = "TzgsIVyKLcI=";
			// The COM path is tried only when the running runtime's major version is at least the
			// threshold stored at offset 228. Otherwise control falls through to the legacy
			// routine below.
			if (System.Environment.Version.Major >= EmbeddedData.ReadInt32(228))
			{
				if (!IsAlternateRuntime())
				{
					NativeVerifier.NativeAssemblyVerifier.VerifyStrongName(expectedToken);
					return;
				}
			}
			// Reached either on an older runtime or when IsAlternateRuntime returns true. The same
			// token is handed over in both cases.
			VerifyStrongNameLegacy(expectedToken);
		}
		/// <summary>
		/// Holds the GUIDs and COM interface declarations for the hosted strong-name API. The
		/// static constructor fills the GUIDs before either static method can run.
		/// </summary>
		private class NativeAssemblyVerifier
		{
			/// <summary>
			/// These GUID fields are static but not readonly because they are passed by ref to the
			/// native calls, and C# forbids passing a readonly field by ref outside a constructor.
			/// </summary>
			private static System.Guid StrongNameClassId;
			private static System.Guid StrongNameInterfaceId;
			private static System.Guid RuntimeInfoClassId;
			private static System.Guid RuntimeInfoInterfaceId;
			private static System.Guid StrongNameHostInterfaceId;
			[System.Runtime.InteropServices.DllImport("mscoree.dll", EntryPoint = "CLRCreateInstance")]
			private static extern int CreateClrInstance(ref System.Guid classId, ref System.Guid interfaceId, ref System.IntPtr instance);
			static NativeAssemblyVerifier()
			{
				// Each GUID is assembled from eleven consecutive four-byte slots: one uint, two
				// ushorts and eight bytes, in the order the Guid constructor expects. The five
				// GUIDs therefore occupy offsets 344 through 563 without gaps.
				StrongNameClassId = new System.Guid((uint)EmbeddedData.ReadInt32(344), (ushort)EmbeddedData.ReadInt32(348), (ushort)EmbeddedData.ReadInt32(352), (byte)EmbeddedData.ReadInt32(356), (byte)EmbeddedData.ReadInt32(360), (byte)EmbeddedData.ReadInt32(364), (byte)EmbeddedData.ReadInt32(368), (byte)EmbeddedData.ReadInt32(372), (byte)EmbeddedData.ReadInt32(376), (byte)EmbeddedData.ReadInt32(380), (byte)EmbeddedData.ReadInt32(384));
				StrongNameInterfaceId = new System.Guid((uint)EmbeddedData.ReadInt32(388), (ushort)EmbeddedData.ReadInt32(392), (ushort)EmbeddedData.ReadInt32(396), (byte)EmbeddedData.ReadInt32(400), (byte)EmbeddedData.ReadInt32(404), (byte)EmbeddedData.ReadInt32(408), (byte)EmbeddedData.ReadInt32(412), (byte)EmbeddedData.ReadInt32(416), (byte)EmbeddedData.ReadInt32(420), (byte)EmbeddedData.ReadInt32(424), (byte)EmbeddedData.ReadInt32(428));
				RuntimeInfoClassId = new System.Guid((uint)EmbeddedData.ReadInt32(432), (ushort)EmbeddedData.ReadInt32(436), (ushort)EmbeddedData.ReadInt32(440), (byte)EmbeddedData.ReadInt32(444), (byte)EmbeddedData.ReadInt32(448), (byte)EmbeddedData.ReadInt32(452), (byte)EmbeddedData.ReadInt32(456), (byte)EmbeddedData.ReadInt32(460), (byte)EmbeddedData.ReadInt32(464), (byte)EmbeddedData.ReadInt32(468), (byte)EmbeddedData.ReadInt32(472));
				RuntimeInfoInterfaceId = new System.Guid((uint)EmbeddedData.ReadInt32(476), (ushort)EmbeddedData.ReadInt32(480), (ushort)EmbeddedData.ReadInt32(484), (byte)EmbeddedData.ReadInt32(488), (byte)EmbeddedData.ReadInt32(492), (byte)EmbeddedData.ReadInt32(496), (byte)EmbeddedData.ReadInt32(500), (byte)EmbeddedData.ReadInt32(504), (byte)EmbeddedData.ReadInt32(508), (byte)EmbeddedData.ReadInt32(512), (byte)EmbeddedData.ReadInt32(516));
				StrongNameHostInterfaceId = new System.Guid((uint)EmbeddedData.ReadInt32(520), (ushort)EmbeddedData.ReadInt32(524), (ushort)EmbeddedData.ReadInt32(528), (byte)EmbeddedData.ReadInt32(532), (byte)EmbeddedData.ReadInt32(536), (byte)EmbeddedData.ReadInt32(540), (byte)EmbeddedData.ReadInt32(544), (byte)EmbeddedData.ReadInt32(548), (byte)EmbeddedData.ReadInt32(552), (byte)EmbeddedData.ReadInt32(556), (byte)EmbeddedData.ReadInt32(560));
			}
			internal static void VerifyStrongName(string expectedToken)
			{
				// flag starts from stored data. If an exception is thrown before flag is
				// reassigned, the catch keeps this starting value, and it alone decides whether
				// the failure exception is raised.
				bool flag = (byte)EmbeddedData.ReadInt32(292) != 0;
				System.Exception ex = null;
				try
				{
					if (expectedToken != null)
					{
						// A null token, or one whose length does not exceed the stored minimum,
						// skips the public-key comparison entirely and goes straight to file
						// verification.
						if (expectedToken.Length > EmbeddedData.ReadInt32(296))
						{
							// Invalid base64 throws a FormatException here. The catch below
							// records it, so its message ends up appended to the failure text.
							byte[] array = System.Convert.FromBase64String(expectedToken);
							if (array != null)
							{
								byte[] publicKeyToken = System.Reflection.Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
								// Start index and step both come from stored data. If the decoded
								// array is longer than the running assembly's token, indexing past
								// its end throws, and the catch records that like a mismatch.
								for (int i = EmbeddedData.ReadInt32(300); i < array.Length; i += EmbeddedData.ReadInt32(304))
								{
									if (array[i] != publicKeyToken[i])
									{
										throw new System.Exception("Public Key mistmatch");
									}
								}
							}
						}
					}
					string location = System.Reflection.Assembly.GetExecutingAssembly().Location;
					// Location is empty for assemblies loaded from a byte array, because there is
					// no file to verify. In that case the outcome is whatever the value at offset
					// 308 says.
					if (location == null || location.Length == 0)
					{
						flag = ((byte)EmbeddedData.ReadInt32(308) != 0);
					}
					else
					{
						// Throwing on a false result keeps flag false and routes a fixed message
						// into ex, so the final exception explains which step failed.
						flag = VerifyWithClrApi(location);
						if (!flag)
						{
							throw new System.Exception("Verification via API failed.");
						}
					}
				}
				catch (System.Exception ex2)
				{
					ex = ex2;
				}
				// Every failure is reported as one exception built here, and any caught
				// exception's message is appended to it. The caught exception itself is not
				// rethrown.
				if (!flag)
				{
					string text = "Strong name validation for the assembly '" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + "'  failed. Assembly not strong-named or is tampered. ";
					if (ex != null)
					{
						text += ex.Message;
					}
					throw new System.Exception(text);
				}
			}
			/// <summary>
			/// Returns the value at offset 340 whenever any HRESULT is nonzero or any returned
			/// pointer is null. Otherwise it returns the value computed from the signature check.
			/// </summary>
			private static bool VerifyWithClrApi(string filePath)
			{
				NativeVerifier.NativeAssemblyVerifier.IClrRuntimeInfo runtimeInfo = null;
				NativeVerifier.NativeAssemblyVerifier.IClrStrongNameHost strongNameHost = null;
				NativeVerifier.NativeAssemblyVerifier.IClrStrongName strongName = null;
				try
				{
					System.IntPtr zero = System.IntPtr.Zero;
					// CLRCreateInstance returns an HRESULT where 0 means success. Both the code
					// and the pointer are checked before the pointer is wrapped.
					int num = CreateClrInstance(ref RuntimeInfoClassId, ref RuntimeInfoInterfaceId, ref zero);
					if (num == 0 && zero != System.IntPtr.Zero)
					{
						runtimeInfo = (System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(zero) as NativeVerifier.NativeAssemblyVerifier.IClrRuntimeInfo);
						// GetObjectForIUnknown takes its own reference for the runtime callable
						// wrapper. Releasing the raw pointer here balances the reference the
						// native call handed out, and the same pattern repeats after each later
						// wrapper.
						System.Runtime.InteropServices.Marshal.Release(zero);
						string text = System.Environment.Version.ToString();
						// Substring takes a start and a length. The length is the index of the
						// last occurrence of a stored character, so with a start of zero
						// everything before that character is kept and prefixed with "v". If the
						// character is absent, LastIndexOf gives -1 and Substring throws, which
						// reaches the caller's catch.
						text = "v" + text.Substring(EmbeddedData.ReadInt32(312), text.LastIndexOf((char)EmbeddedData.ReadInt32(316)));
						zero = System.IntPtr.Zero;
						num = runtimeInfo.GetInterface(text, ref StrongNameHostInterfaceId, out zero);
						if (num == 0 && zero != System.IntPtr.Zero)
						{
							strongNameHost = (System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(zero) as NativeVerifier.NativeAssemblyVerifier.IClrStrongNameHost);
							System.Runtime.InteropServices.Marshal.Release(zero);
							zero = System.IntPtr.Zero;
							// The strong-name class and interface GUIDs are requested from the
							// host obtained above, so this step depends on the two earlier calls
							// having succeeded.
							num = strongNameHost.GetClassInterface(ref StrongNameClassId, ref StrongNameInterfaceId, ref zero);
							if (num == 0 && zero != System.IntPtr.Zero)
							{
								strongName = (System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(zero) as NativeVerifier.NativeAssemblyVerifier.IClrStrongName);
								System.Runtime.InteropServices.Marshal.Release(zero);
								byte wasVerified = (byte)EmbeddedData.ReadInt32(320);
								num = strongName.StrongNameSignatureVerificationEx(filePath, (byte)EmbeddedData.ReadInt32(324), ref wasVerified);
								// When the call's HRESULT is nonzero, the stored value at offset
								// 336 decides the result. Otherwise wasVerified is compared with
								// offset 328, and that 1 or 0 must equal offset 332 for the method
								// to return true.
								return (num != 0 ? EmbeddedData.ReadInt32(336) : ((wasVerified == EmbeddedData.ReadInt32(328) ? 1 : 0) == EmbeddedData.ReadInt32(332) ? 1 : 0)) != 0;
							}
						}
					}
				}
				finally
				{
					// Wrappers are released in reverse order of acquisition and nulled, on both
					// the success and the early-exit paths.
					if (strongName != null)
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(strongName);
						strongName = null;
					}
					if (strongNameHost != null)
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(strongNameHost);
						strongNameHost = null;
					}
					if (runtimeInfo != null)
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(runtimeInfo);
						runtimeInfo = null;
					}
				}
				return EmbeddedData.ReadInt32(340) != 0;
			}
			/// <summary>
			/// PreserveSig makes every method return its HRESULT as an int instead of throwing. The
			/// placeholder slots only keep vtable positions, so GetClassInterface sits at the
			/// seventh slot, and removing or reordering any slot would call the wrong native
			/// method.
			/// </summary>
			[System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.Guid("BD39D1D2-BA2F-486a-89B0-B4B0CB466891"), System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
			private interface IClrStrongNameHost
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot01();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot02();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot03();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot04();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot05();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot06();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int GetClassInterface(ref System.Guid classId, ref System.Guid interfaceId, ref System.IntPtr instance);
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot07();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot08();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot09();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot10();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot11();
			}
			/// <summary>
			/// GetInterface must stay first and GetVersionString second, because COM dispatch is by
			/// vtable position, not by name.
			/// </summary>
			[System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.Guid("D332DB9E-B9B3-4125-8207-A14884F53216"), System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
			private interface IClrRuntimeInfo
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int GetInterface(string version, ref System.Guid interfaceId, out System.IntPtr instance);
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int GetVersionString(string filePath, System.Text.StringBuilder buffer, ref uint bufferLength);
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot12();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot13();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot14();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot15();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot16();
			}
			/// <summary>
			/// Twenty-three placeholder slots precede StrongNameSignatureVerificationEx so that it
			/// lands on the correct vtable entry. The trailing slots may be left out without moving
			/// it, but nothing may be inserted before it.
			/// </summary>
			[System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.Guid("9FD93CCF-3280-4391-B3A9-96E1CDE77C8D"), System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
			private interface IClrStrongName
			{
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot17();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot18();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot19();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot20();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot21();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot22();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot23();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot24();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot25();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot26();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot27();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot28();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot29();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot30();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot31();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot32();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot33();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot34();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot35();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot36();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int StrongNameSignatureVerificationEx(string filePath, byte forceVerification, ref byte wasVerified);
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot37();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot38();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot39();
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
				int ReservedSlot40();
			}
		}
    }
}
