namespace Support
{
    using System;
    using Zallevio.Connection.Oracle;

    /// <summary>
    /// 连接模型按偏移读取的常量，写成一张普通的表
    /// </summary>
    internal static class EmbeddedDataReader
    {
        internal static int ReadInt32(int aOffset)
        {
            switch (aOffset)
            {
                case 0: return 0;                       // ConnectionProfile.GetHashCode：由 Equals 比较 Key / Name / User
                case 32: return 0;                      // 新连接的数据库版本尚未确认
                case 60: return (int)ConnectMode.TNS;   // 新连接细节默认使用连接说明（主机、端口、SID）
                case 84: return 1521;                   // Oracle 监听的默认端口
                default: throw new ArgumentOutOfRangeException(nameof(aOffset));
            }
        }
    }

    internal static class EmbeddedStrings
    {
        internal static string ReadString(int aOffset)
        {
            switch (aOffset)
            {
                case 328: return "TCP";                 // 默认通信协议
                default: throw new ArgumentOutOfRangeException(nameof(aOffset));
            }
        }
    }
}
