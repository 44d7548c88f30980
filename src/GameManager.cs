/*
 * Persistent singleton that moves each level through Title, BuildingPart, WeatherPart and EndPart.
 * A sceneLoaded handler reads a numbered scene's name as the level, then loads that level's money,
 * timer and lives, refreshes the UI and deactivates the spawners. StartWeatherPart makes blocks
 * dynamic and fixed, then enables the spawners the level asks for. Update counts the timer down to
 * a win, OneHumanDied counts lives down to a loss, and a click in EndPart reloads the level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    //Singleton of game manager.
    public static GameManager instance { get; private set; }

    public enum Part { Title, BuildingPart, WeatherPart, EndPart }

    /// <summary>
    /// The scene-load handler fills this before deactivating the spawners, because tag searches
    /// skip inactive objects and StartWeatherPart must switch them back on.
    /// </summary>
    [SerializeField]
    private GameObject[] spawners;

    //You can also get a LevelSettings array in many ways rather than reference in Unity editor
    [SerializeField]
    private LevelSettings[] arrLevelSettings;
    #region Properties

    public GameObject ranningAnimationImage;
    public int currentLevel { get; private set; }
    public int currentMoney { get; set; }
    public float weatherTimeLeft { get; private set; }
    public Part currentPart { get; private set; }
    public int life { get; private set; }
    public LevelSettings currentLevelSettings { get; private set; }

    #endregion

    void Awake()
    {
        //BaseSingleton
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // A duplicate that arrives with a reloaded scene is destroyed and returns before
            // subscribing, so only the first instance registers the handler.
            Destroy(gameObject);
            return;
        }

        //Add event to OnSceneLoaded
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            //When enter Title
            if (SceneManager.GetActiveScene().name == "Title")
            {
                currentPart = Part.Title;
                return;
            }

            #region When enter scenes
            //Initialization Values
            currentLevel = int.Parse(SceneManager.GetActiveScene().name);                       //When scene is named by index, it represent the current level.
            // Scene 1 maps to index 0. A name that isn't an integer makes int.Parse throw, and a
            // level past the array's length throws when indexed.
            currentLevelSettings = arrLevelSettings[currentLevel - 1];       //The level settungs
            currentMoney = currentLevelSettings.InitMoney;                                      //How much money player have in the beginning.
            weatherTimeLeft = currentLevelSettings.WeatherTime;                                 //Weather time
            // The win branch of Update sets timeScale to 0, and that value carries over across
            // scene loads.
            Time.timeScale = 1;                                                                 //A won level stopped the time
            life = GameObject.FindGameObjectsWithTag("Human").Length;                           //Each human is one life
            UIManager.instance.SetLevelText(currentLevel);
            UIManager.instance.SetMoneyText(currentMoney);
            UIManager.instance.SetTimerText(weatherTimeLeft);
            UIManager.instance.setAllPrice();
            UIManager.instance.PlaceWeatherForecastIcons(currentLevelSettings);
            spawners = GameObject.FindGameObjectsWithTag("Spawner");
            foreach (GameObject spawner in spawners)
            {
                spawner.SetActive(false);
            }
            ranningAnimationImage.GetComponent<SpriteRenderer>().enabled = false;
            currentPart = Part.BuildingPart;
            #endregion
        };
    }

    void Start()
    {

    }

    void Update()
    {
        switch (currentPart)
        {
            //Weather Part lasts for the level's weather time, then shows the win screen
            case Part.WeatherPart:
                weatherTimeLeft -= Time.deltaTime;
                // Counts in scaled seconds. Once the timer drops below zero it is clamped to 0,
                // the level is won and time stops, and the part change means this runs once.
                if (weatherTimeLeft < 0)
                {
                    weatherTimeLeft = 0;

                    currentPart = Part.EndPart;
                    UIManager.instance.ShowWinScreen();
                    MusicPlayer.instance.PlayWinMusic();

                    Time.timeScale = 0;
                }
                UIManager.instance.SetTimerText(weatherTimeLeft);
                break;
            //The level has ended, click on screen to restart the level.
            case Part.EndPart:
                // Mouse input is still read while timeScale is 0, so a click after a win or a loss
                // restarts the level.
                if (Input.GetMouseButtonDown(0))
                {
                    RestartLevel();
                }
                break;
            case Part.Title: break;
            case Part.BuildingPart: break;
        }
    }

    public void StartWeatherPart()
    {
        if (currentPart != Part.BuildingPart)
        {
            Debug.Log("Not in building parrt!");
            return;
        }

        UIManager.instance.DisableUIPanel();

        //Change all block to DynamicBody and draggable = false
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("Block");
        foreach (var block in blocks)
        {
            var rigidbody2D = block.GetComponent<Rigidbody2D>();
            if (rigidbody2D != null)
            {
                rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
            }
            var blockDraggable = block.GetComponent<BlockDraggable>();
            if (blockDraggable != null)
            {
                blockDraggable.draggable = false;
            }
            var spriteRenderer = block.GetComponent<SpriteRenderer>();
            if (spriteRenderer != null)
            {
                spriteRenderer.sortingOrder = 1;
            }
        }

        MusicPlayer.instance.PlayWeatherPart();
        //Start weather part
        currentPart = Part.WeatherPart;
        //Active weather generator
        foreach (var spawner in spawners)
        {
            // Spawners are matched by exact GameObject name against the level's weather flags, and
            // any others stay inactive.
            if (currentLevelSettings.Snow && spawner.name == "Snow Spawner")
                spawner.SetActive(true);
            if (currentLevelSettings.Hail && spawner.name == "Hail Spawner")
                spawner.SetActive(true);
            if (currentLevelSettings.Wind && spawner.name == "Wind Spawner")
                spawner.SetActive(true);
        }
        //Play Rain
        if (currentLevelSettings.Rain)
        {
            ranningAnimationImage.GetComponent<SpriteRenderer>().enabled = true;
        }
        else
        {
            ranningAnimationImage.GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    /// <summary>
    /// With life 3, the third call ends the level on the lose screen, and unlike a win, time keeps
    /// running.
    /// </summary>
    public void OneHumanDied()
    {
        life--;
        //When all humen died, end this level
        if (life <= 0)
        {
            currentPart = Part.EndPart;
            UIManager.instance.ShowLoseScreen();
            MusicPlayer.instance.PlayLoseMusic();
        }
    }

    public void RestartLevel()
    {
        MusicPlayer.instance.PlayBuildPart();
        // Reloading fires the sceneLoaded handler, which resets money, timer, lives and part.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void NextLevel()
    {
        if (currentLevel + 1 <= arrLevelSettings.Length)
        {
            // Loads by build index rather than name, so level N+1 must be at build index N+1 and
            // also be named N+1 for the handler. On the last level nothing happens.
            SceneManager.LoadScene(currentLevel + 1);
        }
    }
}
