using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace EmbeddedData
{
  internal class AssemblyInfoAttribute : Attribute
  {
    public AssemblyInfoAttribute(string str)
    {
    }
  }

  [DebuggerNonUserCode]
  [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
  internal class SQLEditResources
  {
    private static ResourceManager resourceMan;
    private static CultureInfo resourceCulture;

    internal SQLEditResources()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager
    {
      get
      {
        if (resourceMan == null)
          resourceMan = new ResourceManager(StringTable.ReadString(1), typeof (SQLEditResources).Assembly);
        return resourceMan;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static CultureInfo Culture
    {
      get
      {
        return resourceCulture;
      }
      set
      {
        resourceCulture = value;
      }
    }

    internal static string SQLEdit_Copy
    {
      get
      {
        return ResourceManager.GetString(StringTable.ReadString(72), resourceCulture);
      }
    }

    internal static string SQLEdit_Cut
    {
      get
      {
        return ResourceManager.GetString(StringTable.ReadString(97), resourceCulture);
      }
    }

    internal static string SQLEdit_Format
    {
      get
      {
        return ResourceManager.GetString(StringTable.ReadString(120), resourceCulture);
      }
    }

    internal static string SQLEdit_Open
    {
      get
      {
        return ResourceManager.GetString(StringTable.ReadString(149), resourceCulture);
      }
    }

    internal static string SQLEdit_Paste
    {
      get
      {
        return ResourceManager.GetString(StringTable.ReadString(174), resourceCulture);
      }
    }

    internal static string SQLEdit_SaveAs
    {
      get
      {
        return ResourceManager.GetString(StringTable.ReadString(201), resourceCulture);
      }
    }

    internal static string SQLEdit_SelectAll
    {
      get
      {
        return ResourceManager.GetString(StringTable.ReadString(230), resourceCulture);
      }
    }
  }
}
