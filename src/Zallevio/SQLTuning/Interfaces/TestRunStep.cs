/*
 * Test run stages; Completed follows TestRunSQL and equals 1.
 */
namespace Zallevio.SQLTuning.Interfaces
{
    public enum TestRunStep
    {
        TestRunSQL = 0,

        Completed
    }
}
