using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Waf.Applications;
using Zallevio.Infrastructure.Interface;
using Zallevio.Interfaces;
using System.Waf.Applications.Services;
using Zallevio.Infrastructure.Applications.DataModel;
using Zallevio.ConnectionManager.Interfaces;
using Zallevio.Module.Common.Business;
using Zallevio.Connection.Oracle;
using Zallevio.Infrastructure.Business;
using App.StrongName;

namespace Zallevio.Module.Common.Applications.ViewModels
{
  /// <summary>
  /// Temel Zallevio View Modeli
  /// </summary>
  /// <typeparam name="TView">View</typeparam>
  public abstract class BaseZallevioViewModel<TView> : ViewModel<TView>, INavigationNodeNotifyHandler, INodeInitializer, INotifyClosePage, IRestoreLayout where TView : IView
  {
    /// <summary>
    /// Dependency Injection konteyneri
    /// </summary>
    private readonly CompositionContainer FContainer;
    /// <summary>
    /// Shell view
    /// </summary>
    private readonly IShellService FShellService;

    /// <summary>
    /// Önceki ayarlar
    /// </summary>
    private readonly IGeneralOptionService FGeneralOptions;

    /// <summary>
    /// Message service
    /// </summary>
    private readonly IMessageService FMessageService;

    /// <summary>
    /// Ağaçtaki nodelar ile VM arasındaki bağ
    /// </summary>
    protected BaseNavigationNodeData FNavigationNodeData;

    /// <summary>
    /// Eksik yetkileri gösterme komutu
    /// </summary>
    private DelegateCommand FRefreshMissingPrivilegesCommand;

    /// <summary>
    /// Pencere pozisyonu ve boyutunu inşa etmek için geçişme flagini true yapar
    /// </summary>
    private object FRestoreLayoutTrigger;

    /// <summary>
    /// Bağlanmış mı
    /// </summary>
    private bool FIsConnected;

    /// <summary>
    /// Veritabanı yetkileri eksik mi
    /// </summary>
    private bool FAreDatabasePrivilegesMissing;

    /// <summary>
    /// Eksik yetkiler
    /// </summary>
    private List<FunctionPrivileges> FMissingPrivileges;

    /// <summary>
    /// GRANT script
    /// </summary>
    private List<string> FGrantScript;

    /// <summary>
    /// StatusChanged olayına abone olunan bağlantı
    /// </summary>
    private IConnectionDataModel FSubscribedConnectionModel;

   /// <summary>
   /// cTor
   /// </summary>
   /// <param name="aContainer">Kontainer</param>
   /// <param name="aView">View Tipi</param>
    public BaseZallevioViewModel(CompositionContainer aContainer, TView aView) : base(aView)
    {

      FIsConnected = false;
      
      FContainer = aContainer;

      FShellService = Container.GetExportedValue<IShellService>();

      FGeneralOptions = Container.GetExportedValue<IGeneralOptionService>();

      FMessageService = Container.GetExportedValue<IMessageService>();

      ViewCore.DataContext = this;
    }

    /// <summary>
    /// Dependency Injection konteyneri
    /// </summary>
    protected CompositionContainer Container => FContainer;

    /// <summary>
    /// Shell view
    /// </summary>
    protected IShellService ShellService => FShellService;

    /// <summary>
    /// Önceki ayarlar
    /// </summary>
    protected IGeneralOptionService GeneralOptions => FGeneralOptions;

    /// <summary>
    /// Message service
    /// </summary>
    protected IMessageService MessageService => FMessageService;

    /// <summary>
    /// Ağaç ile VM arasındaki bağ
    /// </summary>
    public IBaseNavigationNodeData NavigationNodeData
    {
      get { return FNavigationNodeData; }
      private set
      {
        SetProperty(ref FNavigationNodeData, (BaseNavigationNodeData)value);

        FNavigationNodeData.PropertyChanged += (sender, changedPropertyEventArgs) =>
        {
          if (changedPropertyEventArgs.PropertyName == ExpressionHelper.GetPropertyName(() => NavigationNodeData.Connection))
          {
            OnConnectionNodeChanged();
          }
        };
      }
    }

