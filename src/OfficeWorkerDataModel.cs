/*
 * Holds one walker's serialized path nodes and an index into them. Start zeroes the index, and
 * callers move it by any amount or reset it, keeping it within the array themselves.
 */
using UnityEngine;

public class OfficeWorkerDataModel : MonoBehaviour
{
    [SerializeField] private Transform[] myPathNodes;

    [SerializeField] private int pathIndex;

    void Start()
    {
        pathIndex = 0;
    }

    void Update()
    {
        
    }

    public int GetPathIndex()
    {
        return pathIndex;
    }

    public Transform[] GetMyPathNodes()
    {
        return myPathNodes;
    }

    public void ModifyPathIndex(int amount)
    {
        pathIndex += amount;
    }

    public void ResetPathIndex()
    {
        pathIndex = 0;
    }
}
