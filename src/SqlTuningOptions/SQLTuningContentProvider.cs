/*
 * Exports the SQL tuning module to MEF, passing SQLTuningDatalsolator and SQLTuningViewModel to
 * its generic base and supplying localized captions and the product module identifier.
 */
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;

using Zallevio.Infrastructure.Interface;
using Zallevio.Interfaces;
using Zallevio.Module.Common.Applications.Controllers;
using Zallevio.SQLTuning.Domain.Utils;

using System;
namespace SqlTuningOptions
{
  /// <summary>
  /// Exported under the interface type, so only importers of IMultipleSessionModuleContentProvider
  /// find it.
  /// </summary>
  [Export(typeof (IMultipleSessionModuleContentProvider))]
  internal class SqlTuningModuleContentProvider : BaseIsolatedModuleContentProvider<SQLTuningDatalsolator, SQLTuningViewModel>
  {
    /// <summary>
    /// MEF calls this constructor and passes the lazy container to the base.
    /// </summary>
    [ImportingConstructor]
    public SqlTuningModuleContentProvider(Lazy<CompositionContainer> container)
      : base(container)
    {
    }

    public override string ModuleCaption
    {
      get
      {
        return StringResources.SQLTuningCaption;
      }
    }

    public override ProductModule ModuleName
    {
      get
      {
        return ProductModule.SQLTuning;
      }
    }

    public override string SessionCaption
    {
      get
      {
        return StringResources.SQLTuning_SessionCaption;
      }
    }
  }
}
