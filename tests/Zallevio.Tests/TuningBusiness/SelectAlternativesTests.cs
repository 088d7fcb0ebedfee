using System.Collections.Generic;
using System.Linq;
using App.Content;
using Xunit;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model;
using Zallevio.Module.Common.Interface;
using Zallevio.SQLTuning.Domain.DataModels;
using Zallevio.SQLTuning.Interfaces;

namespace Zallevio.Tests.TuningBusiness
{
    public class SelectAlternativesTests
    {
        private static SQLSimulation Simulation(string name, PlanGenerationType type, decimal cost)
        {
            var simulation = new SQLSimulation(name, type, false);
            simulation.EstimatePlanViewData = new PlanViewerSource(string.Empty, new[] { new PlanStep { ID = 0, ParentID = 0, Cost = cost } });
            return simulation;
        }

        private static readonly List<ISQLSimulation> Simulations = new List<ISQLSimulation>
        {
            Simulation("Original", PlanGenerationType.Original, 50),
            Simulation("Alternative_1", PlanGenerationType.Next, 30),
            Simulation("Alternative_2", PlanGenerationType.Next, 10),
            Simulation("Alternative_3", PlanGenerationType.Next, 20),
        };

        private static string[] Select(TestRunCriteriaMode mode, int value)
        {
            var criteria = new TestRunCriteria { Mode = mode };
            criteria.NumberOfAlternatives.Value = value;
            criteria.PercentageOfAlternatives.PercentageValue.Value = value;
            return SimulationRunner.SelectAlternatives(criteria, Simulations).Select(s => s.Name).ToArray();
        }

        [Fact]
        public void TheOriginalAndTheCheapestAlternativesAreKeptInListOrder()
        {
            Assert.Equal(new[] { "Original", "Alternative_1", "Alternative_2", "Alternative_3" }, Select(TestRunCriteriaMode.AllAlternatives, 0));
            Assert.Equal(new[] { "Original", "Alternative_2", "Alternative_3" }, Select(TestRunCriteriaMode.NumberOfAlternatives, 2));
            // 50 % of three alternatives rounds up to two
            Assert.Equal(new[] { "Original", "Alternative_2", "Alternative_3" }, Select(TestRunCriteriaMode.PercentageOfAlternatives, 50));
        }
    }
}
