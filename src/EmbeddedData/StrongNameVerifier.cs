/*
 * Checks that the executing assembly carries an expected public key token and a valid strong-name
 * signature, and throws when the check fails. VerifyStrongName picks a path from the runtime's
 * major version and from IsMonoRuntime, both compared against integers read from
 * EmbeddedResourceReader. One path goes to ClrHostBinder and the other to
 * VerifyStrongNameByException. ClrHostBinder's static constructor builds five COM identifiers from
 * stored integers before any of its methods run. VerifyStrongNameInternal then compares token
 * bytes and calls VerifySignatureViaApi, which walks from CLRCreateInstance through GetRuntime and
 * GetInterface to the signature check and releases the wrappers in a finally block.
 */
using System;
using System.ComponentModel.Design;
using System.Reflection;
using System.Reflection.Emit;

using System.Runtime.InteropServices;
using System.Text;

namespace EmbeddedData {
    partial class StrongNameVerifier {


		/* StrongNameSignatureVerificationEx(LPCWSTR wszFilePath, BOOLEAN fForceVerification, BOOLEAN * pfWasVerified); */
		[DllImport("mscoree.dll", EntryPoint="StrongNameSignatureVerificationEx", CharSet=CharSet.Unicode)]
        internal static extern bool StrongNameSignatureVerificationEx(string filePath, [MarshalAs(UnmanagedType.I1)] bool forceVerification, [MarshalAs(UnmanagedType.I1)] ref bool wasVerified);

		/// <summary>
		/// Maps the lookup of the Mono.Runtime type to 1 when the type is absent and to 0 when it
		/// is present. It returns whether that number equals a stored integer, so the stored value
		/// decides which outcome counts as true.
		/// </summary>
		private static bool IsMonoRuntime() {
			bool isMono = (Type.GetType("Mono.Runtime") == null ? 1 : 0) == EmbeddedResourceReader.ReadInt32(2540);
			return isMono;
		}

		internal static void VerifyStrongName() {
			// Base64 form of the expected public key token; VerifyStrongNameInternal decodes it
			// and compares it byte by byte with the running assembly's token.
			string expectedPublicKeyToken = "TzgsIVyKLcI=";

			// Runtimes whose major version is below the stored threshold skip the native
			// interfaces entirely and go straight to the exception-based path.
			if (Environment.Version.Major >= EmbeddedResourceReader.ReadInt32(2544)) {
				if (!IsMonoRuntime()) {
					// use mscoree API
					ClrHostBinder.VerifyStrongNameInternal(expectedPublicKeyToken);
				} else {
					// use exception as slow but alternative approach
					VerifyStrongNameByException(expectedPublicKeyToken);
				}
			} else {
				// use exception as slow but alternative approach
				VerifyStrongNameByException(expectedPublicKeyToken);
			}
		}

		/// <summary>
		/// Holds the COM identifiers and interop declarations used to reach the native strong-name
		/// verifier through the CLR hosting interfaces; all of its state is static and is filled
		/// once by the static constructor.
		/// </summary>
		class ClrHostBinder {
    /// <summary>
    /// Validates the assembly strong name through the CLR metahost, runtime info and strong name interfaces.
    /// </summary>
    private static System.Guid strongNameClassId;
    /// <summary>
    /// Paired with strongNameClassId in the GetInterface call that yields the verifier interface.
    /// </summary>
    private static System.Guid strongNameInterfaceId;
    /// <summary>
    /// Class and interface identifiers passed to CreateClrInstance to obtain the first interface in
    /// the chain.
    /// </summary>
    private static System.Guid metaHostClassId;
    private static System.Guid metaHostInterfaceId;
    /// <summary>
    /// Interface identifier requested from GetRuntime for the second link of the chain.
    /// </summary>
    private static System.Guid runtimeInfoInterfaceId;

