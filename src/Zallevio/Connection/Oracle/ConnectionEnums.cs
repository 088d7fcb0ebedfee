namespace Zallevio.Connection.Oracle
{
    /// <summary>
    /// 服务器连接模式：TNS 为连接说明（主机、端口、SID / 服务名），Tns 为 TNS 别名或连接串
    /// </summary>
    public enum ConnectMode
    {
        TNS,
        Tns
    }

    /// <summary>
    /// 登录身份（None 以外的值作为 DBA Privilege 传给连接串）
    /// </summary>
    public enum LoginAuthenticationMode
    {
        None,
        SYSDBA,
        SYSOPER
    }

    public enum FailoverType
    {
        SESSION,
        SELECT,
        NONE
    }

    public enum FailoverMethod
    {
        BASIC,
        PRECONNECT
    }

    /// <summary>
    /// 表存在性检查的结果（COUNT 值）
    /// </summary>
    public enum ExistenceTableResult
    {
        NoExist = 0
    }
}
