using System;
using System.Collections.Generic;
using System.Reflection;

namespace DebugDetection
{
    /// <summary>
    /// The constants StrongNameVerifier reads by offset, as a plain table.
    /// </summary>
    internal static class ResourceBlob
    {
        private static readonly Dictionary<int, int> Values = new Dictionary<int, int>
        {
            { 112, 0 },   // IsMonoRuntime: Mono when Type.GetType("Mono.Runtime") is found
            { 116, 4 },   // the CLR 4 metahost API from runtime version 4 on
            { 180, 0 },   // not verified until the check succeeds
            { 184, 0 },   // a public key token is given
            { 188, 0 },   // token bytes compared from the first
            { 192, 1 },   // one by one
            { 196, 1 },   // an assembly loaded without a file has nothing to verify
        };

        internal static int ReadInt32(int aOffset)
        {
            return Values[aOffset];
        }
    }

    internal partial class StrongNameVerifier
    {
        /// <summary>
        /// The check before CLR 4 and on Mono: the signature through the legacy mscoree export.
        /// </summary>
        private static void Check35(string publicKey)
        {
            bool wasVerified = false;
            if (!StrongNameSignatureVerificationEx(Assembly.GetExecutingAssembly().Location, true, ref wasVerified))
            {
                throw new Exception("Strong name validation for the assembly '" + Assembly.GetExecutingAssembly().GetName().Name + "' failed.");
            }
        }
    }
}
