/*
 * One fish's data: the id its unlock record keys on, its shown name and its rarity.
 */
using UnityEngine;

public class CharacterLoaderScriptable : ScriptableObject
{
    public string characterId;
    public string displayName;
    public Egg.Rarity rarity;
}
