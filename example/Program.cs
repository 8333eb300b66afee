// Stands in for the desktop client, which is not rebuilt: it does the client's part with the plug-in's
// own classes through the stand-in SDK. It logs the operator in, initialises the plug-in and shows its
// workspaces and settings panels in one window.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenbeRix;
using VideoOS.Platform;
using VideoOS.Platform.Client;

/// <summary>
/// Hosts the plug-in in one WPF window. It logs in the operator named by the first argument, with
/// the remaining arguments as roles, then initialises the definition and its settings panels, view
/// items and workspaces. The window holds one tab per workspace, then one tab per settings panel.
/// Closing the window closes every view item control that was generated, then the definition;
/// Application.Run blocks until then.
/// </summary>
internal static class Program
{
    [STAThread]
    private static void Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.Error.WriteLine("usage: Example <user> [<role>...]");
            return;
        }

        // Logging in first means the master site and its login settings exist before any plug-in
        // code runs.
        EnvironmentManager.Instance.Login(args[0], args.Skip(1).ToArray());

        var definition = new WebTabPluginDefinition();
        definition.Init();
        foreach (var panel in definition.SettingsPanelPlugins)
            panel.Init();
        foreach (var viewItemPlugin in definition.ViewItemPlugins)
            viewItemPlugin.Init();
        foreach (var workSpace in definition.WorkSpacePlugins)
            workSpace.Init();

        var tabs = new TabControl();
        // Collects each generated view item control so that the Closed handler can close them.
        var viewItemControls = new List<ViewItemWpfUserControl>();
        foreach (var workSpace in definition.WorkSpacePlugins)
            tabs.Items.Add(new TabItem { Header = workSpace.Name, Content = LayOut(workSpace.ViewAndLayoutItem, viewItemControls) });
        foreach (var panel in definition.SettingsPanelPlugins)
            tabs.Items.Add(new TabItem { Header = panel.Title, Content = SettingsPage(panel) });

        var window = new Window { Title = definition.Name, Content = tabs };
        // View item controls are closed before the definition, which is the reverse of the setup
        // order.
        window.Closed += (_, __) =>
        {
            foreach (var control in viewItemControls)
                control.Close();
            definition.Close();
        };
        new Application().Run(window);
    }

    // Places each inserted view item's control in its cell of the layout's 1000×1000 grid.
    private static Grid LayOut(ViewAndLayoutItem layoutItem, List<ViewItemWpfUserControl> viewItemControls)
    {
        var grid = new Grid();
        // Rows and columns are star-sized by default, so each is a thousandth of the grid and a
        // layout rectangle maps straight onto cells: (0, 0, 1000, 1000) spans the whole grid.
        for (var i = 0; i < 1000; i++)
        {
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.RowDefinitions.Add(new RowDefinition());
        }

        foreach (var viewItem in layoutItem.ViewItems)
        {
            var control = viewItem.Value.Plugin.GenerateViewItemManager().GenerateViewItemWpfUserControl();
            // A view item that yields no control takes no cell and is not closed later.
            if (control == null)
                continue;
            // Keys index Layout, and InsertViewItemPlugin accepts only indexes inside it, so this
            // lookup stays in range as long as Layout is not replaced afterwards.
            var cell = layoutItem.Layout[viewItem.Key];
            Grid.SetColumn(control, cell.X);
            Grid.SetColumnSpan(control, cell.Width);
            Grid.SetRow(control, cell.Y);
            Grid.SetRowSpan(control, cell.Height);
            grid.Children.Add(control);
            viewItemControls.Add(control);
        }
        return grid;
    }

    private static DockPanel SettingsPage(SettingsPanelPlugin panel)
    {
        var save = new Button { Content = "Save" };
        save.Click += (_, __) =>
        {
            // A failed save shows the panel's message in a box titled with the panel's name; a
            // successful save gives no feedback.
            if (!panel.TrySaveChanges(out var errorMessage))
                MessageBox.Show(errorMessage, panel.Title);
        };
        // The button is docked and added first, so the panel's control, added last, fills the
        // remaining space as the DockPanel's last child.
        DockPanel.SetDock(save, Dock.Bottom);
        var page = new DockPanel();
        page.Children.Add(save);
        page.Children.Add(panel.GenerateUserControl());
        return page;
    }
}