    #region [-- Eksik Yetkiler --]

    /// <summary>
    /// Eksik yetkileri göster komutu
    /// </summary>
    public DelegateCommand RefreshMissingPrivilegesCommand => FRefreshMissingPrivilegesCommand;

    #endregion

    /// <summary>
    /// Başlatma
    /// </summary>
    /// <param name="data">Node Verisi</param>
    public virtual void Initialize(IBaseNavigationNodeData data)
    {

      NavigationNodeData = data;

      FRefreshMissingPrivilegesCommand = new DelegateCommand(() => CheckRights());

      OnConnectionNodeChanged();

      OnInitialized();

    }

    /// <summary>
    /// Ekranlar ile ilgili başlangıç işlerini yapar
    /// </summary>
    protected virtual void OnInitialized() { }

    /// <summary>
    /// ConnectionNode
    /// </summary>
    public IConnectionNode ConnectionNode => NavigationNodeData.Connection;

    /// <summary>
    /// ConnectionNode değiştiğinde tetiklenir
    /// </summary>
    protected virtual void OnConnectionNodeChanged()
    {
      this.RaisePropertyChanged(ExpressionHelper.GetPropertyName(() => this.ConnectionNode));
      if (FSubscribedConnectionModel != null) FSubscribedConnectionModel.StatusChanged -= ConnectionStatusChanged;
      FSubscribedConnectionModel = ConnectionNode?.Model;
      if (ConnectionNode == null) return;
      ConnectionNode.Model.StatusChanged += ConnectionStatusChanged;
      IsConnected = CheckConnection(false);
      if (IsConnected)
      {
        CheckRights();
      }
    }

    /// <summary>
    /// ConnectionNode Statüsü değiştiğinde
    /// </summary>
    /// <param name="sender">VM</param>
    /// <param name="e">EventArgs</param>
    private void ConnectionStatusChanged(object sender, PropertyChangeWithValueEventArgs<ConnectionStatus> e)
    {
      IsConnected = (ConnectionStatus)(e.NewValue) == ConnectionStatus.Connected;
      if (((ConnectionStatus)e.NewValue) == ConnectionStatus.Connected)
      {
        CheckRights();
      }
    }

    /// <summary>
    /// Modülün kullandığı yetkileri kontro eder
    /// </summary>
    /// <param name="aMissingPrivileges">Eksik yetkiler</param>
    /// <param name="aGrantScript">Kullanıcıya verilecek yetkiler</param>
    /// <returns>Kontrol başarılı mı</returns>
    protected virtual bool CheckModulePrivileges(out List<FunctionPrivileges> aMissingPrivileges, out List<string> aGrantScript)
    {

      aMissingPrivileges = new List<FunctionPrivileges>();

      aGrantScript = new List<string>();

      return true;

    }

