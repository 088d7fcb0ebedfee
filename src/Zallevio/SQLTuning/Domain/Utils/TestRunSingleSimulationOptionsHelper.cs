/*
 * Loads and saves the single-run test options through an OptionStore. GetTestRunOptions builds a
 * TestRunSingleOptions from the execute mode and the retrieval settings, and SaveTestRunOptions
 * writes the same three keys back. Each value read from the store is converted from its string
 * form, and a null value falls back to the static default. Both directions must share the key
 * names for a saved value to be read back.
 */
using Annotations;
using Zallevio.Module.Common.Business.DataModel;
using Zallevio.SQLTuning.Domain.DataModels;
using Zallevio.SQLTuning.Interfaces;

namespace Zallevio.SQLTuning.Domain.Utils
{
    public static class TestRunSingleSimulationOptionsHelper
    {
        #region Private fields

        /// <summary>
        /// The three keys below name the stored settings; renaming one leaves values already saved
        /// under the old name unread.
        /// </summary>
        private static string ModeKey = "SingleModeExecuteMode";
        private static TestRunExecuteMode ModeDefault = (TestRunExecuteMode)ResourceBuffer.ReadInt32(192);
        private static string MethodKey = "SingleModeRetrievalMethod";
        private static string MultiTimesKey = "SingleModeMultiTimes";
        private static SingleRetrievalMethod MethodDefault = (SingleRetrievalMethod)ResourceBuffer.ReadInt32(196);
        private static int MultiTimesDefault = ResourceBuffer.ReadInt32(200);

        #endregion

        public static TestRunSingleOptions GetTestRunOptions()
        {
            var store = new OptionStore((StorageProvider)ResourceBuffer.ReadInt32(172));
            var options = new TestRunSingleOptions();
            options.Mode = GetMode(store);
            options.Retrieval = GetMethod(store);
            return options;
        }

        #region Private methods

        private static TestRunExecuteMode GetMode(OptionStore store)
        {
            // The default is passed to the store and is also kept for the null case. A non-null
            // value goes through ToString and is parsed back to the enum by ToEnum.
            var val = ((IOptionStore)store).GetValue(ModeKey, ModeDefault, ResourceBuffer.ReadInt32(176) != 0);
            if (val != null)
            {
                return Licensing.DefaultValues.ToEnum<TestRunExecuteMode>(val.ToString());
            }
            return ModeDefault;
        }

        private static SingleRunTimeRetrieval GetMethod(OptionStore store)
        {
            var method = new SingleRunTimeRetrieval();
            var val1 = ((IOptionStore)store).GetValue(MethodKey, MethodDefault, ResourceBuffer.ReadInt32(180) != 0);
            if (val1 != null)
            {
                method.Method = Licensing.DefaultValues.ToEnum<SingleRetrievalMethod>(val1.ToString());
            }
            else
            {
                method.Method = MethodDefault;
            }
            // If the store returns 5, ToString gives "5" and int.Parse yields 5; text that is not
            // a whole number makes int.Parse throw FormatException.
            var val2 = ((IOptionStore)store).GetValue(MultiTimesKey, MultiTimesDefault, ResourceBuffer.ReadInt32(184) != 0);
            if (val2 != null)
            {
                method.MultiTimes.Value = int.Parse(val2.ToString());
            }
            else
            {
                method.MultiTimes.Value = MultiTimesDefault;
            }
            return method;
        }

        #endregion

        public static void SaveTestRunOptions(TestRunSingleOptions options)
        {
            // The enums and the count are written as they are; GetMode and GetMethod read them
            // back through their string form.
            var store = new OptionStore((StorageProvider)ResourceBuffer.ReadInt32(188));
            ((IOptionStore)store).SetValue(ModeKey, options.Mode);
            ((IOptionStore)store).SetValue(MethodKey, options.Retrieval.Method);
            ((IOptionStore)store).SetValue(MultiTimesKey, options.Retrieval.MultiTimes.Value);
        }
    }
}
