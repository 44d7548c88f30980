/*
 * Spawns wind objects at random intervals from the side the level's wind blows from, just inside
 * the wall there, at a random height between top and bottom. Before each spawn it moves its own
 * transform to the spawn x.
 */
using UnityEngine;

public class WindSpawner : MonoBehaviour
{
    public GameObject wind;
    //spawns every time interval
    public float spawnFrequency = 1.0f;

    public Transform t_spawner;
    private float timer;
    public BoxCollider2D left_wall;
    public BoxCollider2D right_wall;
    public float spawnerRightPosition;
    public float spawnerLeftPosition;
    public Transform top;
    public Transform bottom;




    void Awake()
    {
        timer = spawnFrequency;
        // This replaces any inspector value, so the spawner always moves itself.
        t_spawner = GetComponent<Transform>();
        // The inner wall edges are cached once, so later wall movement is not followed.
        spawnerRightPosition = right_wall.bounds.min.x;
        spawnerLeftPosition = left_wall.bounds.max.x;
    }

    void Update()
    {
        timer -= Time.deltaTime;

        if (timer <= 0)
        {
            Vector3 pos;
            if (GameManager.instance.currentLevelSettings.WindDirection.x > 0)
            {
                 pos = GetSpawnPos(true);
            }
            else
            {
                pos = GetSpawnPos(false);
            }

            Instantiate(wind, pos, new Quaternion());
            timer = Random.Range(spawnFrequency / 2, spawnFrequency);
        }
    }

    private Vector3 GetSpawnPos(bool windIsRight)
    {
        if (windIsRight)
        {
            // Wind blowing right starts 0.1 units right of the left wall's inner edge, so an edge
            // at -8 gives x -7.9.
            t_spawner.position = new Vector3((spawnerLeftPosition + 0.1f),
                                t_spawner.position.y,
                                t_spawner.position.z);
        }
        else
        {
            t_spawner.position = new Vector3((spawnerRightPosition - 0.1f),
                                t_spawner.position.y,
                                t_spawner.position.z);
        }
        float randomY = Random.Range(top.position.y, bottom.position.y);
        
        return new Vector3(t_spawner.position.x,randomY,t_spawner.position.z);
    }
}
