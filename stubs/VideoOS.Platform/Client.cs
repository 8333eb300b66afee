// Stand-in for the client SDK (VideoOS.Platform): the workspace, view item and settings panel plug-in
// types, with only the members that the plug-in and its host call.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Windows.Controls;

namespace VideoOS.Platform.Client
{
    public abstract class WorkSpacePlugin
    {
        public abstract Guid Id { get; }
        public abstract string Name { get; }
        public ViewAndLayoutItem ViewAndLayoutItem { get; } = new ViewAndLayoutItem();
        public abstract void Init();
        public abstract void Close();
    }

    /// <summary>The workspace's layout: its cells on a 1000×1000 grid and the view item plugin in each.</summary>
    public sealed class ViewAndLayoutItem
    {
        public Rectangle[] Layout { get; set; } = new Rectangle[0];

        /// <summary>The inserted view item plugins with their properties, by cell index.</summary>
        public SortedDictionary<int, (ViewItemPlugin Plugin, Dictionary<string, string> Properties)> ViewItems { get; } =
            new SortedDictionary<int, (ViewItemPlugin, Dictionary<string, string>)>();

        public void InsertViewItemPlugin(int index, ViewItemPlugin viewItemPlugin, Dictionary<string, string> properties)
        {
            if (index < 0 || index >= Layout.Length)
                throw new ArgumentOutOfRangeException(nameof(index), "The layout has no cell " + index + ".");
            ViewItems[index] = (viewItemPlugin, properties);
        }
    }

    public abstract class ViewItemPlugin
    {
        public abstract Guid Id { get; }
        public abstract string Name { get; }
        public abstract bool HideSetupItem { get; }
        public abstract ViewItemManager GenerateViewItemManager();
        public abstract void Init();
        public abstract void Close();
    }

    public abstract class ViewItemManager
    {
        protected ViewItemManager(string type)
        {
        }

        public abstract ViewItemWpfUserControl? GenerateViewItemWpfUserControl();
    }

    /// <summary>The control that a view item shows in its cell.</summary>
    public class ViewItemWpfUserControl : UserControl
    {
        public virtual void Close()
        {
        }
    }

    public abstract class SettingsPanelPlugin
    {
        private static readonly DataContractJsonSerializer Serializer = new DataContractJsonSerializer(
            typeof(Dictionary<string, string>), new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true });

        private Dictionary<string, string> _properties = new Dictionary<string, string>();

        public abstract Guid Id { get; }
        public abstract string Title { get; }
        public abstract void Init();
        public abstract void Close();
        public abstract void CloseUserControl();
        public abstract UserControl GenerateUserControl();
        public abstract bool TrySaveChanges(out string errorMessage);

        public string? GetProperty(string key) => _properties.TryGetValue(key, out var value) ? value : null;

        public void SetProperty(string key, string value) => _properties[key] = value;

        /// <summary>Reads back the properties last saved; machineWide picks those of every user of the machine.</summary>
        public void LoadProperties(bool machineWide)
        {
            var path = PropertiesPath(machineWide);
            if (!File.Exists(path))
                return;
            using (var stream = File.OpenRead(path))
                _properties = (Dictionary<string, string>)Serializer.ReadObject(stream);
        }

        /// <summary>Writes the properties to this panel's file, for this user or, with machineWide, for every user.</summary>
        public void SaveProperties(bool machineWide)
        {
            var path = PropertiesPath(machineWide);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var stream = File.Create(path))
                Serializer.WriteObject(stream, _properties);
        }

        private string PropertiesPath(bool machineWide) => Path.Combine(
            Environment.GetFolderPath(machineWide ? Environment.SpecialFolder.CommonApplicationData : Environment.SpecialFolder.ApplicationData),
            "VideoOS.Platform", Id + ".json");
    }
}
