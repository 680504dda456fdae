/*
 * Stores any object XmlSerializer can handle in PlayerPrefs as UTF-8 XML text under a key, and
 * reads it back.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using System.IO;

public class Prefs {
	public static void Save<T>(string name, T instance) {
		XmlSerializer ser = new XmlSerializer(typeof(T));
		using (var stream = new MemoryStream()) {
			ser.Serialize(stream, instance);
			// Replaces any earlier value under this key. Load must read it back as UTF-8 too.
			PlayerPrefs.SetString(name, Encoding.UTF8.GetString(stream.ToArray()));
		}
	}

	public static T Load<T>(string name) {
		T result = default(T);
		if (PlayerPrefs.HasKey(name)) {
			XmlSerializer ser = new XmlSerializer(typeof(T));
			// Returns default(T) when the key is absent. The reader skips DTDs and resolves no
			// external resources.
			using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(PlayerPrefs.GetString(name)))) {
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.DtdProcessing = DtdProcessing.Ignore;
				settings.XmlResolver = null;
				using (XmlReader reader = XmlReader.Create(stream, settings)) {
					result = (T)ser.Deserialize(reader);
				}
			}
		}
		return result;
	}
}
