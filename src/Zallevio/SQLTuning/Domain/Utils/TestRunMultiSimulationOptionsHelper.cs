/*
 * Reads and writes the test-run settings for multi-simulation runs as separate keyed values in an
 * option store. Each public getter creates an OptionStore and fills one settings object section by
 * section through the private readers. Each reader fetches a key, converts the stored value's text
 * to an enum, int, TimeSpan or bool, and falls back to the matching default field when the read
 * returns null. Two readers also narrow modes that depend on the original statement when the
 * caller says it is absent. The two save methods write the same keys back, and the
 * selected-options save leaves out the criteria keys.
 */
using System;
using Annotations;
using Zallevio.SQLTuning.Interfaces;
using Zallevio.Module.Common.Business.DataModel;
using Zallevio.SQLTuning.Domain.DataModels;

namespace Zallevio.SQLTuning.Domain.Utils
{
    public static class TestRunMultiSimulationOptionsHelper
    {
        /// <summary>
        /// The order key comes from the resource string table rather than a literal. Reads and
        /// writes stay matched only because both go through this one field.
        /// </summary>
        private readonly static string TEST_RUN_ORDER = ResourceStrings.ReadInternedString(195);
        private readonly static string TEST_RUN_RETRIEVAL_METHOD = "TEST_RUN_RETRIEVAL_METHOD";
        private readonly static string TEST_RUN_EXECUTE_MODE = "TEST_RUN_EXECUTE_MODE";
		private readonly static string TEST_RUN_RETRIEVAL_USER_DEFINE_TIMES = "TEST_RUN_RETRIEVAL_USER_DEFINE_TIMES";
		private readonly static string TEST_RUN_RETRIEVAL_USER_DEFINE_ORGINAL_REFERENCE_TIME = "TEST_RUN_RETRIEVAL_USER_DEFINE_ORGINAL_REFERENCE_TIME";
		private readonly static string TEST_RUN_TERMINATION_MODE = "TEST_RUN_TERMINATION_MODE";
		private readonly static string TEST_RUN_TERMINATION_DELAY = "TEST_RUN_TERMINATION_DELAY";
		private readonly static string TEST_RUN_TERMINATION_PERCENTAGE_OF_ORIGINAL_TIME = "TEST_RUN_TERMINATION_PERCENTAGE_OF_ORIGINAL_TIME";
        private readonly static string TEST_RUN_TERMINATION_USER_DEFINED_TIME = "TEST_RUN_TERMINATION_USER_DEFINED_TIME";
        private readonly static string TEST_RUN_TERMINATION_USER_DEFINED_ALLOW_TERMINATION_ORGINAL = "TEST_RUN_TERMINATION_USER_DEFINED_ALLOW_TERMINATION_ORGINAL";
        private readonly static string TEST_RUN_CRITERIA_MODE = "TEST_RUN_CRITERIA_MODE";
        private readonly static string TEST_RUN_CRITERIA_NUMBER_OF_ALTERNATIVES = "TEST_RUN_CRITERIA_NUMBER_OF_ALTERNATIVES";
        private readonly static string TEST_RUN_CRITERIA_PERCENTAGE_OF_ALTERNATIVES = "TEST_RUN_CRITERIA_PERCENTAGE_OF_ALTERNATIVES";

        /// <summary>
        /// Each default is used twice: it is passed to the store as the fallback, and it is
        /// assigned directly when the read returns null.
        /// </summary>
        private readonly static RetrievalMethod TEST_RUN_RETRIEVAL_METHOD_DEFAULT = RetrievalMethod.AllOnce;
		private readonly static int TEST_RUN_RETRIEVAL_USER_DEFINE_TIMES_DEFAULT = 10;
		private readonly static int TEST_RUN_RETRIEVAL_USER_DEFINE_ORGINAL_REFERENCE_TIME_DEFAULT = 20;
		private readonly static TerminationCriteriaMode TEST_RUN_TERMINATION_MODE_DEFAULT = TerminationCriteriaMode.FastestSQL;
		private readonly static int TEST_RUN_TERMINATION_DELAY_DEFAULT = 5;
		private readonly static int TEST_RUN_TERMINATION_PERCENTAGE_OF_ORIGINAL_TIME_DEFAULT = 130;
		/// <summary>
		/// Five minutes. SaveTestRun*Options writes Time.ToString(), which produces the same
		/// "00:05:00" form, so TimeSpan.Parse in GetTermination can read the saved value back.
		/// </summary>
		private readonly static TimeSpan TEST_RUN_TERMINATION_USER_DEFINED_TIME_DEFAULT = TimeSpan.Parse("00:05:00");
		private readonly static bool TEST_RUN_TERMINATION_USER_DEFINED_ALLOW_TERMINATION_ORGINAL_DEFAULT = true;
        private readonly static TestRunCriteriaMode TEST_RUN_CRITERIA_MODE_DEFAULT = TestRunCriteriaMode.AllAlternatives;
        private readonly static int TEST_RUN_CRITERIA_NUMBER_OF_ALTERNATIVES_DEFAULT = 5;
        private readonly static int TEST_RUN_CRITERIA_PERCENTAGE_OF_ALTERNATIVES_DEFAULT = 50;

