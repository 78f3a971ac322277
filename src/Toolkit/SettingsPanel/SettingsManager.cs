using System;
using System.Collections.Generic;

namespace Torrimex.Toolkit.SettingsPanel
{
    /// <summary>
    /// Marks a property the settings panel shows and ChartSettings.CopyTo copies.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SettingAttribute : Attribute
    {
    }

    /// <summary>
    /// The registry of settings objects that the settings panel reads.
    /// </summary>
    public class SettingsManager
    {
        public static readonly SettingsManager Instance = new SettingsManager();

        private readonly List<object> _Settings = new List<object>();

        /// <summary>
        /// The registered settings objects, each once.
        /// </summary>
        public object[] Settings
        {
            get
            {
                lock (_Settings)
                {
                    return _Settings.ToArray();
                }
            }
        }

        public void Register(object settings)
        {
            lock (_Settings)
            {
                if (!_Settings.Contains(settings))
                {
                    _Settings.Add(settings);
                }
            }
        }

        public void Unregister(object settings)
        {
            lock (_Settings)
            {
                _Settings.Remove(settings);
            }
        }
    }
}