    /// <summary>
    /// Each Guid is assembled from eleven stored integers, cast to the uint, ushort and byte parts
    /// of the Guid constructor, so only the low bits of each stored value survive. The runtime runs
    /// this before the first use of any static member, so the identifiers are ready when
    /// VerifySignatureViaApi passes them by ref.
    /// </summary>
    static ClrHostBinder() {
			strongNameClassId = new System.Guid((uint)EmbeddedResourceReader.ReadInt32(2660), (ushort)EmbeddedResourceReader.ReadInt32(2664), (ushort)EmbeddedResourceReader.ReadInt32(2668), (byte)EmbeddedResourceReader.ReadInt32(2672), (byte)EmbeddedResourceReader.ReadInt32(2676), (byte)EmbeddedResourceReader.ReadInt32(2680), (byte)EmbeddedResourceReader.ReadInt32(2684), (byte)EmbeddedResourceReader.ReadInt32(2688), (byte)EmbeddedResourceReader.ReadInt32(2692), (byte)EmbeddedResourceReader.ReadInt32(2696), (byte)EmbeddedResourceReader.ReadInt32(2700));
			strongNameInterfaceId = new System.Guid((uint)EmbeddedResourceReader.ReadInt32(2704), (ushort)EmbeddedResourceReader.ReadInt32(2708), (ushort)EmbeddedResourceReader.ReadInt32(2712), (byte)EmbeddedResourceReader.ReadInt32(2716), (byte)EmbeddedResourceReader.ReadInt32(2720), (byte)EmbeddedResourceReader.ReadInt32(2724), (byte)EmbeddedResourceReader.ReadInt32(2728), (byte)EmbeddedResourceReader.ReadInt32(2732), (byte)EmbeddedResourceReader.ReadInt32(2736), (byte)EmbeddedResourceReader.ReadInt32(2740), (byte)EmbeddedResourceReader.ReadInt32(2744));
			metaHostClassId = new System.Guid((uint)EmbeddedResourceReader.ReadInt32(2748), (ushort)EmbeddedResourceReader.ReadInt32(2752), (ushort)EmbeddedResourceReader.ReadInt32(2756), (byte)EmbeddedResourceReader.ReadInt32(2760), (byte)EmbeddedResourceReader.ReadInt32(2764), (byte)EmbeddedResourceReader.ReadInt32(2768), (byte)EmbeddedResourceReader.ReadInt32(2772), (byte)EmbeddedResourceReader.ReadInt32(2776), (byte)EmbeddedResourceReader.ReadInt32(2780), (byte)EmbeddedResourceReader.ReadInt32(2784), (byte)EmbeddedResourceReader.ReadInt32(2788));
			metaHostInterfaceId = new System.Guid((uint)EmbeddedResourceReader.ReadInt32(2792), (ushort)EmbeddedResourceReader.ReadInt32(2796), (ushort)EmbeddedResourceReader.ReadInt32(2800), (byte)EmbeddedResourceReader.ReadInt32(2804), (byte)EmbeddedResourceReader.ReadInt32(2808), (byte)EmbeddedResourceReader.ReadInt32(2812), (byte)EmbeddedResourceReader.ReadInt32(2816), (byte)EmbeddedResourceReader.ReadInt32(2820), (byte)EmbeddedResourceReader.ReadInt32(2824), (byte)EmbeddedResourceReader.ReadInt32(2828), (byte)EmbeddedResourceReader.ReadInt32(2832));
			runtimeInfoInterfaceId = new System.Guid((uint)EmbeddedResourceReader.ReadInt32(2836), (ushort)EmbeddedResourceReader.ReadInt32(2840), (ushort)EmbeddedResourceReader.ReadInt32(2844), (byte)EmbeddedResourceReader.ReadInt32(2848), (byte)EmbeddedResourceReader.ReadInt32(2852), (byte)EmbeddedResourceReader.ReadInt32(2856), (byte)EmbeddedResourceReader.ReadInt32(2860), (byte)EmbeddedResourceReader.ReadInt32(2864), (byte)EmbeddedResourceReader.ReadInt32(2868), (byte)EmbeddedResourceReader.ReadInt32(2872), (byte)EmbeddedResourceReader.ReadInt32(2876));
		}

