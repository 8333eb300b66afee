/*
 * Settings form whose AppUrl and PrivateKey getters read the text and password boxes; Populate
 * fills them with the stored values.
 */
using System.Windows.Controls;

namespace RenbeRix
{
    public partial class PluginSettingsView : UserControl
    {
        public PluginSettingsView()
        {
            InitializeComponent();
        }

        public string AppUrl => AppUrlBox.Text;
        public string PrivateKey => PrivateKeyBox.Password;

        public void Populate(string appUrl, string privateKey)
        {
            AppUrlBox.Text = appUrl;
            PrivateKeyBox.Password = privateKey;
        }
    }
}