    /// <summary>
    /// Gerçek zamanlı modullerin PLAN_TABLE olup olmadığını kontrol eder
    /// Eğer yoksa oluşturur, eğer oluşturulamıyorsa false döndürür
    /// </summary>
    /// <returns>PLAN_TABLE var mı</returns>
    private bool CheckRealDataPlanTable()
    {
      if (GeneralOptions.Options.PlanTableSource == PlanTableType.UseOraclePlanTable) return true;

      string tableSchema = string.Empty;

      string tableName = string.Empty;

      using (OracleConnectionScope conScope = new OracleConnectionScope(ConnectionNode.Model.Connection))
      {
        if (GeneralOptions.Options.PlanTableSource == PlanTableType.UseZallevioPlanTable)
        {
          tableSchema = conScope.UserName;

          tableName = OraclePlanHelper.ZALLEVIO_PLAN_TABLE;
        }
        else if (GeneralOptions.Options.PlanTableSource == PlanTableType.UseSpecifiedPlanTable)
        {
          tableSchema = GeneralOptions.Options.PlanTableSchema;

          tableName = GeneralOptions.Options.PlanTableName;
        }

        if (!ModuleDataHeper.TableExists(conScope, tableSchema, tableName))
        {
          try
          {
            OraclePlanHelper.CreatePlanTable(conScope, tableSchema, tableName);
          }
          catch (Exception ex)
          {
            Diagnostics2.ErrorReporter.Log(ex, ErrorCategory.Exception, ConnectionNode.Model.Connection.Name);
            if (ex is IMOracleException)
            {
              MessageService.ShowError(ex.Message);
            }
            else
            {
              MessageService.ShowError(string.Format(Resources.Messages.ERROR_CREATE_PLAN_TABLE, tableSchema, tableName) + Environment.NewLine + ex.Message);
            }
            return false;
          }
        }

      }

      return true;

    }

    /// <summary>
    /// Modülün yapması gerekenler yapıldıktan sonra çağırılır
    /// </summary>
    protected virtual void OnWorkFinished() { }

   
    #region [-- InitData --]

    /// <summary>
    /// Modül Real Time Data
    /// </summary>
    protected virtual void InitRealTimePagaData() { }

    /// <summary>
    /// Gerçek zamanlı olmayan modüllerde yapılacak işlerin kontrol edilmesi
    /// </summary>
    private void CheckRights()
    {
      AreDatabasePrivilegesMissing = CheckModulePrivileges(out var mp, out var gs) == false;
      MissingPrivileges = mp;
      GrantScript = gs;
      if (!AreDatabasePrivilegesMissing)
      {
        InitRealTimePagaData();
      }
    }

    #endregion

    #region [-- Connection --]

    /// <summary>
    /// Eksik yetkileri gösterir
    /// </summary>
    protected void DoShowMissingPrivileges()
    {
      Container.GetExport<IPrivilegesController>().Value.ShowMissingPrivileges(NavigationNodeData.Connection.Model.Connection, MissingPrivileges, GrantScript, false);
      CheckRights();
    }

    /// <summary>
    /// Bağlantı ve PLAN_TABLE kontrol eder
    /// </summary>
    /// <returns>Kontrol başarılı mı</returns>
    protected bool CheckConnectionAndPlanTable()
    {
      if (CheckConnection())
      {
        if (AreDatabasePrivilegesMissing)
        {
          DoShowMissingPrivileges();
          if (AreDatabasePrivilegesMissing) return false;
        }
        return CheckRealDataPlanTable();
      }
      return false;
    }

    /// <summary>
    /// OracleConnection kontrolü yapılır ve connect edilmemiş ise AutoConnect true ise otomatik olarak bağlantı gerçekleştirilir
    /// </summary>
    /// <param name="aAutoConnect">Auto connect olacak mı</param>
    /// <returns>Kontrol başarılı mı</returns>
    protected bool CheckConnection(bool aAutoConnect = true)
    {
      if (ConnectionNode?.Model == null)
      {
        Container.GetExportedValue<IConnectionNodeService>().ShowConnectionManager();
        if (ConnectionNode?.Model == null) return false;
      }
      if (ConnectionNode.Model.Status == ConnectionStatus.Connected)
      {
        return true;
      }
      else
      {
        if (aAutoConnect)
        {
          ConnectionNode.Connect();
        }
      }
      return ConnectionNode.Model.Status == ConnectionStatus.Connected;
    }

    #endregion

    #region [-- Ticker --]

    public bool IsWorking
    {
      get
      {
        if (NavigationNodeData == null) return false;
        return NavigationNodeData.IsWorking;
      }
      private set
      {
        if (FNavigationNodeData != null) FNavigationNodeData.IsWorking = value;
        RaisePropertyChanged("IsWorking");
      }
    }

