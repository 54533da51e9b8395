/*
 * Fills every wanted slot with a character drawn at random from GameData's character list, so the
 * same character can appear twice. Each bounty is the current total income times
 * maxIncomeRewardRatio, and a non-zero boss value marks the slot as a boss. The list is filled
 * once in Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WantedSystem : MonoBehaviour
{
    [SerializeField] private WantedUI[] wantedUIList;
    [SerializeField] private Text wantedRefreshCount;

    private List<Character> wantedCharacters;
    // Start is called before the first frame update
    void Start()
    {
        wantedCharacters = new List<Character>();
        SetRandomWantedList();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetRandomWantedList()
    {
        for(int i=0; i < wantedUIList.Length; i++)
        {
            // The int Random.Range excludes Count, so indexes run from 0 to Count-1; an empty list
            // gives index 0 and throws.
            Character character = GameData.Instance.characterList[Random.Range(0, GameData.Instance.characterList.Count)];
            wantedUIList[i].SetWantedUI(character.sprite, character.name, IncomeSystem.instance.GetTotalIncome() * GameManager.instance.maxIncomeRewardRatio, System.Convert.ToBoolean(character.boss));
        }
    }
}
