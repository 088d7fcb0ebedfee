namespace Licensing
{
  /// <summary>
  /// 라이선스 키 정보 class
  /// </summary>
  public class LicenseInfo
  {
    private readonly string _key;
    private readonly string _SiteMessage;

    private string _serialNumber;

    private string _productName;
    private int _majorVersion;
    private int _minorVersion;

    private CompressionMode2 _keyType;
    private int _expireDays;

    private int _seats;

    /// <summary>
    /// 생성자
    /// </summary>
    /// <param name="key"></param>
    /// <param name="SiteMessage"></param>
    public LicenseInfo(string key, string SiteMessage)
    {
      _key = key;
      _SiteMessage = SiteMessage;
    }

    /// <summary>
    /// 라이선스 Key
    /// </summary>
    public string Key => _key;

    /// <summary>
    /// SiteMessage
    /// </summary>
    public string SiteMessage => _SiteMessage;

    /// <summary>
    /// 시리얼 번호
    /// </summary>
    public string LicenseNumber
    {
      get { return _serialNumber; }
      set { _serialNumber = value; }
    }

    /// <summary>
    /// 제품명
    /// </summary>
    public string ProductName
    {
      get { return _productName; }
      set { _productName = value; }
    }

    /// <summary>
    /// 주버전
    /// </summary>
    public int MajorVersion
    {
      get { return _majorVersion; }
      set { _majorVersion = value; }
    }

    /// <summary>
    /// 부버전
    /// </summary>
    public int MinorVersion
    {
      get { return _minorVersion; }
      set { _minorVersion = value; }
    }

    /// <summary>
    /// 키 종류
    /// </summary>
    public CompressionMode2 KeyType
    {
      get { return _keyType; }
      set { _keyType = value; }
    }

    /// <summary>
    /// 만기 날짜
    /// </summary>
    public int ExpireDays
    {
      get { return _expireDays; }
      set { _expireDays = value; }
    }

    /// <summary>
    /// 가능 좌석수
    /// </summary>
    public int Seats
    {
      get { return _seats; }
      set { _seats = value; }
    }

    /// <summary>
    /// The status the licence dialog shows.
    /// </summary>
    public LicenseStatus Status { get; set; }
  }
}
