/*
 * Inspector-reorderable, serializable list of CharacterLoaderScriptable assets.
 */
using Malee;
using System;
using UnityEngine;

[Serializable]
public class CharList : ReorderableArray<CharacterLoaderScriptable>
{

}
