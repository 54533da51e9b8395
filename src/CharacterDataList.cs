using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 主角列表数据. GameData pairs each entry by index with a character under characterTransform.
/// </summary>
[CreateAssetMenu(fileName = "Characters", menuName = "Inventory/CharacterList")]
public class CharacterDataList : ScriptableObject
{
    public List<CharacterData> characterDataList = new List<CharacterData>();
}
