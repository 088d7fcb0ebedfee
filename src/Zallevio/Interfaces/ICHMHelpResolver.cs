namespace Zallevio.Interfaces
{
    public interface ICHMHelpResolver
    {
        string CHMFile { get; }

        string ResolveTopicName(string aTopicName);
    }

    public interface IHelperService
    {
        void Initialize();
    }
}
