/*
 * Shows the stored player name in the assigned label when the object starts.
 */
using UnityEngine;

public class SetDefaultName : MonoBehaviour
{
    public UILabel nameLabel;
    private void Start()
    {
        nameLabel.text = PlayerStoreData.Instance.playerName;
    }
}
