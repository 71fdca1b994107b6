// Stand-in for the host measurement application's configuration (channel count, modified flag,
// saving and opening components): a plain replacement that lets the plug-in run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Vector.CANalyzer;
using Vector.CANalyzer.Serialization;

namespace HostStandIn
{
    /// <summary>
    /// The configuration. Save and Open store a component the way the host does: its
    /// GetObjectData values plus "SerializationVersion" (from its [Versionable] attribute), as a
    /// BinaryFormatter-written Dictionary&lt;string, object&gt;. The "App" entry stands for the
    /// running application: it is not written and is restored as this application.
    /// </summary>
    public class StandInConfiguration : IConfiguration
    {
        /// <summary>Name of the entry that holds the application.</summary>
        public const string AppEntry = "App";

        /// <summary>Name of the entry that holds the serialization version.</summary>
        public const string VersionEntry = "SerializationVersion";

        private readonly StandInApplication moApplication;

        public StandInConfiguration(StandInApplication application, ushort channelCount)
        {
            moApplication = application;
            ChannelCount = channelCount;
        }

        public event EventHandler ConfigurationOpened;

        /// <summary>The number of AFDX channels.</summary>
        public ushort ChannelCount { get; }

        /// <summary>How often SetModified was called.</summary>
        public int SetModifiedCount { get; private set; }

        #region IConfiguration

        public void SetModified()
        {
            SetModifiedCount++;
        }

        public ushort GetChannels(BusType bus)
        {
            return bus == BusType.afdx ? ChannelCount : (ushort)0;
        }

        #endregion

        #region Save and open

        /// <summary>Raises ConfigurationOpened.</summary>
        public void RaiseConfigurationOpened()
        {
            ConfigurationOpened?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Saves a component to a file.</summary>
        public void Save(ISerializable component, string path)
        {
            SerializationInfo info = new SerializationInfo(component.GetType(), new FormatterConverter());
            component.GetObjectData(info, new StreamingContext(StreamingContextStates.File));
            Dictionary<string, object> entries = new Dictionary<string, object>();
            foreach (SerializationEntry entry in info)
            {
                if (entry.Name != AppEntry)
                {
                    entries[entry.Name] = entry.Value;
                }
            }
            VersionableAttribute version = (VersionableAttribute)Attribute.GetCustomAttribute(component.GetType(), typeof(VersionableAttribute));
            entries[VersionEntry] = version == null ? new SerializationVersion(0, 0, 0) : version.Version;
            using (FileStream stream = File.Create(path))
            {
                new BinaryFormatter().Serialize(stream, entries);
            }
        }

        /// <summary>
        /// Creates a component from a file through its deserialization constructor, then raises
        /// ConfigurationOpened.
        /// </summary>
        public object Open(Type componentType, string path)
        {
            Dictionary<string, object> entries;
            using (FileStream stream = File.OpenRead(path))
            {
                entries = (Dictionary<string, object>)new BinaryFormatter().Deserialize(stream);
            }
            SerializationInfo info = new SerializationInfo(componentType, new FormatterConverter());
            foreach (KeyValuePair<string, object> entry in entries)
            {
                info.AddValue(entry.Key, entry.Value);
            }
            info.AddValue(AppEntry, moApplication, typeof(Vector.CANalyzer.IApplication));
            object component = Activator.CreateInstance(componentType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new object[] { info, new StreamingContext(StreamingContextStates.File) }, null);
            RaiseConfigurationOpened();
            return component;
        }

        #endregion
    }
}
