/*
 * Starts the music and makes sure the coin, unlocked-character and CharacterID keys exist in
 * PlayerPrefs, copying stored values into the public fields or writing defaults when a key is
 * missing.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

    private static GameManager Instance = null;
    public int NumberOfCoins;
    public string OpennedCharacters;
    public int CharacterID;
    public AudioSource ost;

	void Start () {
        ost.Play();
      // When a key is missing, only the default is saved; the field keeps its initial value.
      if (PlayerPrefs.HasKey("NumberOfCoins"))
        {
            NumberOfCoins = PlayerPrefs.GetInt("NumberOfCoins");
        } else
        {
            PlayerPrefs.SetInt("NumberOfCoins", 0);
        }

        if (PlayerPrefs.HasKey("OpennedCharacters"))
        {
            OpennedCharacters = PlayerPrefs.GetString("OpennedCharacters");
        }
        else
        {
            PlayerPrefs.SetString("OpennedCharacters", "100000");
        }

        if (PlayerPrefs.HasKey("CharacterID"))
        {
            CharacterID = PlayerPrefs.GetInt("CharacterID");
        }
        else
        {
            PlayerPrefs.SetInt("CharacterID", 0);
        }

    }
}
