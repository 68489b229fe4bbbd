/*
 * Handles a breakable block: when damaged it freezes its own and its parent's animation, may
 * unlock a random locked sneaker as a gift, and for animated blocks stores its frozen local
 * position. On the next start an animated block reloads that position, so it stays where it was
 * hit.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;


[RequireComponent(typeof(Animator))]
public class Block : MonoBehaviour
{
    private Animator anim;
    public bool giftBox;
    public bool isAnimatedBlock;
    [SerializeField] private int indexAnimateBlok;
    [SerializeField] private bool animChildBlock;
    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
        if (isAnimatedBlock)
        {
            LoadPosition();
        }
    }

    /// <summary>
    /// Disabling the Animator first fixes the pose, so the position saved below is the one it
    /// stopped at.
    /// </summary>
    public void Damaged()
    {
        anim.enabled = false;

        if (transform.parent && transform.parent.GetComponent<Animator>())
        {
            transform.parent.GetComponent<Animator>().enabled = false;
        }

        if (giftBox) GetRandomSneaker();
        if (isAnimatedBlock) SavePosition();
    }

    private void GetRandomSneaker()
    {
        // Cleared first so a box pays out only once, even when nothing is left to unlock.
        giftBox = false;
        List<int> lockSneakers = new List<int>();
        for (int i = 0; i < Singleton<GameManager>.Instance().sneakers.Length; i++)
        {
            if (SaveManager.GetKey("Item" + i, 0) == 0)
            {
                lockSneakers.Add(i);
            }
        }
        if (lockSneakers.Count == 0) return;
        Singleton<GameManager>.Instance().sfxController.clip = Singleton<GameManager>.Instance().giftDragClip;
        Singleton<GameManager>.Instance().sfxController.Play();
        // Integer Random.Range excludes the upper bound: with locked items [1, 4, 5], n is 0 to 2,
        // and n = 2 unlocks item 5.
        int n = Random.Range(0, lockSneakers.Count);
        SaveManager.SetKey("Item" + lockSneakers[n], 1);
        Singleton<UIManager>.Instance().ShowRewardPanel(Singleton<GameManager>.Instance().sneakers[lockSneakers[n]].GetComponent<SpriteRenderer>().sprite);
        Singleton<GameManager>.Instance().giftSneakerIndex = lockSneakers[n];
    }


    private void SavePosition()
    {
        SaveManager.SetKey("animBlockPositionX" + indexAnimateBlok, transform.localPosition.x);
        SaveManager.SetKey("animBlockPositionY" + indexAnimateBlok, transform.localPosition.y);
        SaveManager.SetKey("animBlockPositionZ" + indexAnimateBlok, transform.localPosition.z);
    }

    private void LoadPosition()
    {
        // Current position is the default, so a block never saved keeps its scene placement.
        Vector3 newPosition = new Vector3(
         SaveManager.GetKey("animBlockPositionX" + indexAnimateBlok, transform.localPosition.x),
         SaveManager.GetKey("animBlockPositionY" + indexAnimateBlok, transform.localPosition.y),
         SaveManager.GetKey("animBlockPositionZ" + indexAnimateBlok, transform.localPosition.z)
       );

        transform.localPosition = newPosition;
    }
}