    /// <summary>
    /// İşlemye başlar, bütün UI ticker animassyonu başlar
    /// </summary>
    protected void StartWork()
    {
      IsWorking = true;
    }

    /// <summary>
    /// İşlemyi sonlandırır, bütün UI ticker animasyonu sona erer
    /// </summary>
    protected void EndWork()
    {
      IsWorking = false;
      OnWorkFinished();
    }

    #endregion

    #region [-- INotifyClosePage --]

    /// <summary>
    /// Modülün kapatılması
    /// </summary>
    /// <param name="aFreeDataContext">VM aTree'ye dönrerken datacontext silinmesi gerekiyor mu</param>
    protected virtual void Close(bool aFreeDataContext)
    {
      if (aFreeDataContext)
      {
        ViewCore.DataContext = null;
      }
      if (IsRemoveNaigationFromNaigationTree())
      {
        FNavigationNodeData.CommandType = NavigationNodeCommandType.Removal;
      }
      else
      {
        FNavigationNodeData.CommandType = NavigationNodeCommandType.None;
      }

      if (FSubscribedConnectionModel != null) FSubscribedConnectionModel.StatusChanged -= ConnectionStatusChanged;

    }

    public void Close()
    {
      Close(true);
    }

    /// <summary>
    /// Verinin kapatılıp kapatılamayacağı bilgisini verir
    /// </summary>
    /// <returns></returns>
    public virtual bool CanClose()
    {
      return true;
    }

    protected virtual bool IsRemoveNaigationFromNaigationTree()
    {
      return FNavigationNodeData.CommandType == NavigationNodeCommandType.Removal;
    }


    #endregion

    #region [-- IHelpable --]

    /// <summary>
    /// Bu modülde gönderilen SQL'lerin bekletilmemesine Commit işlemini yapar ve REQUEST_IDye göre bekleyen işlem kalmamasını sağlar
    /// </summary>
    protected void PurgeSQLs()
    {
      using (OracleConnectionScope conScope = new OracleConnectionScope(ConnectionNode.Model.Connection))
      {
        SqlPurger.PurgeSQLs(conScope);
      }
    }


    #endregion

    #region [-- Layout --]

    /// <summary>
    /// Pencere pozisyonu ve boyutunu inşa etmek için geçişme flagini true yapar
    /// </summary>   
    public void RestoreLayout()
    {
      RestoreLayoutTrigger = DateTime.Now.Ticks;
    }

    /// <summary>
    /// Pencere pozisyonu ve boyutunu inşa etmek için geçişme flagini true yapar
    /// </summary>
    public object RestoreLayoutTrigger
    {
      get { return FRestoreLayoutTrigger; }
      set { SetProperty(ref FRestoreLayoutTrigger, value); }
    }

    #endregion

    /// <summary>
    /// Bağlanmış mı
    /// </summary>
    public bool IsConnected
    {
      get { return FIsConnected; }
      private set { SetProperty(ref FIsConnected, value); }
    }

    /// <summary>
    /// Bağlantı graceful olarak kapatılırken bu değer true yapılirsa DataBaseConnectionNode kendi bağlantısını kapatmaz. Module bu değeri yapar ihtiyaca göre
    /// </summary>
    public virtual bool MustBeConnected => false;

    /// <summary>
    /// Veritabanı yetkileri eksik mi
    /// </summary>
    public bool AreDatabasePrivilegesMissing
    {
      get { return FAreDatabasePrivilegesMissing; }
      set { SetProperty(ref FAreDatabasePrivilegesMissing, value); }
    }

    /// <summary>
    /// Eksik yetkiler
    /// </summary>
    public List<FunctionPrivileges> MissingPrivileges
    {
      get { return FMissingPrivileges; }
      set { SetProperty(ref FMissingPrivileges, value); }
    }

    /// <summary>
    /// GRANT script
    /// </summary>
    public List<string> GrantScript
    {
      get { return FGrantScript; }
      set { SetProperty(ref FGrantScript, value); }
    }

  }
}
