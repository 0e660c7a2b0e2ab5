using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Windows;
using KafkaAssistant.ViewModels;

namespace KafkaAssistant.Properties
{
    /// <summary>
    /// The user's settings, kept as JSON in the application data folder; changes are written by
    /// Save().
    /// </summary>
    public sealed class Settings
    {
        private static readonly string FilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "KafkaAssistant", "settings.json");

        private readonly SettingsData _data;

        public static Settings Default { get; } = new Settings();

        private Settings()
        {
            try
            {
                _data = File.Exists(FilePath) ? JsonSerializer.Deserialize<SettingsData>(File.ReadAllText(FilePath)) : null;
            }
            catch (Exception)
            {
                _data = null;
            }

            _data ??= new SettingsData();
        }

        /// <summary>
        /// 0..4 select a wait of 2, 4, 6, 8 or 10 seconds per consume call.
        /// </summary>
        public int TimeoutIndex
        {
            get => _data.TimeoutIndex;
            set => _data.TimeoutIndex = value;
        }

        /// <summary>
        /// "zh-CN" or "en-US".
        /// </summary>
        public string Language
        {
            get => _data.Language;
            set => _data.Language = value;
        }

        /// <summary>
        /// The main window's last normal bounds; all zero until a window has closed once.
        /// </summary>
        public Rect WindowPosition
        {
            get => Rect.Parse(_data.WindowPosition);
            set => _data.WindowPosition = value.IsEmpty ? "0,0,0,0" : value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The activated user as JSON, or null.
        /// </summary>
        public string User
        {
            get => _data.User;
            set => _data.User = value;
        }

        public List<ServerModel> FavoriteServers
        {
            get => _data.FavoriteServers;
            set => _data.FavoriteServers = value;
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(_data));
        }

        private sealed class SettingsData
        {
            public int TimeoutIndex { get; set; } = 1;
            public string Language { get; set; } = "zh-CN";
            public string WindowPosition { get; set; } = "0,0,0,0";
            public string User { get; set; }
            public List<ServerModel> FavoriteServers { get; set; } = new List<ServerModel>();
        }
    }
}
