/*
 * XmlSerializer fills this class from a Character element: type comes from an attribute and every
 * other property from the child element of the named tag. Tags match case-sensitively, and an
 * element left out of the file leaves its property at the default, which is 0 for the two heights
 * and null for the speed, bending and obstacle objects.
 */
using System.Xml.Serialization;

namespace SausageRun
{
    /// <summary>
    /// One sausage's entry in the XML tuning file: item heights, speed steps, how its body bends and the
    /// timings of the obstacles it meets, read by type through ConfigManager.getCharacter.
    /// </summary>
    [XmlRoot(ElementName="Character")]
    public class Character {
        /// <summary>
        /// Read as an enum name, so the attribute must spell a SausageType member such as
        /// Weisswurst; an unknown name makes deserialization throw.
        /// </summary>
        [XmlAttribute(AttributeName="type")]
        public SausageType type { get; set; }

        [XmlElement(ElementName="ItemMinHeight")]
        public float itemMinHeight { get; set; }

        [XmlElement(ElementName="ItemMaxHeight")]
        public float itemMaxHeight { get; set; }

        [XmlElement(ElementName="SlowSpeed")]
        public SlowSpeed slowSpeed { get; set; }

        [XmlElement(ElementName="FastSpeed")]
        public FastSpeed fastSpeed { get; set; }

        [XmlElement(ElementName="Bending")]
        public Bending bending { get; set; }

        [XmlElement(ElementName="Slicer")]
        public Slicer slicer { get; set; }

        [XmlElement(ElementName="VerticalSaw")]
        public VerticalSaw verticalSaw { get; set; }

        [XmlElement(ElementName="DoubleVerticalSaw")]
        public DoubleVerticalSaw doubleVerticalSaw { get; set; }

        [XmlElement(ElementName="RotatingKnives")]
        public RotatingKnives rotatingKnives { get; set; }

        [XmlElement(ElementName="Burner")]
        public Burner burner { get; set; }

        [XmlElement(ElementName="Guillotine")]
        public Guillotine guillotine { get; set; }

        [XmlElement(ElementName="DoubleGuillotine")]
        public DoubleGuillotine doubleGuillotine { get; set; }

        [XmlElement(ElementName="TripleGuillotine")]
        public TripleGuillotine tripleGuillotine { get; set; }

        [XmlElement(ElementName="Dicer")]
        public Dicer dicer { get; set; }
    }
}
