/*
 * Keeps one instance alive across scene loads and shows a page banner through AdsManager every
 * adTime seconds, counted down with frame time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Ader : MonoBehaviour {

    private float timer;
    public float adTime = 30;
    public bool anotherMode;
    int counter = 0;

    public static Ader singleton;


    void Start()
    {
        timer = adTime;

        // Later copies destroy themselves, so the banner timer runs only once.
        if (singleton != null)
        {
            Destroy(gameObject);
            return;
        }

        singleton = this;
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {


        if (timer <= 0)
        {


            AdsManager.ShowPageBanner();


            timer = adTime;
        }
        else
        {
            timer -= Time.deltaTime;
        }
    }
  

}
