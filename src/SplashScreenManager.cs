/*
 * Runs the splash sequence. It caps the frame rate and shows a logo, waits one second, then fades
 * in the background, enables the scene objects and the loading canvas, and starts the DataLoader.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(DataLoader))]
public class SplashScreenManager : MonoBehaviour
{
     public AudioSource LogoSoundSource;
    private DataLoader _dataLoader;

    public Canvas LogoCanvas;
    public Canvas LoadingInfoCanvas;

    public GameObject[] SceneObjects;

   public SpriteRenderer BackgroundImage;
   public GameObject ObbetecLogo;

    void Awake()
    {
        Application.targetFrameRate = 60;
    }

    void Start()
    {
        // Writes a fixed decision value on every launch, before anything else starts.
        PlayerPrefs.SetString("LastDecision", "GoToMainMenu");
        _dataLoader = GetComponent<DataLoader>();

        // The coroutine is started by name so the name-based stops in ShowLogo and OnDestroy can
        // target it.
        StartCoroutine("ShowLogo");
    }

    IEnumerator ShowLogo()
    {
        ShowObbetecLogo();
        yield return new WaitForSeconds(1f);
        ActivateBackgroundImage();
        ActivateSceneObjects();
        ActivateLoadingInfoCanvas();
        // The loader starts only after the visual steps above have been triggered. The fade keeps
        // running in its own coroutine.
        _dataLoader.Init();

        StopCoroutine("ShowLogo");
    }

    void OnDestroy()
    {
        StopCoroutine("ShowLogo");
    }    

    private void ShowObbetecLogo()
    {
        ObbetecLogo.SetActive(true);
    }

    void ActivateBackgroundImage()
    {
        StartCoroutine("ActivateBGWithFading");
    }

    IEnumerator ActivateBGWithFading()
    {
        BackgroundImage.color = new Color(BackgroundImage.color.r, BackgroundImage.color.g, BackgroundImage.color.b, 0);
        WaitForSeconds wait = new WaitForSeconds(0.05f);
        float alpha = 0;

        // Alpha rises by 0.05 every 0.05 seconds, so the fade takes about twenty steps, roughly
        // one second.
        while (BackgroundImage.color.a < 1)
        {
            alpha += 0.05f;
            yield return wait;
            BackgroundImage.color = new Color(BackgroundImage.color.r, BackgroundImage.color.g, BackgroundImage.color.b, alpha);
        }
    }

    void ActivateSceneObjects()
    {
        for (int i = 0; i < SceneObjects.Length; i++)
        {
            SceneObjects[i].SetActive(true);
        }
    }

    void ActivateLoadingInfoCanvas()
    {
        LoadingInfoCanvas.enabled = true;
    }
}
