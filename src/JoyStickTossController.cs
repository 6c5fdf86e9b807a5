/*
 * Fires tosses from a touch stick in the pushed direction, with a cooldown between tosses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

///<summary>
/// This component only act on the Toss( =Shoot). Position is decided by JoyStickMoveController.
/// </summary>
public class JoyStickTossController : MonoBehaviour
{
    public SimpleTouchController controller;

    private Player player;
    private bool isTossInCd;
    private float timeSinceLastToss;
    [SerializeField] private float tossCd = .5f;

    private Coroutine tossCdCoroutine;

    void Start()
    {
        player = GetComponent<Player>();
        tossCdCoroutine = StartCoroutine(TossCd());
    }

    void Update()
    {
        // The stick must be pushed past 0.5 before it counts as a toss, so small touches are
        // ignored.
        if (controller.GetTouchPosition.magnitude > 0.5 && !isTossInCd)
        {
            player.TossInDirection(controller.GetTouchPosition.normalized);
            isTossInCd = true;
            timeSinceLastToss = 0;
        }
    }

    private IEnumerator TossCd()
    {
        while (true)
        {
            if (isTossInCd)
            {
                timeSinceLastToss += Time.deltaTime;
                // With tossCd 0.5, the cooldown clears on the first frame after more than 0.5 s
                // have passed since the toss.
                isTossInCd = timeSinceLastToss <= tossCd;
            }
            yield return null;
        }
    }
}
