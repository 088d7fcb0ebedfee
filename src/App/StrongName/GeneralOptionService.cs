namespace App.StrongName
{
	using System.ComponentModel.Composition;

	using Zallevio.Infrastructure.Interface;

	[Export(typeof(IGeneralOptionService))]
	class GeneralOptionService : IGeneralOptionService
	{
		GeneralOption m_GeneralOption;

		[ImportingConstructor]
		public GeneralOptionService()
		{
			this.m_GeneralOption = new GeneralOption();
			this.m_GeneralOption.Load();
		}

		public IGeneralOption GetOptionsClone()
		{
			return (GeneralOption)this.m_GeneralOption.Clone();
		}

		public IGeneralOption Options
		{
			get { return this.m_GeneralOption; }
		}

		public void Save()
		{
			this.m_GeneralOption.Save();
		}

		public void Update(IGeneralOption aOption)
		{
			this.m_GeneralOption.Update(aOption);
		}

		/// <summary>
		/// 접속 및 세션 등록시 권한 체크 여부 옵션.
		/// </summary>
		public void SaveCheckPrivilegesWhenConnectOption(bool aCheckPrivilegesWhenConnect)
		{
			m_GeneralOption.CheckPrivilegesWhenConnect = aCheckPrivilegesWhenConnect;
			Save();
		}
	}
}
