/*
 * Adds a workspace whose layout is a single cell holding the view item plugin given to the
 * constructor. Init sets the layout and then inserts that plugin at index 0, logging and
 * swallowing any failure. Log is shared by other classes here and appends timestamped lines to
 * BelnotorPlugin.log in the temp folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace RenbeRix
{
    /// <summary>
    /// Custom WorkSpace Plugin.
    /// Adds a "BelnoTor" workspace tab whose single layout cell hosts the web view item.
    /// </summary>
    public class WebTabWorkSpacePlugin : WorkSpacePlugin
    {
        public static readonly Guid WorkSpacePluginId = new Guid("379bd7f7-f4da-4791-a65b-d62f181a3ecf");

        private readonly WebTabViewItemPlugin _viewItemPlugin;

        public WebTabWorkSpacePlugin(WebTabViewItemPlugin viewItemPlugin)
        {
            _viewItemPlugin = viewItemPlugin;
        }

        public override Guid Id => WorkSpacePluginId;

        public override string Name => "BelnoTor";

        public override void Init()
        {
            Log("Init() called");
            try
            {
                // If ViewAndLayoutItem is null, the next line throws, and the catch below logs it.
                Log("ViewAndLayoutItem is " + (ViewAndLayoutItem == null ? "NULL" : "not null"));

                // Layout the single cell to fill the whole WorkSpace area.
                Log("Setting Layout");
                // A single rectangle means a single cell, which is the index 0 used below.
                ViewAndLayoutItem.Layout = new[] { new System.Drawing.Rectangle(0, 0, 1000, 1000) };

                Log("Calling InsertViewItemPlugin");
                // An empty dictionary passes no properties to the inserted item.
                ViewAndLayoutItem.InsertViewItemPlugin(0, _viewItemPlugin, new Dictionary<string, string>());

                Log("Init() completed successfully");
            }
            catch (Exception ex)
            {
                Log("EXCEPTION in Init(): " + ex);
            }
        }

        public override void Close()
        {
            Log("Close() called");
        }

        internal static void Log(string message)
        {
            try
            {
                string logPath = Path.Combine(Path.GetTempPath(), "BelnotorPlugin.log");
                // Lines carry only local time of day and no date; any I/O error is ignored so
                // logging never disturbs its caller.
                File.AppendAllText(logPath, DateTime.Now.ToString("HH:mm:ss.fff") + " [WorkSpace] " + message + Environment.NewLine);
            }
            catch { }
        }
    }
}
