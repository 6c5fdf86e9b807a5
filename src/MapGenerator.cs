/*
 * Builds a random grid of 0s and 1s from a seed and publishes it through the static Map class. It
 * then creates one coloured tile per cell, centred on the origin.
 */
using UnityEngine;

public class MapGenerator : MonoBehaviour
{
    public int width;
    public int height;

    public int seed;

    public GameObject tilePrefab;


    [Range(0, 100)]
    public int randomFillPercentage;

    int[,] map;

    void Start()
    {
        // GenerateMap must run first because RandomFillMap writes into the array it allocates.
        GenerateMap();
        RandomFillMap();
        DrawMap();
    }

    void GenerateMap()
    {
        map = new int[width, height];
    }

    void RandomFillMap()
    {
        // Re-seeding with the same seed, size and percentage always produces the same layout.
        Random.InitState(seed);

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                // Random.Range(0, 100) yields 0 to 99, so a percentage of 0 fills no cells and 100
                // fills every cell.
                map[x, y] = (Random.Range(0, 100) < randomFillPercentage) ? 1 : 0;
            }
        }

        Map.SetMap(map);
    }

    void DrawMap()
    {
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                GameObject newTile = Instantiate(tilePrefab);
                // The division is integer division. For width 10, x=0 gives -4.5 and x=9 gives
                // 4.5, which centres the tiles on the origin.
                newTile.transform.position = new Vector2(-width/2 + x + 0.5f, -height/2 + y + 0.5f);
                newTile.GetComponent<SpriteRenderer>().color = map[x, y] == 1 ? Color.black : Color.white;
                newTile.transform.parent = transform;
            }
        }
    }
}

public static class Map    // project static variable and static method that could be used to all gameobjects.
{
    private static int[,] _map;
    public static void SetMap(int[,] map)
    {
        _map = map;
    }

    public static int[,] GetMap()
    {
        return _map;
    }
}
