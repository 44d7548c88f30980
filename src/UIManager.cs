/*
 * Runs a single persistent HUD that lasts across scene loads, and fills its text, price, page and
 * weather-icon elements when other code calls it. Awake keeps the first instance with its canvas
 * and event system, and destroys any later copy together with that copy's canvas and event system.
 * The surviving instance resets its screens on every scene load. Price text is read from
 * GameManager.instance.currentLevelSettings. Weather icons are placed in a row from the camera's
 * top-left corner.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake to run; every later copy destroys itself, so this keeps pointing at
    /// the survivor.
    /// </summary>
    public static UIManager instance { get; private set; }

    [Header("Weather Forecast")]
    public GameObject rendererPrefab;
    public Sprite rain;
    public Sprite wind;
    public Sprite hail;
    public Sprite snow;

    [Header("Text UI")]
    public Text timerText;
    public Text levelText;
    public Text moneyText;
    public Text productDescription;

    [Header("Win Lose Screen")]
    public GameObject winScreen;
    public GameObject loseScreen;

    [Header("Canvas UI")]
    public GameObject canvas;
    public GameObject eventSystem;
    public GameObject imageCover;

    [Header("Switch Page")]
    public GameObject page1;
    public GameObject page2;

    [Header("Price UI")]
    public Text glassBarPriceText;
    public Text glassCubePriceText;
    public Text stoneBarPriceText;
    public Text stoneCubePriceText;
    public Text WoodBarPriceText;
    public Text WoodCubePriceText;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // The canvas and event system are marked separately so they survive scene changes
            // along with this manager.
            DontDestroyOnLoad(canvas.gameObject);
            DontDestroyOnLoad(eventSystem.gameObject);
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // A duplicate removes its own canvas and event system too; the return skips the
            // sceneLoaded subscription so the handler is added once.
            Destroy(canvas.gameObject);
            Destroy(eventSystem.gameObject);
            Destroy(gameObject);
            return;
        }

        // On each loaded scene this hides the win, lose and cover panels and points the canvas at
        // that scene's main camera.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            winScreen.SetActive(false);
            loseScreen.SetActive(false);
            canvas.GetComponent<Canvas>().worldCamera = Camera.main;
            imageCover.SetActive(false);
        };
    }

    public void SetLevelText(int level)
    {
        levelText.text = "Level " + level;
    }

    public void SetMoneyText(int money)
    {
        moneyText.text = "$" + money;
    }

    public void SetTimerText(float timer)
    {
        // Ceil rounds up, so 4.1 seconds shows "5" and 5.0 shows "5".
        timerText.text = Mathf.Ceil(timer).ToString("0");
    }

    public void setPriceText(Text text, int price)
    {
        text.text = "$" + price;
    }

    public void ShowWinScreen()
    {
        winScreen.SetActive(true);
    }

    public void ShowLoseScreen()
    {
        loseScreen.SetActive(true);
    }

    public void setAllPrice()
    {
        // GameManager.instance and its currentLevelSettings must be set before this is called.
        setPriceText(glassBarPriceText, GameManager.instance.currentLevelSettings.GlassBarPrice);
        setPriceText(glassCubePriceText, GameManager.instance.currentLevelSettings.GlassCubePrice);
        setPriceText(stoneBarPriceText, GameManager.instance.currentLevelSettings.StoneBarPrice);
        setPriceText(stoneCubePriceText, GameManager.instance.currentLevelSettings.StoneCubePrice);
        setPriceText(WoodBarPriceText, GameManager.instance.currentLevelSettings.WoodBarPrice);
        setPriceText(WoodCubePriceText, GameManager.instance.currentLevelSettings.WoodCubePrice);
    }

    public void DisableUIPanel()
    {
        imageCover.SetActive(true);
    }

    public void SwitchPage()
    {
        // Each page toggles on its own, so the pages swap only if they start in opposite states.
        page1.SetActive(!page1.activeSelf);
        page2.SetActive(!page2.activeSelf);
    }

    public void PlaceWeatherForecastIcons(LevelSettings levelSettings)
    {
        // Shared by ref, so each placed icon moves the next one a slot right, in rain, wind, hail,
        // snow order.
        int order = 0;

        if (levelSettings.Rain) PlaceANewIcon(rain, ref order);
        if (levelSettings.Wind) PlaceANewIcon(wind, ref order);
        if (levelSettings.Hail) PlaceANewIcon(hail, ref order);
        if (levelSettings.Snow) PlaceANewIcon(snow, ref order);
    }

    private void PlaceANewIcon(Sprite sprite, ref int order)
    {
        SpriteRenderer sr = rendererPrefab.GetComponent<SpriteRenderer>();
        Vector2 topLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 0));
        // For a 1×1 icon with topLeft (-8, 5), the first centre is (-7.25, 4.25), and order 1
        // gives x = -6.25.
        Vector2 offset = new Vector2(topLeft.x + sr.bounds.size.x * 0.75f, topLeft.y - sr.bounds.size.y * 0.75f);
        // z is taken from this manager's position.
        Vector3 newPos = new Vector3(offset.x + sr.bounds.size.x * order, offset.y, this.transform.position.z);
        GameObject go = Instantiate(rendererPrefab, newPos, Quaternion.identity);
        go.GetComponent<SpriteRenderer>().sprite = sprite;
        order++;
    }
}
