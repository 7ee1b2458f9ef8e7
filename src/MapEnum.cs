/*
 * Converts between small integers and single characters by position in a fixed alphabet, e.g. 12
 * to "m"; a character not in it decodes to -1.
 */
using UnityEngine;

public class MapEnum : MonoBehaviour {
	[HideInInspector]
	private string alphaNumStr = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ01234567890";
	public enum CardinalDirection{Up, Right, Down, Left};

	public string ConvertIntToAlphaNum(int intToEncode){
		return alphaNumStr[intToEncode].ToString();
	}

	public int ConvertAlphaNumToInt(char charToDecode){
		return alphaNumStr.IndexOf (charToDecode);
	}
}
