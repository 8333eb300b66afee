// Stand-in for the client SDK (VideoOS.Platform): the plug-in definition, the environment and the
// logged-in site, with only the members that the plug-in and its host call.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using VideoOS.Platform.Client;
using VideoOS.Platform.Login;

namespace VideoOS.Platform
{
    public abstract class PluginDefinition
    {
        public abstract Guid Id { get; }
        public abstract string Name { get; }
        public abstract string Manufacturer { get; }
        public abstract string VersionString { get; }
        public abstract Image? Icon { get; }
        public abstract void Init();
        public abstract void Close();
        public abstract List<WorkSpacePlugin> WorkSpacePlugins { get; }
        public abstract List<ViewItemPlugin> ViewItemPlugins { get; }
        public abstract Collection<SettingsPanelPlugin> SettingsPanelPlugins { get; }
    }

    /// <summary>Identifies one server that the client is logged in to.</summary>
    public sealed class ServerId
    {
    }

    public sealed class Item
    {
        public Item(ServerId serverId)
        {
            ServerId = serverId;
        }

        public ServerId ServerId { get; }
    }

    public sealed class EnvironmentManager
    {
        public static EnvironmentManager Instance { get; } = new EnvironmentManager();

        /// <summary>The site that the operator logged in to; null until the host logs in.</summary>
        public Item? MasterSite { get; private set; }

        /// <summary>The host's log-in: the operator, with the roles it is a member of, on a new master site.</summary>
        public void Login(string userName, string[] roles)
        {
            var site = new Item(new ServerId());
            LoginSettings.ByServer[site.ServerId] = new LoginSettings(userName, roles);
            MasterSite = site;
        }
    }
}
