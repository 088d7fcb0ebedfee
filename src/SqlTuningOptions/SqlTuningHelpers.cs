using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using App.Content;
using Zallevio.Module.Common.Interface;
using Zallevio.SQLTuning.Business.TestRun;
using Zallevio.SQLTuning.Interfaces;

namespace SqlTuningOptions
{
    /// <summary>The name of a property from a lambda, under the names the files of this part call it by.</summary>
    internal static class ExpressionHelper
    {
        public static string GetPropertyName<T>(Expression<Func<T>> expression) => Zallevio.Infrastructure.Interface.ExpressionHelper.GetPropertyName(expression);
        public static string ExtractPropertyName<T>(Expression<Func<T>> expression) => GetPropertyName(expression);
        public static string PropertyName<T>(Expression<Func<T>> expression) => GetPropertyName(expression);
        public static string Name<T>(Expression<Func<T>> expression) => GetPropertyName(expression);
        public static string GetPropertyNameNoStringType<T>(Expression<Func<T>> expression) => GetPropertyName(expression);
    }

    /// <summary>The name of a property of T from a lambda p => p.Property.</summary>
    internal static class PropertyHelper
    {
        public static string Name<T>(Expression<Func<T, object>> expression)
        {
            var body = expression.Body is UnaryExpression unary ? unary.Operand : expression.Body;
            return ((MemberExpression)body).Member.Name;
        }
    }

    internal static class SqlTuningExtensions
    {
        /// <summary>The caption of a kind of simulation; alternatives are numbered after it.</summary>
        public static string ConvertText(this PlanGenerationType type) => type == PlanGenerationType.Original ? "Original" : "Alternative";
    }

    internal static class SqlTextHelper
    {
        /// <summary>The statement as it is run: without surrounding blanks and the closing semicolon or slash.</summary>
        public static string Normalize(string sql) => (sql ?? string.Empty).Trim().TrimEnd(';', '/').TrimEnd();
    }

    /// <summary>Which alternatives a multi-alternative test run takes.</summary>
    internal enum TestRunScope
    {
        Selected,
        All
    }

    /// <summary>The page's entry points into the business layer's runs (024 SimulationRunner).</summary>
    internal static class TestRunService
    {
        public static void Execute(object tuningSession) => SimulationRunner.RunScenario(tuningSession);
        public static void ExecuteTestRun(object parameter) => SimulationRunner.RunTestRun(parameter);
        public static void StartMultiAlternativesRun(object parameter) => SimulationRunner.RunMultiAlternatives(parameter);
        public static IList<ISQLSimulation> FilterByCriteria(ITestRunCriteria criteria, List<ISQLSimulation> simulations) => SimulationRunner.SelectAlternatives(criteria, simulations);
    }

    /// <summary>Marks the page busy while it lives.</summary>
    internal sealed class WorkScope : IDisposable
    {
        private Action end;

        public WorkScope(Action start, Action end)
        {
            start();
            this.end = end;
        }

        public void Dispose()
        {
            end?.Invoke();
            end = null;
        }
    }

    /// <summary>Shows the page's progress from the thread of a run.</summary>
    internal sealed class ProgressNotifier
    {
        private readonly Action show;

        public ProgressNotifier(SynchronizationContext context, Action show)
        {
            Context = context;
            this.show = show;
        }

        public SynchronizationContext Context { get; }

        public void ShowProgress() => show();
    }
}
