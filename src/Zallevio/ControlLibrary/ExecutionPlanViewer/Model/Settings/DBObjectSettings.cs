using System;
using System.ComponentModel;

namespace Zallevio.ControlLibrary.ExecutionPlanViewer.Model.Settings
{
	/// <summary>
	/// Настройки операции с объектом БД
	/// </summary>
	[Serializable]
	public class DBObjectSettings : BaseSettings
	{
		/// <summary>
		/// Конструктор по умолчанию
		/// </summary>
		public DBObjectSettings() : base() { }

		/// <summary>
		/// Название стиля
		/// </summary>
		public override string Name => "DBObject_Style";

		/// <summary>
		/// Цвет шрифта
		/// </summary>
		[DefaultValue("#EE8D3D")]
		public override string ForeColor_RGB { get => base.ForeColor_RGB; set => base.ForeColor_RGB = value; }
	}
}
