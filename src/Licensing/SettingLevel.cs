/*
 * Setting levels 0–3 with Disable as 0, so a default-initialised value means Disable; each carries
 * a matching StringValue.
 */
namespace Licensing
{
    public enum SettingLevel
    {
        [Zallevio.Common.Business.StringValue("Disable")]Disable = 0, 
        [Zallevio.Common.Business.StringValue("Low")]Low = 1, 
        [Zallevio.Common.Business.StringValue("Medium")]Medium = 2, 
        [Zallevio.Common.Business.StringValue("High")]High = 3
    }
}
