/*
 * Holds the run's shared state (score, best score, money, the selected sneaker and the resting
 * pose of the player and camera) and saves most changes to SaveManager under fixed keys as they
 * happen. Awake reloads those keys, moves the camera rig, replaces any "Player"-tagged object with
 * a new instance of the selected sneaker prefab, and makes it CameraController's target. The
 * setters chain together: setting Score offers the value to BestScore, a new best above 10 adds a
 * random amount to Money, and every Money change refreshes two UI texts. Other scripts reach it
 * through Singleton<GameManager>.Instance().
 */
using UnityEngine;

public class GameManager : Singleton<GameManager>
{
    [Header("Stats")]
    private int score;

    [Header("Prefabs")]
    public GameObject goldDrgEffect;
    
    [Header("SFX")] 
    public AudioClip coinDragClip;
    public AudioClip giftDragClip;
    public AudioClip hitGroundClip;
    public AudioClip hitLight;

    [HideInInspector]
    public AudioSource sfxController;

    private int money;
    private int bestScore;
    private int curSneakerIndex;
    /// <summary>
    /// Shoes ignores launch input while this is false.
    /// </summary>
    public bool lineLongEnough { get; set; }
    /// <summary>
    /// Unlike StayPosition, the rotation is kept only in memory and is not saved.
    /// </summary>
    public Quaternion stayRotation { get; set; }

    /// <summary>
    /// Indexed by CurSneakerIndex and by the "Item" + index unlock keys.
    /// </summary>
    public GameObject[] sneakers;
    

    public int Score
    {
        get => score;
        set
        {
            score = value;
            // Every score change is offered as a best score, and the BestScore setter ignores
            // values that are not higher.
            BestScore = score;
            Singleton<UIManager>.Instance().UpdateScore();
        }
    }

    /// <summary>
    /// GiftBox writes the index of the sneaker it has just unlocked here.
    /// </summary>
    public int giftSneakerIndex { get; set; }


    public int Money
    {
        get => money;
        set
        {
            money = value;
            Singleton<UIManager>.Instance().UpdateMoneyGameText();
            Singleton<UIManager>.Instance().UpdateMoneyShopText();
            // Saved on every assignment, including each += from coins and best-score bonuses.
            SaveManager.SetKey("Money", money);
        }
    }

    public int BestScore
    {
        get => bestScore;
        set
        {
            // Only a strictly higher value counts. For example, with a best of 11, setting 12
            // stores 12, adds 8 to 15 money (the integer Random.Range excludes 16), updates the UI
            // and saves; setting 12 again does nothing.
            if (bestScore < value)
            {
                bestScore = value;
                if (value > 10)
                {
                    Money += Random.Range(8, 16);
                }
                Singleton<UIManager>.Instance().BestScoreUpdate();
                SaveManager.SetKey("BestScore", bestScore);
            }
        }
    }

    /// <summary>
    /// Private backing property: assigning it directly, as Awake does, skips saving.
    /// </summary>
    Vector3 stayPosition { get; set; }
    public Vector3 StayPosition
    {
        get => stayPosition;
        set
        {
            stayPosition = value;
            // Only x and y are saved, so z comes back as 0 when Awake rebuilds the vector from two
            // values.
            SaveManager.SetKey("StayPositionX", value.x);
            SaveManager.SetKey("StayPositionY", value.y);
        }
    }

    Vector3 stayPositionCamera { get; set; }

    public Vector3 StayPositionCamera
    {
        get => stayPositionCamera;
        set
        {
            stayPositionCamera = value;
            // The camera's z is not saved; Awake sets it back to -20.
            SaveManager.SetKey("StayPositionCameraX", value.x);
            SaveManager.SetKey("StayPositionCameraY", value.y);
        }
    }


    public int CurSneakerIndex
    {
        get => curSneakerIndex;
        set
        {
            curSneakerIndex = value;
            SaveManager.SetKey("CurrentItem", curSneakerIndex);
        }
    }


    private void Awake()
    {
        // получаем звуковой контроллер
        sfxController = transform.Find("SFX").GetComponent<AudioSource>();

        // Awake writes the backing fields rather than the properties, so loading doesn't save
        // again, call the UI or pay a best-score bonus.
        curSneakerIndex = SaveManager.GetKey("CurrentItem", 0);
        money = SaveManager.GetKey("Money", 0);
        bestScore = SaveManager.GetKey("BestScore", 0);
        // These values are the fallbacks used when nothing has been saved yet.
        stayPosition = new Vector3(SaveManager.GetKey("StayPositionX", 2.130005f),
                                   SaveManager.GetKey("StayPositionY", -3.131668f));
        stayPositionCamera = new Vector3(SaveManager.GetKey("StayPositionCameraX", -1.06f),
                                         SaveManager.GetKey("StayPositionCameraY", 5f),
                                         -20);
                                         
        
        // Moves the camera's parent rather than the camera, so Camera.main needs a parent
        // transform.
        Camera.main.transform.parent.position = StayPositionCamera;

        // Removes any player object already in the scene so only the sneaker spawned below
        // remains.
        if (GameObject.FindGameObjectWithTag("Player"))
        {
            Destroy(GameObject.FindGameObjectWithTag("Player").gameObject); 
        }
        
        
        // The saved index must lie within sneakers; an index out of range throws here.
        var obj = Instantiate(sneakers[CurSneakerIndex], StayPosition, Quaternion.identity);
        Singleton<CameraController>.Instance().target = obj.transform;
        obj.transform.position = StayPosition;
        
    }
}
