/*
 * A generic service holding an option object of type T, which can be read, cloned, replaced and
 * persisted.
 */
namespace Zallevio.Infrastructure.Interface
{
    public interface IBaseOptionService<T>
    {
        void Save();
        T GetOptionsClone();

        T Options { get; }

        void Update(T aOption);
    }
}
