using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterArtLoader : MonoBehaviour
{
    public static CharacterArtLoader instance;
    public CharList characters;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// A random character not yet unlocked, of the given rarity or, when every one of it is
    /// unlocked, of the next rarity in order that has one left; outRarity says which.
    /// string.Empty when every character is unlocked.
    /// </summary>
    public static string GetRandomCharacterToUnlock(Egg.Rarity rarity, out Egg.Rarity outRarity)
    {
        int count = Enum.GetValues(typeof(Egg.Rarity)).Length;
        for (int i = 0; i < count; i++)
        {
            Egg.Rarity next = (Egg.Rarity)(((int)rarity + i) % count);
            List<CharacterLoaderScriptable> locked = instance.characters.FindAll(c => c.rarity == next && !CharacterSelect.IsUnlocked(c.characterId));
            if (locked.Count > 0)
            {
                outRarity = next;
                return locked[UnityEngine.Random.Range(0, locked.Count)].characterId;
            }
        }
        outRarity = rarity;
        return string.Empty;
    }
}
