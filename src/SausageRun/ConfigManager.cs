/*
 * Keeps one shared Config that is read lazily from XML whose root element is "Config" with no
 * namespace. The first read of the config property runs load, which starts from the bundled
 * resource and switches to the saved file when that file has a higher version. The enumerator
 * downloads a remote XML config and, when its version is higher, writes it over the saved file and
 * makes it current, so later loads prefer it too. The get methods scan the current config's lists
 * and return the first entry whose type matches.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace SausageRun
{
    public static class ConfigManager
    {
        private static string externalURL
        {
            get
            {
                return "http://game-config.example/dev/config.xml";
            }
        }
        private static string filePath
        {
            get
            {
                return Application.persistentDataPath + "/config.xml";
            }
        }

        /// <summary>
        /// Stays null until the first read of config; nothing in this class sets it back to null.
        /// </summary>
        private static Config _config = null;
        /// <summary>
        /// Only a read that finds _config null calls load; later reads return the cached object.
        /// </summary>
        public static Config config
        {
            get
            {
                if (_config == null)
                {
                    load();
                }
                return _config;
            }
        }

        private static void load()
        {
            // Reads the bundled "config" text asset from Resources; a config saved under
            // persistentDataPath by an earlier download replaces it when its version is higher.
            TextAsset xmlAsset = Resources.Load("config", typeof(TextAsset)) as TextAsset;
            // Tells the serializer to expect a root element named "Config" with an empty
            // namespace. load and _loadConfig build the same settings, so a file written by
            // _loadConfig can be read back by load.
            XmlRootAttribute xRoot = new XmlRootAttribute();
            xRoot.ElementName = "Config";
            xRoot.Namespace = string.Empty;
            xRoot.IsNullable = true;
            XmlSerializer xs = new XmlSerializer(typeof(Config), xRoot);
            using (TextReader reader = new StringReader(xmlAsset.text))
            {
                _config = (Config)xs.Deserialize(reader);
            }   
            // For example, bundled version 3 and saved version 5 keep the saved one, while a saved
            // version of 3 keeps the bundled one, because a tie does not replace it.
            if (File.Exists(filePath))
            {
                using (TextReader reader = new StreamReader(filePath))
                {
                    Config saved = (Config)xs.Deserialize(reader);
                    if (saved.version > _config.version) _config = saved;
                }
            }
        }

        /// <summary>
        /// Each yield is one polling step, and every yielded value is 0. The caller must keep
        /// calling MoveNext until the sequence ends, or the compare-and-save step never runs.
        /// </summary>
        private static IEnumerator<float> _loadConfig()
        {
            WWW www = new WWW(externalURL);
            // Polls until the download is done, yielding once per step; a failed download
            // changes nothing.
            while (!www.isDone) { yield return 0f; }
            if (!string.IsNullOrEmpty(www.error)) { www.Dispose(); yield break; }
            XmlRootAttribute xRoot = new XmlRootAttribute();
            xRoot.ElementName = "Config";
            xRoot.Namespace = string.Empty;
            xRoot.IsNullable = true;
            XmlSerializer xs = new XmlSerializer(typeof(Config), xRoot);
            Config external = null;
            // With DTD processing prohibited and no resolver, a downloaded document that contains
            // a DOCTYPE fails to deserialize.
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            using (TextReader reader = new StringReader(www.text))
            using (XmlReader xmlReader = XmlReader.Create(reader, settings))
            {
                external = (Config)xs.Deserialize(xmlReader); 
            }
            www.Dispose();
            // Compares against the loaded config's version, loading it first if no lookup has yet;
            // only a strictly higher version replaces it and is written to disk.
            if (external.version > config.version)
            {
                // FileMode.Create creates the file or truncates an existing one, so the saved file
                // holds only the latest accepted download.
                FileStream stream = new FileStream(filePath, FileMode.Create);
                xs.Serialize(stream, external);
                stream.Close();
                // It is swapped in only after the file is written, so the in-memory config and the
                // saved file agree.
                _config = external; 
            }
        }  

        /// <summary>
        /// Linear scan in list order: a duplicate type returns its first entry, and a missing list
        /// or no match returns null.
        /// </summary>
        public static Character getCharacter(SausageType type)
        {
            Character character = null;
            if (config != null && config.characters != null)
            {
                for (int i = 0; i < config.characters.Count; ++i)
                {
                    if (config.characters[i].type == type)
                    {
                        character = config.characters[i];
                        break;
                    }
                }
            }
            return character;
        }

        /// <summary>
        /// Same first-match scan as getCharacter, over the coins list.
        /// </summary>
        public static Coin getCoin(ItemType type)
        {
            Coin _coin = null;
            if (config != null && config.coins != null)
            {
                for (int i = 0; i < config.coins.Count; ++i)
                {
                    if (config.coins[i].type == type)
                    {
                        _coin = config.coins[i];
                        break;
                    }
                }
            }
            return _coin;
        }

        /// <summary>
        /// Same first-match scan, over the modifiers list; returns null when nothing matches.
        /// </summary>
        public static Modifier getModifier(ItemType type)
        {
            Modifier _modifier = null;
            if (config != null && config.modifiers != null)
            {
                for (int i = 0; i < config.modifiers.Count; ++i)
                {
                    if (config.modifiers[i].type == type)
                    {
                        _modifier = config.modifiers[i];
                        break;
                    }
                }
            }
            return _modifier;
        }   
    }
}
