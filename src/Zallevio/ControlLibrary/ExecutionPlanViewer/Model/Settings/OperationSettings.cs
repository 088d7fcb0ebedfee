using System;
using System.ComponentModel;

namespace Zallevio.ControlLibrary.ExecutionPlanViewer.Model.Settings
{
	/// <summary>
	/// Стандартные настройки
	/// </summary>
	[Serializable]
	public class OperationSettings : BaseSettings
	{
		/// <summary>
		/// Конструктор по умолчанию
		/// </summary>
		public OperationSettings() : base() { }

		/// <summary>
		/// Название стиля
		/// </summary>
		public override string Name => "Operation_Style";

		/// <summary>
		/// Цвет шрифта
		/// </summary>
		[DefaultValue("#0038BA")]
		public override string ForeColor_RGB { get => base.ForeColor_RGB; set => base.ForeColor_RGB = value; }

		/// <summary>
		/// Жирный шрифт (Bold)
		/// </summary>
		[DefaultValue(true)]
		public override bool? IsBold { get => base.IsBold; set => base.IsBold = value; }
	}
}
