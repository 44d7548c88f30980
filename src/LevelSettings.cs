/*
 * Per-level data edited in the inspector as GameManager's array: starting money, weather length,
 * which weather types run, the wind vector and six block prices. Each serialized private field is
 * exposed through a plain get/set property.
 */
using UnityEngine;

[System.Serializable]
public class LevelSettings
{
    #region Private fields
    /// <summary>
    /// GameManager does not use this to find a level; it picks settings by array position, which is
    /// the scene name minus one.
    /// </summary>
    [SerializeField]
    private int level;
    [SerializeField]
    private int initMoney;
    /// <summary>
    /// Whole seconds, which GameManager copies into a float timer for Update to count down.
    /// </summary>
    [SerializeField]
    private int weatherTime;

    /// <summary>
    /// Rain shows the rain animation during the weather part and calls OnRain on blocks at Start,
    /// which halves wood hp.
    /// </summary>
    [SerializeField]
    private bool rain;
    [SerializeField]
    private bool wind;
    [SerializeField]
    private bool snow;
    [SerializeField]
    private bool hail;

    /// <summary>
    /// Used as the force given to a block on each wind hit, and the sign of x picks the wind spawn
    /// side; an x of 0 spawns from the right.
    /// </summary>
    [SerializeField]
    private Vector2 windDirection;

    [SerializeField]
    private int glassBarPrice;
    [SerializeField]
    private int glassCubePrice;
    [SerializeField]
    private int stoneBarPrice;
    [SerializeField]
    private int stoneCubePrice;
    [SerializeField]
    private int woodBarPrice;
    [SerializeField]
    private int woodCubePrice;
    #endregion
    #region Properties
    public int Level
    {
        get { return level; }
        set { level = value; }
    }
    public int InitMoney
    {
        get { return initMoney; }
        set { initMoney = value; }
    }
    public int WeatherTime
    {
        get { return weatherTime; }
        set { weatherTime = value; }
    }
    public bool Rain
    {
        get { return rain; }
        set { rain = value; }
    }
    public bool Wind
    {
        get { return wind; }
        set { wind = value; }
    }
    public bool Snow
    {
        get { return snow; }
        set { snow = value; }
    }
    public bool Hail
    {
        get { return hail; }
        set { hail = value; }
    }
    public Vector2 WindDirection
    {
        get { return windDirection; }
        set { windDirection = value; }
    }
    public int GlassBarPrice
    {
        get { return glassBarPrice; }
        set { glassBarPrice = value; }
    }
    public int GlassCubePrice
    {
        get { return glassCubePrice; }
        set { glassCubePrice = value; }
    }
    public int StoneBarPrice
    {
        get { return stoneBarPrice; }
        set { stoneBarPrice = value; }
    }
    public int StoneCubePrice
    {
        get { return stoneCubePrice; }
        set { stoneCubePrice = value; }
    }
    public int WoodBarPrice
    {
        get { return woodBarPrice; }
        set { woodBarPrice = value; }
    }
    public int WoodCubePrice
    {
        get { return woodCubePrice; }
        set { woodCubePrice = value; }
    }
    #endregion
}