		/// <summary>
		/// Returns normally when the checks pass and throws a single combined exception otherwise.
		/// </summary>
		internal static void VerifyStrongNameInternal(string expectedPublicKeyToken)
		{
			// The starting value comes from a stored integer. Exceptions inside the try block are
			// captured rather than propagated, so the check at the end can append their message.
			bool verified = EmbeddedResourceReader.ReadInt32(2608) != 0;
			System.Exception failure = null;

			try
			{
				// The token comparison runs only for a non-null string longer than a stored
				// length; otherwise only the file signature check below applies.
				if (expectedPublicKeyToken != null && expectedPublicKeyToken.Length > EmbeddedResourceReader.ReadInt32(2612))
				{
					byte[] expectedToken = System.Convert.FromBase64String(expectedPublicKeyToken);
					if (expectedToken != null)
					{
						byte[] actualToken = Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
						// Both the loop start and the step come from stored integers, so they
						// decide which byte positions are compared. The first differing byte
						// throws, and that exception's message is appended to the final error.
						for (int index = EmbeddedResourceReader.ReadInt32(2616); index < expectedToken.Length; index += EmbeddedResourceReader.ReadInt32(2620))
						{
							if (expectedToken[index] != actualToken[index])
							{
								throw new System.Exception("Public Key mistmatch");
							}
						}
					}
				}

				string location = Assembly.GetExecutingAssembly().Location;
				// An assembly loaded without a file, for example from a byte array, reports an
				// empty Location. No file can be checked then, so verified takes a stored default
				// instead.
				if (location == null || location.Length == 0)
				{
					verified = EmbeddedResourceReader.ReadInt32(2624) != 0;
				}
				else
				{
					verified = VerifySignatureViaApi(location);
					if (!verified)
					{
						// Turning a false result into an exception puts a reason into the final
						// error message.
						throw new System.Exception("Verification via API failed.");
					}
				}
			}
			catch (System.Exception exception)
			{
				failure = exception;
			}

			// An exception thrown before verified is reassigned leaves it at the value read on
			// entry. So whether a token mismatch alone reaches this throw depends on that stored
			// value.
			if (!verified)
			{
				string message = "Strong name validation for the assembly '" + Assembly.GetExecutingAssembly().GetName().Name + "'  failed. Assembly not strong-named or is tampered. ";
				if (failure != null)
				{
					message += failure.Message;
				}
				throw new System.Exception(message);
			}
		}

    /// <summary>
    /// With IUnknown-based dispatch, declaration order fixes each method's vtable slot. The
    /// placeholder methods only hold positions, and VerifyAssemblySignature must stay after exactly
    /// twenty of them.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]

    [Guid("9FD93CCF-3280-4391-B3A9-96E1CDE77C8D")]
    private interface IStrongNameVerifier

    {

       [PreserveSig]
       int VerifierOperation01();

       [PreserveSig]
       int VerifierOperation02();

       [PreserveSig]
       int VerifierOperation03();

       [PreserveSig]
       int VerifierOperation04();

       [PreserveSig]
       int VerifierOperation05();

       [PreserveSig]
       int VerifierOperation06();

       [PreserveSig]
       int VerifierOperation07();

       [PreserveSig]
       int VerifierOperation08();

       [PreserveSig]
       int VerifierOperation09();

       [PreserveSig]
       int VerifierOperation10();

       [PreserveSig]
       int VerifierOperation11();

       [PreserveSig]
       int VerifierOperation12();

       [PreserveSig]
       int VerifierOperation13();

       [PreserveSig]
       int VerifierOperation14();

       [PreserveSig]
       int VerifierOperation15();

       [PreserveSig]
       int VerifierOperation16();

       [PreserveSig]
       int VerifierOperation17();

       [PreserveSig]
       int VerifierOperation18();

       [PreserveSig]
       int VerifierOperation19();

       [PreserveSig]
         int VerifierOperation20();

       /// <summary>
       /// Returns an HRESULT where 0 means success; wasVerified receives a byte flag that the
       /// caller requires to equal 1.
       /// </summary>
       [PreserveSig]
       int VerifyAssemblySignature(string filePath, byte forceVerification, ref byte wasVerified);

       [PreserveSig]
       int VerifierOperation21();

       [PreserveSig]
       int VerifierOperation22();

       [PreserveSig]
       int VerifierOperation23();

       [PreserveSig]
       int VerifierOperation24();

    }


