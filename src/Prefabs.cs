/*
 * Pairs a prefab with a count as plain data; it is not a component.
 */
using UnityEngine;

public class Prefabs
{
    public GameObject prefab;
    public int number;
    
}
