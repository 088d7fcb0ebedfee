// Stand-in for System.Waf (WPF Application Framework), written from the program's calls.
namespace System.Waf.Applications.Services
{
    /// <summary>Shows messages and questions to the user; owner is a window, a view model or null.</summary>
    public interface IMessageService
    {
        void ShowMessage(object owner, string message);

        void ShowWarning(object owner, string message);

        void ShowError(object owner, string message);

        /// <summary>Yes → true, No → false, Cancel → null.</summary>
        bool? ShowQuestion(object owner, string message);

        bool ShowYesNoQuestion(object owner, string message);
    }
}

namespace System.Waf.Applications
{
    using System.Waf.Applications.Services;

    /// <summary>The owner-less forms of the IMessageService calls (visible wherever System.Waf.Applications is imported).</summary>
    public static class MessageServiceExtensions
    {
        public static void ShowMessage(this IMessageService service, string message) => service.ShowMessage(null, message);

        public static void ShowWarning(this IMessageService service, string message) => service.ShowWarning(null, message);

        public static void ShowError(this IMessageService service, string message) => service.ShowError(null, message);

        public static bool ShowYesNoQuestion(this IMessageService service, string message) => service.ShowYesNoQuestion(null, message);
    }
}
