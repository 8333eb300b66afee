/*
 * Keeps AppUrl and PrivateKey as plugin properties and edits them through a PluginSettingsView.
 * GenerateUserControl fills a new view from the stored values, and TrySaveChanges copies the view
 * back and saves. CloseUserControl drops the view, so a later save writes the stored values
 * unchanged.
 */
using System;
using System.Windows.Controls;
using VideoOS.Platform.Client;

namespace RenbeRix
{
    /// <summary>
    /// Per-site settings for this plugin: base URL of the web app and the private key
    /// used to sign requests to the BelnoTor web server.
    /// </summary>
    public class WebTabSettingsPanelPlugin : SettingsPanelPlugin
    {
        public static readonly Guid SettingsPanelId = new Guid("95ce5bbe-7706-4e38-bd89-5f999dbb0403");

        private PluginSettingsView? _view;

        public override Guid Id => SettingsPanelId;

        public override string Title => "BelnoTor";

        public override void Init()
        {
            WebTabWorkSpacePlugin.Log("SettingsPanelPlugin.Init() called");
            try
            {
                LoadProperties(false);
                // This is raised only after loading, so handlers that read AppUrl see the loaded
                // value.
                WebTabPluginDefinition.RaiseSettingsReady();
                WebTabWorkSpacePlugin.Log("SettingsPanelPlugin.Init() completed, AppUrl=" + (GetProperty("AppUrl") ?? "(null)"));
            }
            catch (Exception ex)
            {
                // The error is logged but not rethrown, and properties may then stay unloaded.
                WebTabWorkSpacePlugin.Log("EXCEPTION in SettingsPanelPlugin.Init(): " + ex);
            }
        }

        public override void Close()
        {
        }

        public override void CloseUserControl()
        {
            _view = null;
        }

        public override UserControl GenerateUserControl()
        {
            _view = new PluginSettingsView();
            // Missing properties are shown as empty strings.
            _view.Populate(GetProperty("AppUrl") ?? "", GetProperty("PrivateKey") ?? "");
            return _view;
        }

        public override bool TrySaveChanges(out string errorMessage)
        {
            if (_view != null)
            {
                SetProperty("AppUrl", _view.AppUrl);
                SetProperty("PrivateKey", _view.PrivateKey);
            }

            // It saves even when no view is open and always reports success with a null message.
            SaveProperties(false);
            errorMessage = null!;
            return true;
        }
    }
}
