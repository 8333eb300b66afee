/*
 * Registers the view item type for the web page cell; each GenerateViewItemManager call returns a
 * new WebTabViewItemManager. HideSetupItem returns true, and Init and Close do nothing.
 */
using System;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace RenbeRix
{
    /// <summary>
    /// ViewItem Plugin — displays web content inside a layout cell.
    /// </summary>
    public class WebTabViewItemPlugin : ViewItemPlugin
    {
        public static readonly Guid ViewItemPluginId = new Guid("cc7fa783-5142-4fda-a431-cd0dd0b86f1c");

        public override Guid Id => ViewItemPluginId;

        public override string Name => "BelnoTor Web View";

        public override bool HideSetupItem => true;

        public override ViewItemManager GenerateViewItemManager()
        {
            return new WebTabViewItemManager();
        }

        public override void Init()
        {
        }

        public override void Close()
        {
        }
    }
}
