/*
 * Builds an endless track from a fixed list of background blocks that get recycled. Start rolls a
 * gift and resets the flashlight on each block, then StartingCheckDeactivated overrides pickups
 * near the player's starting spot. Shoes calls CheckBackgroundsTeleport on each block landing. It
 * moves any block left far behind the player's rest x to endPos, steps endPos forward, and re-arms
 * that block's animators, gift, flashlight and gold. Each block's children are looked up by the
 * names "GiftBox", "FlashLight", "Gold" and "Anim_Block".
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelGeneratorHelper : Singleton<LevelGeneratorHelper> {

    /// <summary>
    /// A percentage: the roll is 0 to 99, so 0 never spawns a gift and 100 always does; with 25,
    /// the rolls 0 to 24 pass.
    /// </summary>
    public int giftChanse;
    public List<GameObject> BackgroundsOnScene = new List<GameObject>();
    /// <summary>
    /// Where the next recycled block goes; each teleport moves it by (13.9, 1.21), so the blocks
    /// follow a rising chain.
    /// </summary>
    public Vector2 endPos = new Vector2();

    void Start()
    {
        // gift chanse
        for (int i = 0; i < BackgroundsOnScene.Count; i++)
        {
            GiftChanse(BackgroundsOnScene[i].transform);
        }
        
        for (int i = 0; i < BackgroundsOnScene.Count; i++)
        {
            FlashLightSpawn(BackgroundsOnScene[i].transform);
        }

        // Runs after the rolls, so its distance rules override the gift results near the player.
        StartingCheckDeactivated();
    }

    public void CheckBackgroundsTeleport ()
    {
        for (int i = 0; i < BackgroundsOnScene.Count; i++)
        {
           // The camera target must carry a Shoes component. For example, a block at x = 0 is
           // recycled once the rest x passes 30.
           if (BackgroundsOnScene[i].transform.position.x + 30 < Singleton<CameraController>.Instance().target.GetComponent<Shoes>().GetStayPosition().x) 
            {
                // Assigning a Vector2 to the position sets z to 0.
                BackgroundsOnScene[i].transform.position = endPos;
                
                // Turns animators back on, undoing the way StartingCheckDeactivated disables the
                // Anim_Block closest to the start.
                ResetAnimators(i);

                endPos.x += 13.9f;
                endPos.y += 1.21f;

                GiftChanse(BackgroundsOnScene[i].transform);

                FlashLightSpawn(BackgroundsOnScene[i].transform);

                GoldRessurect(BackgroundsOnScene[i].transform);
            }
        }
    }

    void ResetAnimators(int _blockIndex)
    {
        for (int i = 0; i < BackgroundsOnScene[_blockIndex].transform.childCount; i++)
        {
            if (BackgroundsOnScene[_blockIndex].transform.GetChild(i).GetComponent<Animator>())
            {
                BackgroundsOnScene[_blockIndex].transform.GetChild(i).GetComponent<Animator>().enabled = true;
            }
        }
    }

    void GiftChanse (Transform _block)
    {
        // A failed check or roll below returns without touching the box, so it keeps its current
        // active state.
        if (!_block.transform.Find("GiftBox")) return;

        var lockSneakers = new List<int>();
        for (var i = 0; i < Singleton<GameManager>.Instance().sneakers.Length; i++)
        {
            if (SaveManager.GetKey("Item" + i, 0) == 0)
            {
                lockSneakers.Add(i);
            }
        }
        
        GameObject giftBox = _block.transform.Find("GiftBox").gameObject;

        // check for skins
        if (lockSneakers.Count <= 0) return;

        // respawn chanse
        var chanse = UnityEngine.Random.Range(0, 100);
        if (chanse < giftChanse)
        {
            giftBox.GetComponent<Block>().giftBox = true;
            giftBox.SetActive(true);
        }
    }

    void FlashLightSpawn(Transform _block)
    {
        // flash settings
        if (!_block.transform.Find("FlashLight")) return;

        FlashLight _flastLight = _block.transform.Find("FlashLight").GetComponent<FlashLight>();
        // StartingCheckDeactivated sets this flag to true for flashlights near the start;
        // recycling clears it again.
        _flastLight.goldIsCollected = false;
    }

    void GoldRessurect (Transform _block)
    {
        if (!_block.transform.Find("Gold")) return;

        GameObject _gold = _block.transform.Find("Gold").gameObject;
        // Gold deactivates itself when collected, so recycling brings it back.
        _gold.SetActive(true);
    }

    /// <summary>
    /// Distances are measured from the camera target's current position, so this must run after
    /// GameManager has spawned the player.
    /// </summary>
    void StartingCheckDeactivated ()
    {
        for (int i = 0; i < BackgroundsOnScene.Count; i++)
        {
            Transform _shoes = Singleton<CameraController>.Instance().target;
            Transform _block = BackgroundsOnScene[i].transform;

            if (_block.transform.Find("GiftBox")) 
            {
                GameObject _gift = _block.transform.Find("GiftBox").gameObject;

                float _distance = Vector3.Distance(_shoes.position, _gift.transform.position);
                // Gifts between 10 and 40 units away are hidden; closer ones keep what the roll
                // gave them but are flagged so the nearby gift is not counted as a reward.
                if (_distance <= 40 && _distance > 10)
                {
                    _gift.GetComponent<Block>().giftBox = false;
                    _gift.SetActive(false);
                }
                if (_distance <= 10)
                {
                    _gift.GetComponent<Block>().giftBox = false;
                }
            } 

            if (_block.transform.Find("FlashLight")) 
            {
                GameObject _flash = _block.transform.Find("FlashLight").gameObject;

                float _distance = Vector3.Distance(_shoes.position, _flash.transform.position);
                // Flashlights within 40 units of the start are marked as collected.
                if (_distance <= 40)
                {
                    _flash.GetComponent<FlashLight>().goldIsCollected = true;
                }
            }

            if (_block.transform.Find("Gold")) 
            {
                GameObject _gold = _block.transform.Find("Gold").gameObject;

                float _distance = Vector3.Distance(_shoes.position, _gold.transform.position);
                // Gold within 40 units of the start is hidden until its block is recycled.
                if (_distance <= 40)
                {
                    _gold.SetActive(false);
                }
            }

            if (_block.transform.Find("Anim_Block")) 
            {
                GameObject _anim_block = _block.transform.Find("Anim_Block").gameObject;

                float _distance = Vector3.Distance(_shoes.position, _anim_block.transform.position);
                // Only an Anim_Block within 5 units has its Animator disabled; it needs an
                // Animator component or this throws.
                if (_distance <= 5)
                {
                    _anim_block.GetComponent<Animator>().enabled = false;
                }
                
            }
        }
    }
}
