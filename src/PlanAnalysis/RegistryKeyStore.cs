using Microsoft.Win32;
using Zallevio.Common.Business;
using Zallevio.Infrastructure.Interface;
using static PlanAnalysis.EmbeddedBinaryReader;
using static PlanAnalysis.ResourceStrings;

namespace PlanAnalysis
{
  public class RegistryKeyStore : RegistryStoreBase
  {
    private readonly RegistryKey rootKey;

    private static string Step1KeyPath = DecodeString(43664);

    private static string Step0KeyPath = DecodeString(43739);

    private static string Step4KeyPath = DecodeString(43814);

    private static string Step3KeyPath = DecodeString(43885);

    private static string Step2KeyPath = DecodeString(43964);

    public RegistryKeyStore(ItemStep step)
    {
      var store = new RegistryStore(ReadInt32(2420) != 0);
      switch (step)
      {
        default:
          return;
        case ItemStep.Step1:
          rootKey = store.OpenKey(Step1KeyPath, ReadInt32(2424) != 0);
          return;
        case ItemStep.Step0:
          rootKey = store.OpenKey(Step0KeyPath, ReadInt32(2428) != 0);
          return;
        case ItemStep.Step4:
          rootKey = store.OpenKey(Step4KeyPath, ReadInt32(2432) != 0);
          return;
        case ItemStep.Step3:
          rootKey = store.OpenKey(Step3KeyPath, ReadInt32(2436) != 0);
          return;
        case ItemStep.Step2:
          rootKey = store.OpenKey(Step2KeyPath, ReadInt32(2440) != 0);
          return;
      }
    }

    protected override RegistryKey RootKey => rootKey;

    ~RegistryKeyStore()
    {
      if (RootKey != null) RootKey.Dispose();
    }
  }
}