	    /// <summary>
	    /// The two flags only narrow modes, and only the modes that need the original statement.
	    /// For example, with aIsOriginalIncluded false, a stored UserDefined retrieval comes back
	    /// as AllOnce. Criteria are not loaded here, so result.TestRunCriteria keeps whatever
	    /// TestRunSelectedOptions starts with.
	    /// </summary>
	    public static TestRunSelectedOptions GetTestRunSelectedOptions(bool aIsOriginalIncluded, bool aIsOriginalAltHasStatistic)
	    {
	        // The store is built from a provider value read from ResourceBuffer and cast to
	        // StorageProvider. Each public method reads its own offset.
	        var readSettings = new OptionStore((StorageProvider)ResourceBuffer.ReadInt32(24));
	        var result = new TestRunSelectedOptions();

	        try
	        {
                // Each reader reads only its own keys and shares no state with the others, so the
                // four assignments do not depend on one another's order.
                result.Mode = GetMode(readSettings);
                result.Retrieval = GetRetrieval(readSettings, aIsOriginalIncluded);
                result.Termination = GetTermination(readSettings, aIsOriginalIncluded, aIsOriginalAltHasStatistic);
                result.TestRunOrder = GetTestRunOrder(readSettings);

	            return result;
	        }
	        finally
	        {
	            readSettings = null;
	        }
	    }

        /// <summary>
        /// Passes true for both flags, so no mode is narrowed and the retrieval and termination
        /// modes come back exactly as stored. This is the only getter that also loads the run
        /// criteria.
        /// </summary>
        public static TestRunAllOptions GetTestRunAllOptions()
        {
            var readSettings = new OptionStore((StorageProvider)ResourceBuffer.ReadInt32(28));
            var result = new TestRunAllOptions();

            try
            {
                result.Mode = GetMode(readSettings);
                result.Retrieval = GetRetrieval(readSettings, true);
                result.Termination = GetTermination(readSettings, true, true);
                result.TestRunCriteria = GetTestRunCriteria(readSettings);
                result.TestRunOrder = GetTestRunOrder(readSettings);

                return result;
            }
            finally
            {
                readSettings = null;
            }
        }

        private static TestRunOrder GetTestRunOrder(OptionStore aSettings)
        {
            var readSettings = (IOptionStore)aSettings;
            // Natural serves both as the store's fallback and as the result when the read yields
            // null.
            var runOrder = readSettings.GetReadDataObject(TEST_RUN_ORDER, TestRunOrder.Natural, true);
            if (runOrder != null)
            {
                // The stored value is turned into text and converted by name into the enum.
                return Licensing.DefaultValues.ToEnum<TestRunOrder>(runOrder.ToString());
            }
            return TestRunOrder.Natural;
        }

        private static TestRunExecuteMode GetMode(OptionStore aSettings)
        {
            var readSettings = (IOptionStore)aSettings;
            var mode = readSettings.GetReadDataObject(TEST_RUN_EXECUTE_MODE, TestRunExecuteMode.Static, true);
            if (mode != null)
            {
                return Licensing.DefaultValues.ToEnum<TestRunExecuteMode>(mode.ToString());
            }
            return TestRunExecuteMode.Static;
        }

