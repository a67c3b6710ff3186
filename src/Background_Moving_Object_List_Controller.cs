/*
 * Spawns background scenery at random intervals. Every newSpawnTime seconds one prefab from
 * listOfObjects is cloned at spawnPosition.x and at that prefab's own spawnHeight, parented under
 * this object and tracked in listOfSpawnedObjects. A spawned object calls
 * RemoveFromListOfSpawnObject before it destroys itself at the limit. StopSpawning halts the timer
 * and freezes the tracked objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class Background_Moving_Object_List_Controller : MonoBehaviour
{
    public GameObject[] listOfObjects;
    public int minSpawnTime = 10;
    public int maxSpawnTime = 30;
    public bool spawnObjects = true;
    public Vector2 spawnPosition;

    List<GameObject> listOfSpawnedObjects = new List<GameObject>();
    GameObject tempObject;
    int tempObjectSpawnID;
    int newSpawnTime;
    Background_Moving_Object_Controller tempBMOC;
    Background_Moving_Object_Controller tempBMOC2;
    float tempTime;

    void Start()
    {
        // Integer Random.Range excludes the max, so with 10 and 30 the wait is 10 to 29 whole
        // seconds.
        newSpawnTime = Random.Range(minSpawnTime, maxSpawnTime);

        // Start places one object from index 1, so listOfObjects needs at least two entries. This
        // clone gets no parentController and is not added to the tracked list.
        tempBMOC = listOfObjects[1].GetComponent<Background_Moving_Object_Controller>();
        tempObject = Instantiate(listOfObjects[1], new Vector2(spawnPosition.x, tempBMOC.spawnHeight), Quaternion.identity);
        tempObject.transform.SetParent(transform);
    }

    void Update()
    {
        if (spawnObjects)
        {
            tempTime += Time.deltaTime;
            if (tempTime >= newSpawnTime)
            {
                tempTime = 0;
                newSpawnTime = Random.Range(minSpawnTime, maxSpawnTime);
                // The upper bound is excluded, so any prefab of the list can be spawned.
                tempObjectSpawnID = Random.Range(0, listOfObjects.Length);

                tempBMOC = listOfObjects[tempObjectSpawnID].GetComponent<Background_Moving_Object_Controller>();
                tempObject = Instantiate(listOfObjects[tempObjectSpawnID], new Vector2(spawnPosition.x, tempBMOC.spawnHeight), Quaternion.identity);
                // The instance's controller, not the prefab's, receives the back reference it uses
                // to leave the list.
                tempBMOC = tempObject.GetComponent<Background_Moving_Object_Controller>();
                tempBMOC.parentController = this;

                if (Random.Range(0f, 1f) > .5f)
                {
                    tempObject.transform.Rotate(0, 180, 0);
                }
                tempObject.transform.SetParent(transform);
                listOfSpawnedObjects.Add(tempObject);
            }
        }

    }
    public void StopSpawning()
    {
        spawnObjects = false;
        for (int i = 0; i < listOfSpawnedObjects.Count; i++)
        {
            if (listOfSpawnedObjects[i] != null)
            {
                tempBMOC2 = listOfSpawnedObjects[i].GetComponent<Background_Moving_Object_Controller>();
            }
            tempBMOC2.StopMoving();
        }
    }
    public void RemoveFromListOfSpawnObject(GameObject removedObject)
    {
        listOfSpawnedObjects.Remove(removedObject);
    }
}
