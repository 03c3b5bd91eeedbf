using System.Collections;
using UnityEngine;

/// <summary>
/// Ends the freeze that a "FreezeSpell" puts on the player: while PlayerController.freeze is set its
/// mask shows over the player, and after freezeTime it clears the freeze. Only an enabled one acts.
/// </summary>
public class PlayerMaskFreeze : MonoBehaviour
{
    [SerializeField] private GameObject mask;
    [SerializeField] private float freezeTime;
    private bool unfreezing;

    void Update()
    {
        mask.SetActive(PlayerController.freeze);
        if (PlayerController.freeze && !unfreezing)
        {
            StartCoroutine("Unfreeze");
            unfreezing = true;
        }
    }

    IEnumerator Unfreeze()
    {
        yield return new WaitForSeconds(freezeTime);
        PlayerController.freeze = false;
        unfreezing = false;
    }
}
