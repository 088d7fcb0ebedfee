/*
 * Ranks with explicit values: Primary 0, Secondary 1, Tertiary 2.
 */
namespace Licensing
{
    public enum RankOrder{Primary = 0, Secondary = 1, Tertiary = 2}
}
