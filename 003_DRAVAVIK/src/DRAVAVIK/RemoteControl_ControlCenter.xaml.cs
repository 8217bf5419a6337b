using System.Windows;

namespace DRAVAVIK
{
    /// <summary>
    /// RemoteControl_ControlCenter.xaml 的互動邏輯
    /// </summary>
    public partial class RemoteControl_ControlCenter : Window
    {
        public RemoteControl_ControlCenter()
        {
            InitializeComponent();
            // Same size as the loading screen it replaces.
            this.Width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            this.Height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
        }
    }
}
