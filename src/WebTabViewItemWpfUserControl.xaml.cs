using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Web.WebView2.Core;
using VideoOS.Platform.Client;

namespace RenbeRix
{
    /// <summary>
    /// WPF control for the web view item.
    /// Provides a WebView2 (Microsoft Edge WebView2 Runtime) surface that fills
    /// the available cell width and height.
    /// </summary>
    public partial class WebTabViewItemWpfUserControl : ViewItemWpfUserControl
    {
        public WebTabViewItemWpfUserControl()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        /// <summary>
        /// async void: exceptions are caught and logged here so they do not reach the dispatcher.
        /// </summary>
        private async void OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                await InitializeWebViewAsync();
            }
            catch (Exception ex)
            {
                WebTabWorkSpacePlugin.Log("EXCEPTION in OnLoaded: " + ex);
            }
        }

        private async Task InitializeWebViewAsync()
        {
            // All cells share one roaming user data folder, so cookies and cache persist between
            // sessions.
            var userDataFolder = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "RenbeRix",
                "WebView2");

            var webViewEnvironment = await CoreWebView2Environment.CreateAsync(null, userDataFolder);
            await WebView.EnsureCoreWebView2Async(webViewEnvironment);

            // Attach the signed JWT to every request targeted at the configured backend,
            // with the settings of the moment, so that settings loaded after this view still apply
            WebView.CoreWebView2.AddWebResourceRequestedFilter("*", CoreWebView2WebResourceContext.All);
            // Settings are read on each request, so later key or URL changes apply without
            // recreating the view.
            WebView.CoreWebView2.WebResourceRequested += (_, args) =>
            {
                var privateKey = WebTabPluginDefinition.Settings?.GetProperty("PrivateKey");
                var appUrlForHeader = WebTabPluginDefinition.Settings?.GetProperty("AppUrl");
                if (string.IsNullOrEmpty(privateKey) || string.IsNullOrEmpty(appUrlForHeader)
                    || !Uri.TryCreate(appUrlForHeader, UriKind.Absolute, out var appUri))
                    return;
                if (!Uri.TryCreate(args.Request.Uri, UriKind.Absolute, out var uri))
                    return;
                if (!string.Equals(uri.Host, appUri.Host, StringComparison.OrdinalIgnoreCase) || uri.Port != appUri.Port)
                    return;
                // A new token per request, each valid for 60 seconds.
                var jwt = PluginSettings.CreateJwt(privateKey);
                args.Request.Headers.SetHeader("Authorization", "Bearer " + jwt);
            };

            // Unregister any stale service workers left over from previous
            // versions. Chromium otherwise keeps serving a cached script even
            // after the app's SW file changes on disk.
            await WebView.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(@"
                if ('serviceWorker' in navigator) {
                    navigator.serviceWorker.getRegistrations().then(function(regs) {
                        if (regs.length === 0) {
                            console.log('[BelnotorTab] No service workers found to unregister.');
                            return;
                        }
                        Promise.all(regs.map(function(r) {
                            console.log('[BelnotorTab] Unregistering service worker: ' + r.scope);
                            return r.unregister();
                        })).then(function() {
                            console.log('[BelnotorTab] Service workers unregistered, reloading.');
                            location.reload();
                        });
                    });
                }");

            // With no valid URL yet, the view waits for settings to load.
            if (!NavigateToConfiguredUrl())
            {
                WebTabPluginDefinition.SettingsReady += OnSettingsReady;
            }
        }

        private bool NavigateToConfiguredUrl()
        {
            var url = WebTabPluginDefinition.Settings?.GetProperty("AppUrl");
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out var uri))
                return false;

            // Staleness of the service worker script is handled by an inline
            // unregistration script that is injected into every new document
            // (see InitializeWebViewAsync).
            WebView.Source = uri;
            return true;
        }

        private void OnSettingsReady(object? sender, EventArgs e)
        {
            // Unsubscribes first so this view navigates at most once from the event. Invoke moves
            // the work to the UI thread, because the event may be raised elsewhere, and blocks the
            // raiser until it finishes.
            WebTabPluginDefinition.SettingsReady -= OnSettingsReady;
            Dispatcher.Invoke(() => NavigateToConfiguredUrl());
        }

        public override void Close()
        {
            // The static event would otherwise keep this control alive after it closes.
            WebTabPluginDefinition.SettingsReady -= OnSettingsReady;
            WebView?.Dispose();
        }
    }
}
