/*
 * Predefined intelligence levels numbered from 1, so LevelFive equals 5.
 */
namespace Zallevio.SQLTuning.Interfaces
{
    public enum PredefinedLevels
    {
        LevelOne = 1,

        LevelTwo,

        LevelThree,

        LevelFour,

        LevelFive
    }
}
