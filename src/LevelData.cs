/*
 * Serializable level record; XmlInclude lets Content hold Shapes objects during XML serialization.
 */
using System.Collections;
using System.Xml;
using System.Xml.Serialization;


[XmlInclude(typeof(Shapes))]
public class LevelData {
	
	public string Name;
	public string Description;
	public int Energy;
	
	[XmlAttribute]
	public int[] DataArray;
	
	public ArrayList Content = new ArrayList();
	
}
