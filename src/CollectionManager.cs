/*
 * On Start, hides the fragment and gold objects the player has already collected in the chosen
 * level. It looks up that level's CollectionItem in the player data and disables each listed
 * Transform whose name appears in the stored fragment or gold names.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectionManager : MonoBehaviour
{
    public Transform[] fragments;
    public Transform[] golds;
    private List<string> fragmentNames;
    private List<string> goldNames;

    void Start()
    {
        LoadData();
    }

    private void LoadData()
    {
        int chooseID = BagManager.Instance.StateMsg.ChooseLevelID;
        var value = PlayerCharacter.Instance.PlayerMsg.CollectionItems.collectionItems;

        Gravity.ColorRoad.CollectionItem _existItem;
        // When the level has no saved entry, it logs and returns, and every object stays active.
        if (!value.TryGetValue(chooseID, out _existItem))
        {
            Debug.Log("invalid level,or collection is null.");
            return;
        }

        fragmentNames = _existItem.FragmentNames;
        goldNames = _existItem.GoldNames;

        foreach (Transform item in fragments)
        {
            if (fragmentNames.Contains(item.name))
            {
                item.gameObject.SetActive(false);
            }
        }

        foreach (Transform item in golds)
        {
            if (goldNames.Contains(item.name))
            {
                item.gameObject.SetActive(false);
            }
        }
    }
}
