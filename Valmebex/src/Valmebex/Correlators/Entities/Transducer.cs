using System;
using System.Xml;
using System.Xml.Serialization;
using Valmebex.Correlators;
using Valmebex.Correlators.Entities;
using System.Drawing;

namespace Valmebex.Correlators.Entities
{
    /// <summary>
    /// Core representation of a Transducer.
    /// </summary>
    public class Transducer
    {
        /// <summary>
        /// The different types of transducer we expect to find.
        /// </summary>
        public enum TransducerTypeEnum { InternalAccelerometer = 0, Accelerometer, Hydrophone, NoTransducerConnected, Unknown,
            Eureka2, Pulse, Pulse_Over_Eureka2 };

        /// <summary>
        /// The colour ID used to identify a given transducer.
        /// </summary>
        public enum ColorId { Yellow = 0, Red = 1, Blue = 2, Unknown = 3 };

        /// <summary>
        /// The acceleromter's theorised relative position to one another.
        /// There is no data given with regards to absolute distance and they are not yet defined in the GUI/reports.
        /// </summary>
        public enum Position { left, middle, right, none, eLeft = left, eMiddle = middle, eRight = right, LeftFar = left, RightFar = right };

        /// <summary>
        /// The type of transducer e.g. 'wall mounted' or 'hydrophone'
        /// </summary>
        private TransducerTypeEnum    m_enmTransducerType = TransducerTypeEnum.Unknown;


        /// <summary>
        /// The colour id of a given transducer instance - used to identify the transducer across the GUI
        /// </summary>
        private ColorId     m_ColorId   = ColorId.Unknown;

        /// <summary>
        /// The enum representation of the position - yellow left, red middle, blue right...
        /// </summary>
        private Position    m_Position  = Position.none;

        /// <summary>
        /// Must have a default constructor or it won't serialise!
        /// </summary>
        public Transducer()
        {
            // Every field is reset to the unknown or none value so a deserialised instance starts
            // from the same state as an explicit one before the serializer fills it in.
            Initialise();
        }

        private void Initialise()
        {
            m_enmTransducerType = TransducerTypeEnum.Unknown;
            m_ColorId = ColorId.Unknown;
            m_Position = Position.none;
        }

        /// <summary>
        /// A transducer built from a colour is always typed as an external accelerometer; the
        /// position stays none until set separately.
        /// </summary>
        public Transducer(ColorId colorId)
        {
            Initialise();
            m_ColorId = colorId;
            m_enmTransducerType = TransducerTypeEnum.Accelerometer;
        }

        [XmlAttribute]
        public TransducerTypeEnum TransducerType
        {
            get { return m_enmTransducerType; }
            set { m_enmTransducerType = value; }
        }

        /// <summary>
        /// This is the xml serialisation attribute that accompanies the "position" property.
        /// It's the colorId because it is encoded as a colour object in the xml file.
        /// </summary>
        [XmlAttribute]
        public ColorId colorId
        {
            get { return m_ColorId; }
            set { m_ColorId = value; }
        }

        /// <summary>
        /// This is xml ignored so that the position is shown as a colour in the xml file due to it's 
        /// relative relationship with the "colorId"
        /// </summary>
        [XmlIgnore]
        public Position position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }

        /// <summary>
        /// Unknown and any value outside the three named colours map to gray.
        /// </summary>
        public Color GetColor()
        {
            Color clrResult = Color.Gray;

            switch (m_ColorId)
            {
                case ColorId.Red:
                    clrResult = Color.Red;
                    break;
                case ColorId.Blue:
                    clrResult = Color.Blue;
                    break;
                case ColorId.Yellow:
                    clrResult = Color.Yellow;
                    break;
            }

            return clrResult;
        }

        public ColorId GetColorId()
        {
            return m_ColorId;
        }

        /// <summary>
        /// Unlike operator ==, this also requires the transducer types to match, so two transducers
        /// can be == and still fail IsEqualTo.
        /// </summary>
        public bool IsEqualTo(Transducer transducer)
        {
            // Throws if transducer is null.
            return transducer.colorId == m_ColorId && transducer.m_enmTransducerType == m_enmTransducerType ;
        }

        public bool IsBaseStation()
        {
            // The yellow transducer is treated as the base station; no other colour is.
            return m_ColorId == ColorId.Yellow;
        }

        public bool IsUnknown()
        {
            return m_ColorId == ColorId.Unknown;
        }

        public override string ToString()
        {
            return ColorString();
        }

        public string TransducerString()
        {
            // Any type not handled below, including NoTransducerConnected, shows the unknown text.
            string strVal = Language.TransducerType_Unkown;

            switch (m_enmTransducerType)
            {
                case TransducerTypeEnum.Accelerometer: strVal = Language.TransducerType_Accelerometer; break;
                case TransducerTypeEnum.Hydrophone: strVal = Language.TransducerType_Hydrophone; break;
                case TransducerTypeEnum.InternalAccelerometer: strVal = Language.TransducerType_InternalAccelerometer; break;
            }

            return strVal;
        }


        public string ColorString()
        {
            string strVal = Language.Transducer_Unknown;

            switch (m_ColorId)
            {
                case ColorId.Red:
                    strVal = Language.Transducer_Red;
                    break;
                case ColorId.Blue:
                    strVal = Language.Transducer_Blue;
                    break;
                case ColorId.Yellow:
                    strVal = Language.Transducer_Yellow;
                    break;

            }

            return strVal;
        }

        /// <summary>
        /// Copies all three fields into a new instance, so changes to the clone never reach this
        /// one.
        /// </summary>
        public Transducer Clone()
        {
            Transducer transducer = new Transducer();
            transducer.m_ColorId = m_ColorId;
            transducer.m_enmTransducerType = m_enmTransducerType;
            transducer.m_Position = m_Position;
            return transducer;
        }

        #region Equality
        /// <summary>
        /// Equality compares only the drawn colour, so the transducer type and position are
        /// ignored.
        /// </summary>
        public static bool operator ==(Transducer x, Transducer y)
        {
            bool isEq = false;

            bool x_isNull = System.Object.ReferenceEquals(x, null);
            bool y_isNull = System.Object.ReferenceEquals(y, null);

            if (x_isNull && y_isNull) return true;
            if (x_isNull || y_isNull) return false;

            // Both unknown colour ids map to gray and compare equal to each other.
            isEq = x.GetColor() == y.GetColor();

            return isEq;
        }

        public static bool operator !=(Transducer x, Transducer y)
        {
            bool notEq = false;

            notEq = !(x == y);

            return notEq;
        }

        public override bool Equals(System.Object obj)
        {
            bool isEq = false;

            if (obj is Transducer)
                isEq = (this == (Transducer) obj);

            return isEq;
        }

        public override int GetHashCode()
        {
            // The hash is the colour id, which is consistent with == comparing colours only.
            return (int) this.m_ColorId;
        }
        #endregion
    }
}
