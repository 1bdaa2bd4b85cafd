/*
 * Returns a random name from a fixed list, using Unity's Random.
 */
using UnityEngine;

public class NameGenerator {

	private string[] _nameArray;

	public NameGenerator()
	{
		_nameArray = new string[]{"Rudiger", "Bergquist", "Spenser ", "Gruver", 
			"Giuseppe", "Harve", "Haywood", "Svetlana", "Clayborne", "Rovit",
			"Dennis", "Meyeroff", "Jone", "Meda", "Vernon", "Pettifer", "Stuart",
			"Weingarten", "Gilberto", "Walter", "Derick", "Friedlander", "Ogdan ",
			"Kosey", "Geoffry", "Keane", "Elvah", "Arvy", "Drida", "Cony", 
			"Dennis", "Jobey", "Lytton", "Ann", "Codee", "Brigida", "Cloutman",
			"Sukey", "Nadler", "Athelstan"};
	}


	public string GetName()
	{
		// The integer Range excludes its upper bound, so the index runs from 0 to Length-1. One
		// name is listed twice, so it comes up twice as often, and two entries end in a space.
		int arrayIndex = Random.Range( 0, _nameArray.Length );

		return _nameArray[arrayIndex];
	}

}