        private static RunTimeRetrieval GetRetrieval(OptionStore aSettings, bool aIsOriginalIncluded)
        {
            var readSettings = (IOptionStore)aSettings;
            var result = new RunTimeRetrieval();

            var method = readSettings.GetReadDataObject(TEST_RUN_RETRIEVAL_METHOD, TEST_RUN_RETRIEVAL_METHOD_DEFAULT, true);
            if (method != null)
            {
                result.Method = Licensing.DefaultValues.ToEnum<RetrievalMethod>(method.ToString());
            }
            else
            {
                result.Method = TEST_RUN_RETRIEVAL_METHOD_DEFAULT;
            }

            // OriginalTwiceOtherOnce and UserDefined both need the original statement in the run.
            // Without it, either one drops to AllOnce; AllOnce and any other method pass through
            // unchanged.
            if (!aIsOriginalIncluded)
            {
                if (result.Method == RetrievalMethod.OriginalTwiceOtherOnce || result.Method == RetrievalMethod.UserDefined)
                {
                    result.Method = RetrievalMethod.AllOnce;
                }
            }

            // The user-defined counts are read whatever method was chosen. This keeps them
            // populated, so a later save writes them back instead of losing them.
            var times = readSettings.GetReadDataObject(TEST_RUN_RETRIEVAL_USER_DEFINE_TIMES, TEST_RUN_RETRIEVAL_USER_DEFINE_TIMES_DEFAULT, true);
            if (times != null)
            {
                // int.Parse throws FormatException on non-numeric text and OverflowException
                // outside the int range. Nothing here catches either exception, so it reaches the
                // caller of the public getter.
                result.UserDefine.RunTimes.Value = int.Parse(times.ToString());
            }
            else
            {
                result.UserDefine.RunTimes.Value = TEST_RUN_RETRIEVAL_USER_DEFINE_TIMES_DEFAULT;
            }

            var testRunTime = readSettings.GetReadDataObject(TEST_RUN_RETRIEVAL_USER_DEFINE_ORGINAL_REFERENCE_TIME, TEST_RUN_RETRIEVAL_USER_DEFINE_ORGINAL_REFERENCE_TIME_DEFAULT, true);
            if (testRunTime != null)
            {
                result.UserDefine.OriginalReferenceTime.Value = int.Parse(testRunTime.ToString());
            }
            else
            {
                result.UserDefine.OriginalReferenceTime.Value = TEST_RUN_RETRIEVAL_USER_DEFINE_ORGINAL_REFERENCE_TIME_DEFAULT;
            }

            return result;
        }

        private static TerminationCriteria GetTermination(OptionStore aSettings, bool aIsOriginalIncluded, bool aIsOriginalAltHasStatistic)
        {
            var readSettings = (IOptionStore)aSettings;
            var result = new TerminationCriteria();

            // An absent value gives FastestSQL through the default.
            var mode = readSettings.GetReadDataObject(TEST_RUN_TERMINATION_MODE, TEST_RUN_TERMINATION_MODE_DEFAULT, true);
            if (mode != null)
            {
                result.Mode = Licensing.DefaultValues.ToEnum<TerminationCriteriaMode>(mode.ToString());
            }
            else
            {
                result.Mode = TEST_RUN_TERMINATION_MODE_DEFAULT;
            }

            // PercentageOfOriginal is dropped only when both flags are false. Example: original
            // not included but with statistics (false, true) keeps PercentageOfOriginal, while
            // (false, false) turns it into FastestSQL. GetTestRunAllOptions passes (true, true)
            // and never reaches the inner check.
            if (!aIsOriginalIncluded && !aIsOriginalAltHasStatistic)
            {
                if (result.Mode == TerminationCriteriaMode.PercentageOfOriginal)
                {
                    result.Mode = TEST_RUN_TERMINATION_MODE_DEFAULT;
                }
            }

            var delay = readSettings.GetReadDataObject(TEST_RUN_TERMINATION_DELAY, TEST_RUN_TERMINATION_DELAY_DEFAULT, true);
            if (delay != null)
            {
                // Like every int read here, this throws on stored text that is not an integer.
                result.Delay.Value = int.Parse(delay.ToString());
            }
            else
            {
                result.Delay.Value = TEST_RUN_TERMINATION_DELAY_DEFAULT;
            }

            var percentage = readSettings.GetReadDataObject(TEST_RUN_TERMINATION_PERCENTAGE_OF_ORIGINAL_TIME, TEST_RUN_TERMINATION_PERCENTAGE_OF_ORIGINAL_TIME_DEFAULT, true);
            if (percentage != null)
            {
                // The default 130 is held as a whole number, not as a fraction.
                result.PercentageOfOriginalTime.Value = int.Parse(percentage.ToString());
            }
            else
            {
                result.PercentageOfOriginalTime.Value = TEST_RUN_TERMINATION_PERCENTAGE_OF_ORIGINAL_TIME_DEFAULT;
            }

            // The user-defined time and the allow-original flag are assigned through this cast
            // reference to result.UserDefined.
            var termination = (UserDefinedTermination) result.UserDefined;
            var time = readSettings.GetReadDataObject(TEST_RUN_TERMINATION_USER_DEFINED_TIME, TEST_RUN_TERMINATION_USER_DEFINED_TIME_DEFAULT, true);
            if (time != null)
            {
                // TimeSpan.Parse accepts forms such as "00:05:00" or "1.02:00:00" and throws
                // FormatException or OverflowException on anything else.
                termination.Time = TimeSpan.Parse(time.ToString());
            }
            else
            {
                termination.Time = TEST_RUN_TERMINATION_USER_DEFINED_TIME_DEFAULT;
            }

            var isAllowTerminationOriginal = readSettings.GetReadDataObject(TEST_RUN_TERMINATION_USER_DEFINED_ALLOW_TERMINATION_ORGINAL, TEST_RUN_TERMINATION_USER_DEFINED_ALLOW_TERMINATION_ORGINAL_DEFAULT, true);
            if (isAllowTerminationOriginal != null)
            {
                // bool.Parse accepts "True" or "False" in any case, which matches the text of a
                // bool. Any other text throws FormatException.
                termination.AllowTerminationOriginal = bool.Parse(isAllowTerminationOriginal.ToString());
            }
            else
            {
                termination.AllowTerminationOriginal = TEST_RUN_TERMINATION_USER_DEFINED_ALLOW_TERMINATION_ORGINAL_DEFAULT;
            }

            return result;
        }

