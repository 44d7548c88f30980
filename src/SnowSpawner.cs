/*
 * Drops snow prefabs at a random x across its box collider, at t_spawner's height, first after
 * spawnFrequency seconds and then after random delays.
 */
using UnityEngine;

public class SnowSpawner : MonoBehaviour
{
    public GameObject snow;
    //spawns every time interval
    public float spawnFrequency = 1.0f;

    public Transform t_spawner;
    private float timer;
    private BoxCollider2D boxCollider2d;

    void Awake()
    {
        timer = spawnFrequency;
        boxCollider2d = GetComponent<BoxCollider2D>();
    }

    void Update()
    {
        timer -= Time.deltaTime;

        if (timer <= 0)
        {
            Vector3 pos = GetSpawnPos();
            Instantiate(snow, pos, new Quaternion());
            // The next delay is between half and all of spawnFrequency, so 0.5 to 1 second for
            // 1.0.
            timer = Random.Range(spawnFrequency / 2, spawnFrequency);
        }
    }

    private Vector3 GetSpawnPos()
    {
        return new Vector3(Random.Range(boxCollider2d.bounds.min.x, boxCollider2d.bounds.max.x),
                        t_spawner.position.y,
                        t_spawner.position.z);
    }
}