    /// <summary>
    /// Six placeholder slots come before GetInterface to match its vtable position, so inserting or
    /// removing one would shift the call to a different native method.
    /// </summary>
    [ComImport]
    [Guid("BD39D1D2-BA2F-486a-89B0-B4B0CB466891")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    private interface IRuntimeProvider
    {

       [PreserveSig]
       int ProviderOperation01();

       [PreserveSig]
       int ProviderOperation02();

       [PreserveSig]
       int ProviderOperation03();

       [PreserveSig]
       int ProviderOperation04();

       [PreserveSig]
       int ProviderOperation05();

       [PreserveSig]
       int ProviderOperation06();

       /// <summary>
       /// instance is passed by ref, and VerifySignatureViaApi resets the pointer to zero before
       /// each use.
       /// </summary>
       [PreserveSig]
       int GetInterface(ref System.Guid classId, ref System.Guid interfaceId, ref System.IntPtr instance);

       [PreserveSig]
       int ProviderOperation07();

       [PreserveSig]
       int ProviderOperation08();

       [PreserveSig]
       int ProviderOperation09();

       [PreserveSig]
       int ProviderOperation10();

       [PreserveSig]
       int ProviderOperation11();
    }


    /// <summary>
    /// GetRuntime occupies the first slot after the IUnknown methods, so it must stay declared
    /// first.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("D332DB9E-B9B3-4125-8207-A14884F53216")]
    private interface IRuntimeInfoProvider
		{

       /// <summary>
       /// version is a string such as v4.0.30319 built from the running runtime's version; runtime
       /// receives the requested interface pointer.
       /// </summary>
       [PreserveSig]
       int GetRuntime(string version, ref System.Guid interfaceId, out System.IntPtr runtime);

       [PreserveSig]
       int ReadVersionString(string filePath, System.Text.StringBuilder buffer, ref uint bufferLength);

       [PreserveSig]
       int InfoOperation01();

       [PreserveSig]
       int InfoOperation02();

       [PreserveSig]
       int InfoOperation03();

       [PreserveSig]
       int InfoOperation04();

		[PreserveSig]
       int InfoOperation05();
    }


    /// <summary>
    /// Native entry point that yields the first interface pointer; the caller treats a non-zero
    /// return or a null pointer as failure.
    /// </summary>
    [DllImport("mscoree.dll", EntryPoint = "CLRCreateInstance", CharSet = CharSet.Unicode)]
    private static extern int CreateClrInstance(

		/* [in] */ ref System.Guid classId,

		/* [in] */ ref System.Guid interfaceId,

		/* [out] */ out System.IntPtr instance);

    /// <summary>
    /// This is the strong name sign verification using native mscoree.dll API
    /// </summary>
    /// <param name="assemblyPath">path</param>
        private static bool VerifySignatureViaApi(string assemblyPath)
		{

			// The three wrappers are declared outside the try so the finally block can release
			// whichever of them were created.
			IRuntimeInfoProvider metaHost = null;

			IRuntimeProvider runtimeInfo = null;

			IStrongNameVerifier strongName = null;

			try
			{

				/* obtain the runtime host version */
				System.IntPtr pointer = System.IntPtr.Zero;

				// Each step continues only on a zero HRESULT and a non-null pointer; any failure
				// falls through the nested ifs to the final return false after cleanup.
				int result = CreateClrInstance(ref metaHostClassId, ref metaHostInterfaceId, out pointer);

				// The raw pointer is released right after wrapping because the runtime callable
				// wrapper holds its own reference; the wrapper itself is released in the finally
				// block.
				if (result == 0 && pointer != System.IntPtr.Zero)
				{

				 	/* cast to the metahost interface */
					metaHost = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(pointer) as IRuntimeInfoProvider;

					/* release system.IntPtr instance */
					System.Runtime.InteropServices.Marshal.Release(pointer);

					/* determine the runtime version to use */
					string version = System.Environment.Version.ToString();
					// Drops the last dotted component and prefixes v. Environment.Version
					// 4.0.30319.42000 becomes 4.0.30319, then v4.0.30319.
					version = "v" + version.Substring(0, version.LastIndexOf(char.Parse(".")));
					
					/* reset for next call*/
					pointer = System.IntPtr.Zero;

					/* obtain ICLRRuntimeInfo interface */
					result = metaHost.GetRuntime(version, ref runtimeInfoInterfaceId, out pointer);

					if (result == 0 && pointer != System.IntPtr.Zero)
					{

						/* cast to the runtime info interface */

						runtimeInfo = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(pointer) as IRuntimeProvider;
						/* release system.IntPtr instance */
						System.Runtime.InteropServices.Marshal.Release(pointer);

						/* reinitialize */
						pointer = System.IntPtr.Zero;

						/* obtain ICLRStrongName interface */
						result = runtimeInfo.GetInterface(ref strongNameClassId, ref strongNameInterfaceId, ref pointer);
 
						if (result == 0 && pointer != System.IntPtr.Zero)
						{

							/* cast to the strong name interface */

							strongName = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(pointer) as IStrongNameVerifier;
							/* release system.IntPtr instance */
							System.Runtime.InteropServices.Marshal.Release(pointer);

							byte wasVerified = 0;

							// Success needs both a zero HRESULT and wasVerified equal to 1; any
							// other flag value or a failing call yields false.
							result = strongName.VerifyAssemblySignature(assemblyPath, 1, ref wasVerified);

							return result == 0 && wasVerified == 1;
						}
					}
				}
			}
			finally
			{

				// Wrappers are released in reverse order of acquisition and only if they were
				// created, so an early failure still frees whatever exists.
				if (strongName != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(strongName);

					strongName = null;

				}

				if (runtimeInfo != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(runtimeInfo);

					runtimeInfo = null;

				}

				if (metaHost != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(metaHost);

					metaHost = null;

				}

			}

			// Reached only when a step in the interface chain failed; the return in the innermost
			// block covers both the pass and the fail results of the signature check.
			return false;

		}
		}

    }
}