        /// <summary>
        /// Criteria are read without any narrowing by flags. Only GetTestRunAllOptions calls this,
        /// and SaveTestRunAllOptions is the only save that writes these keys.
        /// </summary>
        private static TestRunCriteria GetTestRunCriteria(OptionStore aSettings)
        {
            var readSettings = (IOptionStore)aSettings;
            var result = new TestRunCriteria();

            var mode = readSettings.GetReadDataObject(TEST_RUN_CRITERIA_MODE, TEST_RUN_CRITERIA_MODE_DEFAULT, true);
            if (mode != null)
            {
                result.Mode = Licensing.DefaultValues.ToEnum<TestRunCriteriaMode>(mode.ToString());
            }
            else
            {
                result.Mode = TEST_RUN_CRITERIA_MODE_DEFAULT;
            }

            var number = readSettings.GetReadDataObject(TEST_RUN_CRITERIA_NUMBER_OF_ALTERNATIVES, TEST_RUN_CRITERIA_NUMBER_OF_ALTERNATIVES_DEFAULT, true);
            if (number != null)
            {
                result.NumberOfAlternatives.Value = int.Parse(number.ToString());
            }
            else
            {
                result.NumberOfAlternatives.Value = TEST_RUN_CRITERIA_NUMBER_OF_ALTERNATIVES_DEFAULT;
            }

            var percentage = readSettings.GetReadDataObject(TEST_RUN_CRITERIA_PERCENTAGE_OF_ALTERNATIVES, TEST_RUN_CRITERIA_PERCENTAGE_OF_ALTERNATIVES_DEFAULT, true);
            if (percentage != null)
            {
                // The percentage sits one level deeper, under PercentageValue, unlike
                // NumberOfAlternatives. SaveTestRunAllOptions writes from that same nested path.
                result.PercentageOfAlternatives.PercentageValue.Value = int.Parse(percentage.ToString());
            }
            else
            {
                result.PercentageOfAlternatives.PercentageValue.Value = TEST_RUN_CRITERIA_PERCENTAGE_OF_ALTERNATIVES_DEFAULT;
            }

            return result;
        }

