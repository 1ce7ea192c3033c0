using System.ComponentModel;
using System.Windows.Forms;

namespace MasterModbus.Presentation.Views
{
    /// <summary>
    /// Представление настроек драйвера с конфигурациями устройств.
    /// </summary>
    public class RootView : UserControl
    {
        private IContainer components;

        /// <inheritdoc/>
        public RootView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Освобождает используемые ресурсы.
        /// </summary>
        /// <param name="disposing"><see langword="true"/> - освободить управляемые и неуправляемые ресурсы; см.
        /// <see langword="false"/> - освободить только неуправляемые ресурсы.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Инициализация компонентов
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            // 
            // RootView
            // 
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
