/*
 * When the player touches the box, it picks one random sneaker whose "Item" + index key is still
 * 0, saves it as unlocked, plays the gift sound on GameManager's shared source, and shows the
 * sneaker's sprite in UIManager's reward panel. It then records the index in
 * GameManager.giftSneakerIndex and hides the box.
 */
using System.Collections.Generic;
using UnityEngine;

public class GiftBox : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
        {
            GetRandomSneaker();
        }
    }

    void GetRandomSneaker()
    {
        var lockSneakers = new List<int>();
        for (var i = 0; i < Singleton<GameManager>.Instance().sneakers.Length; i++)
        {
            if (SaveManager.GetKey("Item" + i, 0) == 0)
            {
                lockSneakers.Add(i);
            }
        }

        Singleton<GameManager>.Instance().sfxController.clip = Singleton<GameManager>.Instance().giftDragClip;
        Singleton<GameManager>.Instance().sfxController.Play();
        // Each locked index has an equal chance; with locked indices {1, 4, 5} the roll is 0 to 2.
        var randomSneaker = UnityEngine.Random.Range(0, lockSneakers.Count);
        print(lockSneakers[randomSneaker]);
        SaveManager.SetKey("Item" + lockSneakers[randomSneaker], 1);
        Singleton<UIManager>.Instance().ShowRewardPanel(Singleton<GameManager>.Instance().sneakers[lockSneakers[randomSneaker]].GetComponent<SpriteRenderer>().sprite);
        Singleton<GameManager>.Instance().giftSneakerIndex = lockSneakers[randomSneaker];
        gameObject.SetActive(false);
    }
}
