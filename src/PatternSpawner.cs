/*
 * Instantiates one pattern prefab, picked at random from a window starting at Level.levelNumber,
 * as a child of this spawner.
 */
using UnityEngine;

public class PatternSpawner : MonoBehaviour
{
	public GameObject[] patterns;
	public int levelPatternCount = 3;
 	private static int instanceCount = 0;
	
	private void Start()
	{
		if (patterns.Length < levelPatternCount)
		{
			print("Pattern table size is too small");
			return;
		}
		
		GameObject instance;
		int min = Level.levelNumber;
		int max = min + levelPatternCount;
		// Past the table's end, the last levelPatternCount entries are used instead: 5 patterns,
		// count 3, level 4 gives indices 2 to 4.
		if (min >= patterns.Length || max >= patterns.Length)
		{
			min = Mathf.Max(0, patterns.Length - levelPatternCount);
			max = patterns.Length;
		}
		instance = Instantiate(patterns[Random.Range(min, max)], transform.position, Quaternion.identity) as GameObject;
		instance.transform.position = transform.position;
		instance.transform.parent = transform;
		instanceCount++;
	}
}
