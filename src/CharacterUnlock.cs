/*
 * Shows a fish's shown name on the unlock screen's label.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterUnlock : MonoBehaviour
{
    public static CharacterUnlock instance;
    public Text characterName;

    void Awake()
    {
        instance = this;
    }

    public void PopulateUnlockedCharacter(string id)
    {
        // Takes the name of the first character in the loader's list with this id.
        characterName.text = CharacterArtLoader.instance.characters.Find(c => c.characterId == id).displayName;
    }
}
