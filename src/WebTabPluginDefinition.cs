using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace RenbeRix
{
    /// <summary>
    /// Plugin definition for BelnoTor.
    /// Registers the WorkSpace plugin, the ViewItem plugin and the settings panel.
    /// </summary>
    public class WebTabPluginDefinition : PluginDefinition
    {
        /// <summary>
        /// Identifies the plugin to the client; changing it makes it a different plugin.
        /// </summary>
        public static readonly Guid PluginId = new Guid("c4aa626c-fe4c-4fc9-87ad-4652608af1b7");

        private WebTabWorkSpacePlugin? _workSpacePlugin;
        private WebTabViewItemPlugin? _viewItemPlugin;

        // Shared settings instance — created once in Init(), read by the web views.
        internal static WebTabSettingsPanelPlugin? Settings;

        // Raised after Settings are loaded in Init(), so views that opened before the
        // client's setup service finished loading the plugin settings can catch up.
        internal static event EventHandler? SettingsReady;

        /// <summary>
        /// Handlers run on the calling thread, and subscribers to this static event stay referenced
        /// until they unsubscribe.
        /// </summary>
        internal static void RaiseSettingsReady()
        {
            SettingsReady?.Invoke(null, EventArgs.Empty);
        }

        public override Guid Id => PluginId;

        public override string Name => "BelnoTor";

        public override string Manufacturer => "BelnoTor Pty Ltd";

        public override string VersionString => "1.0.0";

        public override Image? Icon => null;

        public override void Init()
        {
            WebTabWorkSpacePlugin.Log("PluginDefinition.Init() called");
            try
            {
                // Create shared instances here in Init().
                Settings = new WebTabSettingsPanelPlugin();
                // Properties are loaded before the event is raised, so handlers read loaded
                // values. The settings panel's own Init raises it again.
                Settings.LoadProperties(false);
                RaiseSettingsReady();

                // Must exist before the workspace plugin, which takes it in its constructor.
                _viewItemPlugin = new WebTabViewItemPlugin();
                _workSpacePlugin = new WebTabWorkSpacePlugin(_viewItemPlugin);
                WebTabWorkSpacePlugin.Log("PluginDefinition.Init() completed");
            }
            catch (Exception ex)
            {
                WebTabWorkSpacePlugin.Log("EXCEPTION in PluginDefinition.Init(): " + ex);
                // Rethrown after logging so the client still sees the failure.
                throw;
            }
        }

        public override void Close() { }

        /// <summary>
        /// Valid only after Init; before it, these lists hold null.
        /// </summary>
        public override List<WorkSpacePlugin> WorkSpacePlugins =>
            new List<WorkSpacePlugin> { _workSpacePlugin! };

        public override List<ViewItemPlugin> ViewItemPlugins =>
            new List<ViewItemPlugin> { _viewItemPlugin! };

        public override Collection<SettingsPanelPlugin> SettingsPanelPlugins =>
            new Collection<SettingsPanelPlugin> { Settings! };
    }
}
