/*
 * XML-serializable record of a shape's type, color and quantity.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

public class Shapes
{
	[XmlAttribute]
	public ShapeType shapeType;
	/// <summary>
	/// Without XmlAttribute, this serializes as a child element.
	/// </summary>
	public Color shapeColor;
	[XmlAttribute]
	public int shapeQuantity;
}
