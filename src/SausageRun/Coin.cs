using System.Xml.Serialization;

namespace SausageRun
{
    /// <summary>
    /// What a coin item is worth, read by type through ConfigManager.getCoin.
    /// </summary>
    [XmlRoot(ElementName="Coin")]
    public class Coin {
        [XmlAttribute(AttributeName="type")]
        public ItemType type { get; set; }

        [XmlAttribute(AttributeName="value")]
        public int value { get; set; }
    }
}
