// Stand-in for the Syncfusion type Syncfusion.Runtime.Serialization.AppStateSerializer (Syncfusion.Shared.Base):
// keeps the layout state of the controls (dock state, bar state) under string keys and writes it to an XML file or
// to the registry when PersistNow is called.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Microsoft.Win32;

namespace Syncfusion.Runtime.Serialization {
  /// <summary>Where an AppStateSerializer keeps its state.</summary>
  public enum SerializeMode {
    /// <summary>One XML file; the path names it (".xml" is added when it has no extension).</summary>
    XMLFile,
    /// <summary>Values under HKEY_CURRENT_USER\Software\&lt;path&gt;.</summary>
    WindowsRegistry
  }

  /// <summary>
  /// A store of named string values. The controls put their state in with <see cref="SerializeObject"/> and read it
  /// back with <see cref="DeserializeObject"/>; the store is read from its place when created and written there by
  /// <see cref="PersistNow"/>.
  /// </summary>
  public class AppStateSerializer {
    private const string RootElement = "AppState";
    private const string EntryElement = "Entry";
    private const string KeyAttribute = "Key";

    private readonly SerializeMode m_mode;
    private readonly string m_path;
    private readonly Dictionary<string, string> m_values = new Dictionary<string, string>(StringComparer.Ordinal);

    public AppStateSerializer(SerializeMode mode, string path) {
      if (path == null) {
        throw new ArgumentNullException("path");
      }
      m_mode = mode;
      m_path = path;
      Load();
    }

    /// <summary>The file (XMLFile) or the registry key below HKCU\Software (WindowsRegistry) the state goes to.</summary>
    private string Location {
      get {
        if (m_mode == SerializeMode.XMLFile) {
          return Path.HasExtension(m_path) ? m_path : m_path + ".xml";
        }
        string key = m_path.Replace('/', '\\').Replace(":", string.Empty).Trim('\\');
        return "Software\\" + key;
      }
    }

    /// <summary>Keeps <paramref name="value"/> under <paramref name="key"/> (null removes the key).</summary>
    public void SerializeObject(string key, string value) {
      if (value == null) {
        m_values.Remove(key);
      } else {
        m_values[key] = value;
      }
    }

    /// <summary>The value kept under <paramref name="key"/>, or null.</summary>
    public string DeserializeObject(string key) {
      string value;
      return m_values.TryGetValue(key, out value) ? value : null;
    }

    /// <summary>Writes every kept value to the file or the registry.</summary>
    public void PersistNow() {
      if (m_mode == SerializeMode.XMLFile) {
        string file = Location;
        string dir = Path.GetDirectoryName(Path.GetFullPath(file));
        if (!Directory.Exists(dir)) {
          Directory.CreateDirectory(dir);
        }
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Indent = true;
        using (XmlWriter writer = XmlWriter.Create(file, settings)) {
          writer.WriteStartElement(RootElement);
          foreach (KeyValuePair<string, string> pair in m_values) {
            writer.WriteStartElement(EntryElement);
            writer.WriteAttributeString(KeyAttribute, pair.Key);
            writer.WriteString(pair.Value);
            writer.WriteEndElement();
          }
          writer.WriteEndElement();
        }
      } else {
        using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Location)) {
          foreach (string name in key.GetValueNames()) {
            if (!m_values.ContainsKey(name)) {
              key.DeleteValue(name, false);
            }
          }
          foreach (KeyValuePair<string, string> pair in m_values) {
            key.SetValue(pair.Key, pair.Value, RegistryValueKind.String);
          }
        }
      }
    }

    private void Load() {
      if (m_mode == SerializeMode.XMLFile) {
        string file = Location;
        if (!File.Exists(file)) {
          return;
        }
        XmlDocument doc = new XmlDocument();
        doc.Load(file);
        foreach (XmlElement entry in doc.DocumentElement.SelectNodes(EntryElement)) {
          m_values[entry.GetAttribute(KeyAttribute)] = entry.InnerText;
        }
      } else {
        using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Location)) {
          if (key == null) {
            return;
          }
          foreach (string name in key.GetValueNames()) {
            object value = key.GetValue(name);
            if (value != null) {
              m_values[name] = value.ToString();
            }
          }
        }
      }
    }
  }
}
