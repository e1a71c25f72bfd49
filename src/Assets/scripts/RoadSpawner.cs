/*
 * Fakes forward driving. The road texture scrolls, and pooled trees and a single sign spawn at
 * SpawnDistance ahead and move toward z 0. There, trees are deactivated for reuse and the sign is
 * destroyed. The pool is prefilled in Start and grows when every tree is in use.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadSpawner : MonoBehaviour
{
    public GameObject[] TreeBases;
    public GameObject Road;
    public float treeSpawnIntensity;
    public float SpawnDistance;
    private List<GameObject> TreePool;
    private Renderer roadRend;
    public float DrivingSpeed = 30;
    public int RoadSectionsShown = 4;
    public float SectionOffset = 40;
    public float RoadZoneWidth = 2;
    public float TreeSpawnAreaWidth = 5;

    public float ScaleVariation;
    public float RotationVariation;
    public int StartingPoolNum = 60;
    public float BaseScale = 120;

    public GameObject[] Signs;
    public float SignSpawnInterval;
    private float signSpawnTimer;
    private GameObject CurrentSign;
    public float DistanceToRoadEdge;
    void Start()
    {
        roadRend = Road.GetComponent<Renderer>();
        TreePool = new List<GameObject>(0);
        //filling the pool
        Transform parent = GameObject.Find("TreePool").transform;
        for (int i = 0; i < StartingPoolNum; i++) {
            GameObject treeIt;
            // Alternates the two base prefabs, so TreeBases needs at least two entries.
            if (i % 2 == 0) {
                treeIt = Instantiate(TreeBases[0]);
            } else {
                treeIt = Instantiate(TreeBases[1]);
            }


            treeIt.transform.parent = parent;
            AddVarience(treeIt);
            TreePool.Add(treeIt);
            treeIt.SetActive(false);
        }

    }

    // Update is called once per frame
    void Update()
    {
        roadRend.material.mainTextureOffset += new Vector2(0, -DrivingSpeed * Time.deltaTime);
        //tree spawning if the spawner rolls high enough
        if (Random.Range(0, 100) <= treeSpawnIntensity) {
            // Trees land between the road edge and the outer edge of the spawn area, on a side
            // chosen by a coin flip. With widths 2 and 5, the offset is 1 to 2.5 either way.
            float distanceToRoad = Random.Range(RoadZoneWidth / 2, TreeSpawnAreaWidth / 2);
            if (Random.Range(0,2) == 0) {
                distanceToRoad *= -1f;
            }
            GameObject Tree = GetTreeFromPool();
            Tree.transform.position = new Vector3(distanceToRoad, -6.5f, SpawnDistance);
        }

        signSpawnTimer += Time.deltaTime;
        // Only one sign exists at a time. The timer keeps counting while a sign is alive, so once
        // the interval has passed a new one appears as soon as the old one is gone.
        if (signSpawnTimer >= SignSpawnInterval && CurrentSign == null) {
            
            signSpawnTimer = 0;
            // lookin to spawn signs
            CurrentSign = Instantiate(Signs[Random.Range(0, Signs.Length)], new Vector3(-DistanceToRoadEdge, -6.5f, SpawnDistance) , Quaternion.LookRotation(Vector3.back, Vector3.up));
        }
        // making regular trees move opposite of the forward direction to simulate driving forward
        foreach (GameObject Tree in TreePool) {
            if (Tree.activeInHierarchy) {
                // Speed scales with SpawnDistance, so every object takes 1 / DrivingSpeed seconds
                // to reach z 0 whatever the spawn distance: DrivingSpeed 0.5 gives 2 seconds.
                Tree.transform.Translate(0, 0, -DrivingSpeed * SpawnDistance * Time.deltaTime, Space.World);
                if (Tree.transform.position.z <= 0) {
                    Tree.SetActive(false);
                }
            }
        }
        // do the same for the sign chance
        if (CurrentSign != null) {
            CurrentSign.transform.Translate(0, 0, -DrivingSpeed * SpawnDistance * Time.deltaTime, Space.World);
            if (CurrentSign.transform.position.z <= 0) {
                // A destroyed Unity object compares equal to null, which frees CurrentSign for the
                // next spawn.
                Destroy(CurrentSign);
            }
        }
            
    }

    /// <summary>
    /// Trying to get a tree out of the pool and returning that tree if one is available
    /// </summary>
    /// <returns></returns>
    private GameObject GetTreeFromPool () {
        foreach(GameObject Tree in TreePool) {
            if (!Tree.activeInHierarchy) {
                Tree.SetActive(true);
                AddVarience(Tree);
                return Tree;
            }
        }
        //if no available tree could be found we spawn a demo tree and add it to the pool
        GameObject demoTree = Instantiate(TreeBases[0]);
        AddVarience(demoTree);
        TreePool.Add(demoTree);
        return demoTree;
    }

    private void AddVarience(GameObject treeToChange) {
        // Rotate is relative, so each reuse adds another random turn, while scale is set outright
        // around BaseScale.
        treeToChange.transform.Rotate(Vector3.up, Random.Range(-RotationVariation, RotationVariation));
        float scale = BaseScale + Random.Range(-ScaleVariation, ScaleVariation);
        treeToChange.transform.localScale = new Vector3(scale, scale, scale);
    }

    private void OnDrawGizmos() {
        // Cyan shows the tree spawn area and the sign positions, and red shows the road zone kept
        // free of trees.
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireCube(new Vector3(0, 0, SpawnDistance / 2), new Vector3(TreeSpawnAreaWidth, 10, SpawnDistance));
        //road signs
        Gizmos.DrawRay(new Vector3(DistanceToRoadEdge, -6.5f, SpawnDistance), Vector3.up * 10);
        Gizmos.DrawRay(new Vector3(-DistanceToRoadEdge, -6.5f, SpawnDistance), Vector3.up * 10);
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(new Vector3(0, 0, SpawnDistance / 2), new Vector3(RoadZoneWidth, 10, SpawnDistance));
    }
}