        /// <summary>
        /// Writes every key the readers use, including the criteria and the order key. There is no
        /// rollback, so if a WriteData throws partway through, the keys written before it stay
        /// written.
        /// </summary>
        public static void SaveTestRunAllOptions(TestRunAllOptions options)
        {
            // The provider offset here differs from the one GetTestRunAllOptions reads with.
            IOptionStore writeSettings = new OptionStore((StorageProvider)ResourceBuffer.ReadInt32(124));
            try
            {
                writeSettings.WriteData(TEST_RUN_EXECUTE_MODE, options.Mode);
                writeSettings.WriteData(TEST_RUN_RETRIEVAL_METHOD, options.Retrieval.Method);
                writeSettings.WriteData(TEST_RUN_RETRIEVAL_USER_DEFINE_TIMES, options.Retrieval.UserDefine.RunTimes.Value);
                writeSettings.WriteData(TEST_RUN_RETRIEVAL_USER_DEFINE_ORGINAL_REFERENCE_TIME, options.Retrieval.UserDefine.OriginalReferenceTime.Value);
                writeSettings.WriteData(TEST_RUN_TERMINATION_MODE, options.Termination.Mode);
                writeSettings.WriteData(TEST_RUN_TERMINATION_DELAY, options.Termination.Delay.Value);
                writeSettings.WriteData(TEST_RUN_TERMINATION_PERCENTAGE_OF_ORIGINAL_TIME, options.Termination.PercentageOfOriginalTime.Value);
                // Time is written as text so that TimeSpan.Parse in GetTermination can read it
                // back. The other values are passed to WriteData as they are.
                writeSettings.WriteData(TEST_RUN_TERMINATION_USER_DEFINED_TIME, options.Termination.UserDefined.Time.ToString());
                writeSettings.WriteData(TEST_RUN_TERMINATION_USER_DEFINED_ALLOW_TERMINATION_ORGINAL, options.Termination.UserDefined.AllowTerminationOriginal);
                writeSettings.WriteData(TEST_RUN_CRITERIA_MODE, options.TestRunCriteria.Mode);
                writeSettings.WriteData(TEST_RUN_CRITERIA_NUMBER_OF_ALTERNATIVES, options.TestRunCriteria.NumberOfAlternatives.Value);
                writeSettings.WriteData(TEST_RUN_CRITERIA_PERCENTAGE_OF_ALTERNATIVES, options.TestRunCriteria.PercentageOfAlternatives.PercentageValue.Value);
                writeSettings.WriteData(TEST_RUN_ORDER, options.TestRunOrder);
            }
            finally
            {
                writeSettings = null;
            }
        }

        /// <summary>
        /// Writes the same keys as SaveTestRunAllOptions except the three criteria keys, so this
        /// call does not touch any criteria values already in its store.
        /// </summary>
        public static void SaveTestRunSelectedOptions(TestRunSelectedOptions options)
        {
            IOptionStore writeSettings = new OptionStore((StorageProvider)ResourceBuffer.ReadInt32(128));
            try
            {
                // The modes written here are the ones left after any narrowing by
                // GetTestRunSelectedOptions. A mode narrowed on load, such as UserDefined turned
                // into AllOnce, is therefore stored as the narrowed value.
                writeSettings.WriteData(TEST_RUN_EXECUTE_MODE, options.Mode);
                writeSettings.WriteData(TEST_RUN_RETRIEVAL_METHOD, options.Retrieval.Method);
                writeSettings.WriteData(TEST_RUN_RETRIEVAL_USER_DEFINE_TIMES, options.Retrieval.UserDefine.RunTimes.Value);
                writeSettings.WriteData(TEST_RUN_RETRIEVAL_USER_DEFINE_ORGINAL_REFERENCE_TIME, options.Retrieval.UserDefine.OriginalReferenceTime.Value);
                writeSettings.WriteData(TEST_RUN_TERMINATION_MODE, options.Termination.Mode);
                writeSettings.WriteData(TEST_RUN_TERMINATION_DELAY, options.Termination.Delay.Value);
                writeSettings.WriteData(TEST_RUN_TERMINATION_PERCENTAGE_OF_ORIGINAL_TIME, options.Termination.PercentageOfOriginalTime.Value);
                // Time goes through ToString, as in SaveTestRunAllOptions, so the read side parses
                // it with TimeSpan.Parse.
                writeSettings.WriteData(TEST_RUN_TERMINATION_USER_DEFINED_TIME, options.Termination.UserDefined.Time.ToString());
                writeSettings.WriteData(TEST_RUN_TERMINATION_USER_DEFINED_ALLOW_TERMINATION_ORGINAL, options.Termination.UserDefined.AllowTerminationOriginal);
                // Only the order key here comes from the resource string table rather than a
                // literal.
                writeSettings.WriteData(TEST_RUN_ORDER, options.TestRunOrder);
            }
            finally
            {
                writeSettings = null;
            }
        }
    }
}
