/*
 * Defines the object model for an XML game configuration read with XmlSerializer. The attributes
 * on each public property name the XML element or attribute that fills it. Config is the root: it
 * holds scalar tuning numbers, paired Min and Max distances and three lists. The remaining classes
 * each hold timings and sizes for a speed setting, the bending motion or one kind of hazard. A
 * value whose element is absent stays at its default, which is zero for numbers and null for
 * lists.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SausageRun
{
    /// <summary>
    /// XmlSerializer needs a public parameterless constructor, and the implicit one serves; adding
    /// a constructor with parameters means an empty one must be kept as well.
    /// </summary>
    [XmlRoot(ElementName="Config")]
    public class Config {
        /// <summary>
        /// Read from an attribute on the root element, unlike the other settings, which are child
        /// elements; for example, &lt;Config version="1.5"&gt; yields 1.5.
        /// </summary>
        [XmlAttribute(AttributeName="version")]
        public float version { get; set; }
        
        /// <summary>
        /// Integer elements must hold whole numbers; text such as 12.5 makes deserialization throw
        /// rather than round.
        /// </summary>
        [XmlElement(ElementName="MinScoreRVCoins")]
        public int minScoreRVCoins { get; set; }
        
        [XmlElement(ElementName="ChangeColorDistance")]
        public int changeColorDistance { get; set; }
        
        [XmlElement(ElementName="DistancePerScore")]
        public int distancePerScore { get; set; }
        
        /// <summary>
        /// Floats are parsed in XML Schema format, with a dot as the decimal separator whatever the
        /// device culture. Each Min and Max pair is taken as written, and nothing here orders one
        /// against the other.
        /// </summary>
        [XmlElement(ElementName="MinObstacleDistance")]
        public float minObstacleDistance { get; set; }
        
        [XmlElement(ElementName="MaxObstacleDistance")]
        public float maxObstacleDistance { get; set; }
        
        [XmlElement(ElementName="MinModifierDistance")]
        public float minModifierDistance { get; set; }
        
        [XmlElement(ElementName="MaxModifierDistance")]
        public float maxModifierDistance { get; set; }
        
        [XmlElement(ElementName="MinDistanceFirstCoin")]
        public float minDistanceFirstCoin { get; set; }
        
        [XmlElement(ElementName="MinDistanceLastCoin")]
        public float minDistanceLastCoin { get; set; }
        
        [XmlElement(ElementName="MaxDistanceLastCoin")]
        public float maxDistanceLastCoin { get; set; }
        
        /// <summary>
        /// XmlArray names the wrapping element and XmlArrayItem names each child, so &lt;Coin&gt;
        /// items nest inside &lt;Coins&gt;. An empty &lt;Coins/&gt; gives an empty list, while a
        /// missing one leaves the property null.
        /// </summary>
        [XmlArray("Coins")]
        [XmlArrayItem("Coin")]
        public List<Coin> coins { get; set; }
        
        [XmlArray("Modifiers")]
        [XmlArrayItem("Modifier")]
        public List<Modifier> modifiers { get; set; }
        
        /// <summary>
        /// Characters and Modifiers use the same wrapper-and-item layout as Coins.
        /// </summary>
        [XmlArray("Characters")]
        [XmlArrayItem("Character")]
        public List<Character> characters { get; set; }
    }

    /// <summary>
    /// The XML attribute base is a C# keyword, so the property is named baseSpeed and AttributeName
    /// ties it back; both values are attributes, as in &lt;SlowSpeed base="2" increase="0.1"/&gt;.
    /// </summary>
    [XmlRoot(ElementName="SlowSpeed")]
    public class SlowSpeed {
        [XmlAttribute(AttributeName="base")]
        public float baseSpeed { get; set; }

        [XmlAttribute(AttributeName="increase")]
        public float increase { get; set; }
    }

    /// <summary>
    /// XmlRoot names the element only when this class is the top object given to an XmlSerializer;
    /// where it is a property of another class, that property's own attribute decides the name.
    /// </summary>
    [XmlRoot(ElementName="FastSpeed")]
    public class FastSpeed {
        [XmlAttribute(AttributeName="base")]
        public float baseSpeed { get; set; }
        
        [XmlAttribute(AttributeName="increase")]
        public float increase { get; set; }
    }
    
    [XmlRoot(ElementName="Bending")]
    public class Bending {
        [XmlElement(ElementName="AngleDecay")]
        public float angleDecay { get; set; }

        [XmlElement(ElementName="MaxBending")]
        public float maxBending { get; set; }

        [XmlElement(ElementName="BendingVelocity")]
        public float bendingVelocity { get; set; }

        /// <summary>
        /// The ElementName spelling InnertiaAcceleration has to match the XML text exactly.
        /// Renaming the C# property is harmless, but editing this string stops existing files from
        /// filling it.
        /// </summary>
        [XmlElement(ElementName="InnertiaAcceleration")]
        public float innertiaAcceleration { get; set; }

        [XmlElement(ElementName="AngularDragK")]
        public float angularDragK { get; set; }

        [XmlElement(ElementName="RestitutionK")]
        public float restitutionK { get; set; }
    }
    
    /// <summary>
    /// Every hazard class repeats DistanceToActivate under the same element name, yet each is a
    /// separate class with no shared base, so a field change here must be copied to the others by
    /// hand.
    /// </summary>
    [XmlRoot(ElementName="VerticalSaw")]
    public class VerticalSaw {
        [XmlElement(ElementName="DistanceToActivate")]
        public float distanceToActivate { get; set; }
        
        [XmlElement(ElementName="Height")]
        public float height { get; set; }
        
        [XmlElement(ElementName="Length")]
        public float length { get; set; }

        [XmlElement(ElementName="LoopDuration")]
        public float loopDuration { get; set; }

        [XmlElement(ElementName="WaitDuration")]
        public float waitDuration { get; set; }
    }
    
    /// <summary>
    /// Differs from VerticalSaw only by the added LoopOffset.
    /// </summary>
    [XmlRoot(ElementName="DoubleVerticalSaw")]
    public class DoubleVerticalSaw {
        [XmlElement(ElementName="DistanceToActivate")]
        public float distanceToActivate { get; set; }
        
        [XmlElement(ElementName="Height")]
        public float height { get; set; }
        
        [XmlElement(ElementName="Length")]
        public float length { get; set; }

        [XmlElement(ElementName="LoopDuration")]
        public float loopDuration { get; set; }
        
        [XmlElement(ElementName="LoopOffset")]
        public float loopOffset { get; set; }

        [XmlElement(ElementName="WaitDuration")]
        public float waitDuration { get; set; }
    }

    /// <summary>
    /// Holds a subset of the saw fields, without WaitDuration.
    /// </summary>
    [XmlRoot(ElementName="Slicer")]
    public class Slicer {
        [XmlElement(ElementName="DistanceToActivate")]
        public float distanceToActivate { get; set; }
        
        [XmlElement(ElementName="Height")]
        public float height { get; set; }
        
        [XmlElement(ElementName="Length")]
        public float length { get; set; }

        [XmlElement(ElementName="LoopDuration")]
        public float loopDuration { get; set; }
    }
    
    /// <summary>
    /// Has no Length element; a Length tag in its XML is skipped by the deserializer rather than
    /// rejected.
    /// </summary>
    [XmlRoot(ElementName="RotatingKnives")]
    public class RotatingKnives {
        [XmlElement(ElementName="DistanceToActivate")]
        public float distanceToActivate { get; set; }
        
        [XmlElement(ElementName="Height")]
        public float height { get; set; }

        [XmlElement(ElementName="LoopDuration")]
        public float loopDuration { get; set; }
    }
    
    /// <summary>
    /// The vertical and horizontal knives carry identical fields, with MoveLoopDuration beside
    /// LoopDuration.
    /// </summary>
    [XmlRoot(ElementName="VerticalRotatingKnives")]
    public class VerticalRotatingKnives {
        [XmlElement(ElementName="DistanceToActivate")]
        public float distanceToActivate { get; set; }
        
        [XmlElement(ElementName="Height")]
        public float height { get; set; }
        
        [XmlElement(ElementName="Length")]
        public float length { get; set; }

        [XmlElement(ElementName="LoopDuration")]
        public float loopDuration { get; set; }

        [XmlElement(ElementName="MoveLoopDuration")]
        public float moveLoopDuration { get; set; }
    }
    
    [XmlRoot(ElementName="HorizontalRotatingKnives")]
    public class HorizontalRotatingKnives {
        [XmlElement(ElementName="DistanceToActivate")]
        public float distanceToActivate { get; set; }
        
        [XmlElement(ElementName="Height")]
        public float height { get; set; }

        [XmlElement(ElementName="Length")]
        public float length { get; set; }
        
        [XmlElement(ElementName="LoopDuration")]
        public float loopDuration { get; set; }

        [XmlElement(ElementName="MoveLoopDuration")]
        public float moveLoopDuration { get; set; }
    }
    
    [XmlRoot(ElementName="Burner")]
    public class Burner {
        [XmlElement(ElementName="DistanceToActivate")]
        public float distanceToActivate { get; set; }
        
        /// <summary>
        /// Antecipation, here and in the other burner, guillotine, dicer and hammer classes, is
        /// matched letter for letter against the XML element name.
        /// </summary>
        [XmlElement(ElementName="Antecipation")]
        public float antecipation { get; set; }
        
        [XmlElement(ElementName="ActiveDuration")]
        public float activeDuration { get; set; }

        [XmlElement(ElementName="Cooldown")]
        public float cooldown { get; set; }
    }
    
    /// <summary>
    /// The double and triple burners keep the Burner fields and add Offset.
    /// </summary>
    [XmlRoot(ElementName="DoubleBurner")]
    public class DoubleBurner {
        [XmlElement(ElementName="DistanceToActivate")]
        public float distanceToActivate { get; set; }
        
        [XmlElement(ElementName="Antecipation")]
        public float antecipation { get; set; }
        
        [XmlElement(ElementName="ActiveDuration")]
        public float activeDuration { get; set; }

        [XmlElement(ElementName="Cooldown")]
        public float cooldown { get; set; }
        
        [XmlElement(ElementName="Offset")]
        public float offset { get; set; }
    }
    
    [XmlRoot(ElementName="TripleBurner")]
    public class TripleBurner {
        [XmlElement(ElementName="DistanceToActivate")]
        public float distanceToActivate { get; set; }
        
        [XmlElement(ElementName="Antecipation")]
        public float antecipation { get; set; }
        
        [XmlElement(ElementName="ActiveDuration")]
        public float activeDuration { get; set; }

        [XmlElement(ElementName="Cooldown")]
        public float cooldown { get; set; }
        
        [XmlElement(ElementName="Offset")]
        public float offset { get; set; }
    }

    /// <summary>
    /// Holds five timing fields: Antecipation, HitDuration, BlockDuration, RecoverDuration and
    /// Cooldown. The class stores them as read and combines none of them.
    /// </summary>
    [XmlRoot(ElementName="Guillotine")]
    public class Guillotine {
        [XmlElement(ElementName="DistanceToActivate")]
        public float distanceToActivate { get; set; }

        [XmlElement(ElementName="Height")]
        public float height { get; set; }
        
        [XmlElement(ElementName="Antecipation")]
        public float antecipation { get; set; }
        
        [XmlElement(ElementName="HitDuration")]
        public float hitDuration { get; set; }
        
        [XmlElement(ElementName="BlockDuration")]
        public float blockDuration { get; set; }
        
        [XmlElement(ElementName="RecoverDuration")]
        public float recoverDuration { get; set; }
        
        [XmlElement(ElementName="Cooldown")]
        public float cooldown { get; set; }
    }
    
    /// <summary>
    /// Takes the Guillotine fields plus Offset, the same pattern the burner variants follow.
    /// </summary>
    [XmlRoot(ElementName="DoubleGuillotine")]
    public class DoubleGuillotine {
        [XmlElement(ElementName="DistanceToActivate")]
        public float distanceToActivate { get; set; }

        [XmlElement(ElementName="Height")]
        public float height { get; set; }
        
        [XmlElement(ElementName="Antecipation")]
        public float antecipation { get; set; }
        
        [XmlElement(ElementName="HitDuration")]
        public float hitDuration { get; set; }
        
        [XmlElement(ElementName="BlockDuration")]
        public float blockDuration { get; set; }
        
        [XmlElement(ElementName="RecoverDuration")]
        public float recoverDuration { get; set; }
        
        [XmlElement(ElementName="Cooldown")]
        public float cooldown { get; set; }
        
        [XmlElement(ElementName="Offset")]
        public float offset { get; set; }
    }
    
    /// <summary>
    /// Same fields and element names as DoubleGuillotine.
    /// </summary>
    [XmlRoot(ElementName="TripleGuillotine")]
    public class TripleGuillotine {
        [XmlElement(ElementName="DistanceToActivate")]
        public float distanceToActivate { get; set; }

        [XmlElement(ElementName="Height")]
        public float height { get; set; }
        
        [XmlElement(ElementName="Antecipation")]
        public float antecipation { get; set; }
        
        [XmlElement(ElementName="HitDuration")]
        public float hitDuration { get; set; }
        
        [XmlElement(ElementName="BlockDuration")]
        public float blockDuration { get; set; }
        
        [XmlElement(ElementName="RecoverDuration")]
        public float recoverDuration { get; set; }
        
        [XmlElement(ElementName="Cooldown")]
        public float cooldown { get; set; }
        
        [XmlElement(ElementName="Offset")]
        public float offset { get; set; }
    }

    /// <summary>
    /// Same timing fields and Height as Guillotine, without Offset.
    /// </summary>
    [XmlRoot(ElementName="Dicer")]
    public class Dicer {
        [XmlElement(ElementName="DistanceToActivate")]
        public float distanceToActivate { get; set; }
        
        [XmlElement(ElementName="Height")]
        public float height { get; set; }
        
        [XmlElement(ElementName="Antecipation")]
        public float antecipation { get; set; }
        
        [XmlElement(ElementName="HitDuration")]
        public float hitDuration { get; set; }
        
        [XmlElement(ElementName="BlockDuration")]
        public float blockDuration { get; set; }
        
        [XmlElement(ElementName="RecoverDuration")]
        public float recoverDuration { get; set; }
        
        [XmlElement(ElementName="Cooldown")]
        public float cooldown { get; set; }
    }

    /// <summary>
    /// Like Dicer but without a Height element.
    /// </summary>
    [XmlRoot(ElementName="Hammer")]
    public class Hammer {
        [XmlElement(ElementName="DistanceToActivate")]
        public float distanceToActivate { get; set; }
        
        [XmlElement(ElementName="Antecipation")]
        public float antecipation { get; set; }
        
        [XmlElement(ElementName="HitDuration")]
        public float hitDuration { get; set; }
        
        [XmlElement(ElementName="BlockDuration")]
        public float blockDuration { get; set; }
        
        [XmlElement(ElementName="RecoverDuration")]
        public float recoverDuration { get; set; }
        
        [XmlElement(ElementName="Cooldown")]
        public float cooldown { get; set; }
    }
}
