/*
 * Holds one LogOption that the constructor creates and loads. Options hands out that live object,
 * and GetOptionsClone returns the result of its Clone for editing. Update passes a changed option
 * to the live object's Update, and Save persists it.
 */
using System.ComponentModel.Composition;
using Zallevio.Infrastructure.Interface;

namespace App.StrongName
{
    [Export(typeof(ILogOptionService))]
    internal class LogOptionService
        :ILogOptionService
        ,IBaseOptionService<ILogOption>
    {
        private LogOption MyOptions;

        [ImportingConstructor]
        public LogOptionService()
        {
            MyOptions = new LogOption();
            MyOptions.Load();
        }

        public ILogOption GetOptionsClone()
        {
            return (LogOption)MyOptions.Clone();
        }

        public ILogOption Options
        {
            get
            {
                return MyOptions;
            }
        }

        public void Save()
        {
            this.MyOptions.Save();
        }

        public void Update(ILogOption aOption)
        {
            this.MyOptions.Update(aOption);
        }
    }
}
