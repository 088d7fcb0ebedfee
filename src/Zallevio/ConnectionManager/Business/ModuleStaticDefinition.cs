namespace Zallevio.ConnectionManager.Business
{
    public static class ModuleStaticDefinition
    {
        /// <summary>
        /// 新连接主键（AutoID）的时间格式
        /// </summary>
        public const string DateTimeFormatText = "yyyyMMddHHmmssfff";
    }
}
