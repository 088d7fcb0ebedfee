namespace Zallevio.Infrastructure.Interface
{
    public interface ILogOptionService : IBaseOptionService<ILogOption>
    {
    }
}
