using System;
using System.Windows.Input;

namespace Zallevio.Infrastructure.Interface
{
    /// <summary>
    /// Outside code cannot change an instance after construction: every setter is private except
    /// Caption's, which subclasses can use.
    /// </summary>
    public class ToolBarCommand
    {
        /// <summary>
        /// Команда, которая будет выполняться по нажатию на кнопку
        /// </summary>
        private ICommand _command;
        /// <summary>
        /// Ссылка на иконку панели инструментов
        /// </summary>
        private Uri       _uriToolbarIcon;
        /// <summary>
        /// Подпись команды
        /// </summary>
        private string _caption;
        /// <summary>
        /// Подсказка, раскрываемая при наведении на кнопку
        /// </summary>
        private string _toolTip;
        /// <summary>
        /// Фиксация кнопки справа
        /// </summary>
        private bool   _keepRight;

        /// <summary>
        /// Инициализация экземпляра класса
        /// </summary>
        /// <param name="command">Команда, которая будет выполняться по нажатию на кнопку</param>
        /// <param name="uriToolbarIcon">Ссылка на иконку панели инструментов</param>
        /// <param name="caption">Подпись команды</param>
        /// <param name="toolTip">Подсказка, раскрываемая при наведении на кнопку. Если не указано, присваивается пустая строка.</param>
        public ToolBarCommand(ICommand command, Uri uriToolbarIcon, string caption, string toolTip = null, bool aKeepRight = false)
        {
            // Relative URIs fail here too, because AbsoluteUri throws InvalidOperationException
            // for them, so only absolute icon URIs get through.
            if (uriToolbarIcon == null || String.IsNullOrEmpty(uriToolbarIcon.AbsoluteUri))
                throw new ArgumentException("Adding new commands from icons. You must specify the valid icon URI");

            // Command and caption are stored as given; null is not rejected.
            Command = command;
            // ToolTip is never null: a null tooltip becomes an empty string.
            ToolTip = toolTip ?? String.Empty;
            Caption = caption;
            this.uriToolbarIcon = uriToolbarIcon;
            KeepRight = aKeepRight;
        }

        /// <summary>
        /// Команда, которая будет вызываться при нажатии на кнопку
        /// </summary>
        public ICommand Command
        {
            get { return _command; }
            private set { _command = value; }
        }

        /// <summary>
        /// Адрес иконки по умолчанию
        /// </summary>
        public Uri uriToolbarIcon
        {
            get { return _uriToolbarIcon; }
            private set { _uriToolbarIcon = value; }
        }

        /// <summary>
        /// Подпись накнопки
        /// </summary>
        public string Caption
        {
            get { return _caption; }
            // Protected so that a subclass can replace the caption after construction; all other
            // values stay fixed.
            protected set { _caption = value; }
        }

        /// <summary>
        /// Подсказка для кнопки
        /// </summary>
        public string ToolTip
        {
            get { return _toolTip; }
            private set { _toolTip = value; }
        }

        /// <summary>
        /// Признак, является ли объект группой
        /// </summary>
        public virtual bool IsGroup
        {
            // False here; GroupToolBarCommand overrides it to return true.
            get { return false; }
        }

        /// <summary>
        /// Фиксация кнопки справа
        /// </summary>
        public bool KeepRight
        {
            get { return _keepRight; }
            private set { _keepRight = value; }
        }
    }
}
