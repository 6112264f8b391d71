using System.Xml.Serialization;

namespace SausageRun
{
    /// <summary>
    /// A power-up's tuning, read by type through ConfigManager.getModifier: how long it lasts and,
    /// for Enlarge and Shrink, the scale it gives.
    /// </summary>
    [XmlRoot(ElementName="Modifier")]
    public class Modifier {
        [XmlAttribute(AttributeName="type")]
        public ItemType type { get; set; }

        [XmlAttribute(AttributeName="duration")]
        public float duration { get; set; }

        [XmlAttribute(AttributeName="scale")]
        public float scale { get; set; }
    }
}
