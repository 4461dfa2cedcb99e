/*
 * On start, serializes the element database's prototype list to JSON with Newtonsoft and
 * deserializes it back into a separate list. Both the string and the round-tripped copy stay in
 * public fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class ElementDatabaseJsonString : MonoBehaviour
{
	public ElementDatabase ElementDatabase;
	public List<ElementDatabase.ElementProperties_Prototype> ConvertedElementDatabase;
	public string JsonString;

	private void Start()
	{
		JsonString = Newtonsoft.Json.JsonConvert.SerializeObject(ElementDatabase.elementProp_Prototype);

		ConvertedElementDatabase = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ElementDatabase.ElementProperties_Prototype>>(JsonString);
	}
}
