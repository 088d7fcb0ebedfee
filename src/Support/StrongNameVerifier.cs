/*
 * Checks at run time that the executing assembly still carries its expected strong name.
 * VerifyStrongName picks a path: when the runtime's major version reaches a stored threshold and
 * IsMonoRuntime is false, NativeMethods compares the assembly's public key token with an expected
 * Base64 token and then asks the CLR hosting COM interfaces to verify the signature of the file on
 * disk; otherwise VerifyStrongNameFallback gets the same token. Thresholds, loop bounds, flags and
 * interface GUIDs are read from EmbeddedDataReader at fixed offsets. A failed check ends in a
 * thrown Exception whose message names the assembly.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace Support
{
	internal partial class StrongNameVerifier
	{
		/// <summary>
		/// Imports the mscoree entry point directly; U1 marshaling makes each bool a single byte to
		/// match the one-byte boolean parameters of the native function.
		/// </summary>
		[DllImport("mscoree.dll", EntryPoint = "StrongNameSignatureVerificationEx", CharSet = CharSet.Unicode)]
		internal static extern bool StrongNameSignatureVerificationEx(string assemblyPath, [MarshalAs(UnmanagedType.U1)] bool forceVerification, [MarshalAs(UnmanagedType.U1)] ref bool wasVerified);

		private static bool IsMonoRuntime()
		{
			// Encodes whether Type.GetType finds Mono.Runtime as 0 (found) or 1 (not found) and
			// compares that with the int stored at offset 412, so the outcome depends on both.
			return (Type.GetType("Mono.Runtime") == null ? 1 : 0) == EmbeddedDataReader.ReadInt32(412);
		}

		internal static void VerifyStrongName()
		{
			string publicKeyToken = "TzgsIVyKLcI=";
			if (Environment.Version.Major >= EmbeddedDataReader.ReadInt32(416) && !IsMonoRuntime())
			{
				NativeMethods.ValidateStrongName(publicKeyToken);
				return;
			}
			VerifyStrongNameFallback(publicKeyToken);
		}

		private class NativeMethods
		{
			/// <summary>
			/// Filled once by the static constructor and passed by ref because the native calls
			/// take pointers to GUIDs.
			/// </summary>
			private static Guid StrongNameClassId;
			private static Guid StrongNameInterfaceId;
			private static Guid MetaHostClassId;
			private static Guid MetaHostInterfaceId;
			private static Guid RuntimeInfoInterfaceId;

			[DllImport("mscoree.dll", EntryPoint = "CLRCreateInstance")]
			private static extern int CreateClrInstance(ref Guid classId, ref Guid interfaceId, ref nint instance);

			/// <summary>
			/// Runs before NativeMethods is first used, so the GUIDs are set before
			/// VerifyWithClrHost reads them; offsets step by 44 because each GUID is stored as
			/// eleven 4-byte ints.
			/// </summary>
			static NativeMethods()
			{
				StrongNameClassId = ReadGuid(532);
				StrongNameInterfaceId = ReadGuid(576);
				MetaHostClassId = ReadGuid(620);
				MetaHostInterfaceId = ReadGuid(664);
				RuntimeInfoInterfaceId = ReadGuid(708);
			}

			private static Guid ReadGuid(int offset)
			{
				// Each GUID component is stored as a full int 4 bytes apart and truncated to its
				// field width; for offset 532 the ints sit at 532, 536 and so on up to 572.
				return new Guid(
					(uint)EmbeddedDataReader.ReadInt32(offset),
					(ushort)EmbeddedDataReader.ReadInt32(offset + 4),
					(ushort)EmbeddedDataReader.ReadInt32(offset + 8),
					(byte)EmbeddedDataReader.ReadInt32(offset + 12),
					(byte)EmbeddedDataReader.ReadInt32(offset + 16),
					(byte)EmbeddedDataReader.ReadInt32(offset + 20),
					(byte)EmbeddedDataReader.ReadInt32(offset + 24),
					(byte)EmbeddedDataReader.ReadInt32(offset + 28),
					(byte)EmbeddedDataReader.ReadInt32(offset + 32),
					(byte)EmbeddedDataReader.ReadInt32(offset + 36),
					(byte)EmbeddedDataReader.ReadInt32(offset + 40));
			}

			internal static void ValidateStrongName(string publicKeyToken)
			{
				// Starts from a stored flag; if the try block throws, verified keeps whatever
				// value it held at that moment, and only that value decides the final throw.
				bool verified = (byte)EmbeddedDataReader.ReadInt32(480) != 0;
				Exception failure = null;
				try
				{
					// The token comparison is skipped when the token is null or not longer than a
					// stored minimum; the loop start and step are stored values too, and any
					// differing byte throws.
					if (publicKeyToken != null && publicKeyToken.Length > EmbeddedDataReader.ReadInt32(484))
					{
						byte[] expectedToken = Convert.FromBase64String(publicKeyToken);
						if (expectedToken != null)
						{
							byte[] actualToken = Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
							for (int i = EmbeddedDataReader.ReadInt32(488); i < expectedToken.Length; i += EmbeddedDataReader.ReadInt32(492))
							{
								if (expectedToken[i] != actualToken[i])
								{
									throw new Exception("Public Key mistmatch");
								}
							}
						}
					}

					string location = Assembly.GetExecutingAssembly().Location;
					// Location is empty when the assembly was loaded from a byte array, so there
					// is no file to check and the result comes from a stored flag instead.
					if (location == null || location.Length == 0)
					{
						verified = (byte)EmbeddedDataReader.ReadInt32(496) != 0;
					}
					else
					{
						verified = VerifyWithClrHost(location);
						if (!verified)
						{
							throw new Exception("Verification via API failed.");
						}
					}
				}
				catch (Exception ex)
				{
					failure = ex;
				}

				if (!verified)
				{
					// The caught exception's message, if any, is appended so the cause reaches the
					// caller.
					string message = "Strong name validation for the assembly '" + Assembly.GetExecutingAssembly().GetName().Name + "'  failed. Assembly not strong-named or is tampered. ";
					if (failure != null)
					{
						message += failure.Message;
					}
					throw new Exception(message);
				}
			}

			/// <summary>
			/// Walks the hosting chain: a metahost from CLRCreateInstance, the runtime for the
			/// current version, the strong-name interface from that runtime, and finally verifies
			/// the file at assemblyPath. Each step goes on only on HRESULT 0 with a non-null
			/// pointer; a failed step falls through to the stored result at the end.
			/// </summary>
			private static bool VerifyWithClrHost(string assemblyPath)
			{
				IClrMetaHost metaHost = null;
				IClrInterfaceHost runtimeInfo = null;
				IClrStrongName strongName = null;
				try
				{
					nint pointer = IntPtr.Zero;
					int result = CreateClrInstance(ref MetaHostClassId, ref MetaHostInterfaceId, ref pointer);
					if (result == 0 && pointer != IntPtr.Zero)
					{
						metaHost = Marshal.GetObjectForIUnknown(pointer) as IClrMetaHost;
						// The wrapper from GetObjectForIUnknown holds its own reference, so the
						// reference handed out by the native call is released at once; the same
						// pattern repeats for each later pointer.
						Marshal.Release(pointer);

						string version = Environment.Version.ToString();
						// Builds a "v"-prefixed version name from Environment.Version; Substring's
						// second argument is a length, here the index of the last occurrence of a
						// stored character.
						version = "v" + version.Substring(EmbeddedDataReader.ReadInt32(500), version.LastIndexOf((char)EmbeddedDataReader.ReadInt32(504)));

						pointer = IntPtr.Zero;
						// RuntimeInfoInterfaceId selects the interface the returned pointer
						// implements, which must match IClrInterfaceHost for the cast to succeed.
						result = metaHost.GetRuntime(version, ref RuntimeInfoInterfaceId, out pointer);
						if (result == 0 && pointer != IntPtr.Zero)
						{
							runtimeInfo = Marshal.GetObjectForIUnknown(pointer) as IClrInterfaceHost;
							Marshal.Release(pointer);

							pointer = IntPtr.Zero;
							result = runtimeInfo.GetInterface(ref StrongNameClassId, ref StrongNameInterfaceId, ref pointer);
							if (result == 0 && pointer != IntPtr.Zero)
							{
								strongName = Marshal.GetObjectForIUnknown(pointer) as IClrStrongName;
								Marshal.Release(pointer);

								byte wasVerified = (byte)EmbeddedDataReader.ReadInt32(508);
								result = strongName.StrongNameSignatureVerification(assemblyPath, (byte)EmbeddedDataReader.ReadInt32(512), ref wasVerified);
								// A nonzero HRESULT yields the stored value at 524; otherwise the
								// result comes from comparing wasVerified with the value at 516
								// and that outcome with the value at 520.
								return (result != 0
									? EmbeddedDataReader.ReadInt32(524)
									: ((wasVerified == EmbeddedDataReader.ReadInt32(516) ? 1 : 0) == EmbeddedDataReader.ReadInt32(520) ? 1 : 0)) != 0;
							}
						}
					}
				}
				finally
				{
					// Releases the wrappers in reverse order of acquisition, also after a return
					// or an exception in the try block.
					if (strongName != null)
					{
						Marshal.ReleaseComObject(strongName);
						strongName = null;
					}
					if (runtimeInfo != null)
					{
						Marshal.ReleaseComObject(runtimeInfo);
						runtimeInfo = null;
					}
					if (metaHost != null)
					{
						Marshal.ReleaseComObject(metaHost);
						metaHost = null;
					}
				}
				// Reached only when some step in the chain produced no usable pointer.
				return EmbeddedDataReader.ReadInt32(528) != 0;
			}

			/// <summary>
			/// Placeholder methods keep each used method at the same vtable slot as in the native
			/// interface; adding, removing or reordering any entry shifts the slots and calls a
			/// different native method.
			/// </summary>
			[ComImport]
			[Guid("D332DB9E-B9B3-4125-8207-A14884F53216")]
			[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
			private interface IClrMetaHost
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				int GetRuntime(string version, ref Guid interfaceId, out nint runtime);

				[MethodImpl(MethodImplOptions.PreserveSig)]
				int GetVersionFromFile(string filePath, StringBuilder buffer, ref uint bufferLength);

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

			/// <summary>
			/// The verification method must stay the twenty-first method after IUnknown, behind
			/// twenty placeholders.
			/// </summary>
			[ComImport]
			[Guid("9FD93CCF-3280-4391-B3A9-96E1CDE77C8D")]
			[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
			private interface IClrStrongName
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

				[MethodImpl(MethodImplOptions.PreserveSig)]
				int StrongNameSignatureVerification(string filePath, byte inFlags, ref byte outFlags);

				[MethodImpl(MethodImplOptions.PreserveSig)]
				int Reserved37();

				[MethodImpl(MethodImplOptions.PreserveSig)]
				int Reserved38();

				[MethodImpl(MethodImplOptions.PreserveSig)]
				int Reserved39();

				[MethodImpl(MethodImplOptions.PreserveSig)]
				int Reserved40();
			}

			/// <summary>
			/// GetInterface must stay the seventh method, behind six placeholders.
			/// </summary>
			[ComImport]
			[Guid("BD39D1D2-BA2F-486a-89B0-B4B0CB466891")]
			[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
			private interface IClrInterfaceHost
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
				int GetInterface(ref Guid classId, ref Guid interfaceId, ref nint instance);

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

			private class UnusedState
			{
			}
		}
	}
}
