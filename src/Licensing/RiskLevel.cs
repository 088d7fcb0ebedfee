/*
 * Risk levels Low, Medium and High (0–2), each tagged with a StringValue equal to its name.
 */
namespace Licensing
{
    public enum RiskLevel
    {
        [Zallevio.Common.Business.StringValue("Low")]
        Low = 0,
        [Zallevio.Common.Business.StringValue("Medium")]
        Medium = 1,
        [Zallevio.Common.Business.StringValue("High")]
        High = 2
    }
}
