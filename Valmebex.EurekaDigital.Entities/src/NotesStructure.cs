/*
 * Holds free-text notes for XML serialization: operator, address, a label for each sensor colour,
 * and comments. Comments is written as element text and the others as attributes, and equality
 * compares all six strings by value.
 */
namespace Valmebex.EurekaDigital.Entities
{
	public class NotesStructure
	{
		public NotesStructure()
		{
		}
	
		[System.Xml.Serialization.XmlText()]
		public string Comments {get{return m_Comments;} set{m_Comments = value;}}
		[System.Xml.Serialization.XmlAttribute()]
		public string YellowSensor {get{return m_YellowSensor;} set{m_YellowSensor = value;}}
		[System.Xml.Serialization.XmlAttribute()]
		public string BlueSensor {get{return m_BlueSensor;} set{m_BlueSensor = value;}}
		[System.Xml.Serialization.XmlAttribute()]
		public string RedSensor {get{return m_RedSensor;} set{m_RedSensor = value;}}
		[System.Xml.Serialization.XmlAttribute()]
		public string Address {get{return m_Address;} set{m_Address = value;}}
		[System.Xml.Serialization.XmlAttribute()]
		public string Operator {get{return m_Operator;} set{m_Operator = value;}}
		/// <summary>
		/// Compares field by field with string equality; both operands are dereferenced directly,
		/// so neither may be null.
		/// </summary>
		public static bool operator == (NotesStructure nsFirst, NotesStructure nsSecond)
		{
			return nsFirst.Operator == nsSecond.Operator && nsFirst.Address == nsSecond.Address && nsFirst.RedSensor == nsSecond.RedSensor && nsFirst.BlueSensor == nsSecond.BlueSensor && nsFirst.YellowSensor == nsSecond.YellowSensor && nsFirst.Comments == nsSecond.Comments; 
		}

		public static bool operator != (NotesStructure nsFirst, NotesStructure nsSecond)
		{
			return !(nsFirst == nsSecond); 
		}
		
		/// <summary>
		/// Fields start empty, so an unset note serializes and compares as empty strings rather
		/// than null.
		/// </summary>
		private string m_Operator = "";
		private string m_Address = "";
		private string m_RedSensor = "";
		private string m_BlueSensor = "";
		private string m_YellowSensor = "";
		private string m_Comments = "";
	}
}
