/*
 * Runs a cipher round trip at start: set up characters, build a key from the inspector's keys,
 * encode a random five-character message, pad the encoded text to 32, then decode.
 */
using UnityEngine;
using SimpleCipher;

public class TestCipher : MonoBehaviour {

	string message  ;

	public int[] keys;
	private int shuffleSeed;

	void Start () {

		SimpleCipherManager.SetCharacters ();

		SimpleCipherManager.SetCipherKey (SimpleCipherManager.CreateSimpleCipherKey (keys));
		  
		message = SimpleCipherManager.RandomString5 ();
		Debug.Log ("Random Mess: "+message);

		// String 5 
		string encodedMessage = SimpleCipherManager.EncodeMessage (message);
		Debug.Log (encodedMessage);

		// fill with random chars up to size 32
		string fillingUpTo32 = SimpleCipherManager.FillWithRandomToString32 (encodedMessage);
		Debug.Log (fillingUpTo32);



		// Decodes encodedMessage, not the padded string, so the logged result can be matched
		// against the original five characters.
		string decodedMessage = SimpleCipherManager.DecodeMessage (encodedMessage);
		Debug.Log (decodedMessage);

	}
}
