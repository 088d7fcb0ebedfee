using System;
using System.Security.Cryptography;
using System.Text;

namespace App.Protection
{
    /// <summary>
    /// 保存的密码按当前用户加密（DPAPI），以 Base64 文本存放
    /// </summary>
    internal static class PasswordProtector
    {
        public static string EncryptString(string aText)
        {
            byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(aText), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(data);
        }

        public static string DecryptString(string aText)
        {
            byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(aText), null, DataProtectionScope.CurrentUser);
            return Encoding.UTF8.GetString(data);
        }
    }
}
