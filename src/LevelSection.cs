using UnityEngine;

/// <summary>
/// One stretch of the generated course. Its items are its children; its borders and islands are
/// taken from the level's pools.
/// </summary>
public class LevelSection : MonoBehaviour {

	public const float length = 35;
	const float islandDistance = 25;
	
	public static int instanceCount = 0;
	
	static Object[] itemArray;
	static Object[] secondaryItemArray;
	static float itemGap = 1;
	static float delimiterGap = 2.5f;
	static float colliderDistance = 4;
	static float delimiterDistance = 4.5f;
	
	// course cursors, shared by the sections of a level
	static int itemCursor = 0;
	static float itemRun = 0;
	static float delimiterRun = 0;
	
	public int id;
	public LevelSection nextSection;
	public Vector3 start;
	public Vector3 end;
	
	void Awake(){
		id = instanceCount++;
	}
	
	public static void Reset(Vector3 position){
		TrajectoryEngine.Reset(position);
		itemCursor = 0;
		itemRun = 0;
		delimiterRun = 0;
	}
	
	public static void SetItemArray(Object[] items){
		itemArray = items;
	}
	
	public static void SetSecondaryItemArray(Object[] items){
		secondaryItemArray = items;
	}
	
	public static void SetItemGap(float gap){
		itemGap = gap;
	}
	
	public static void SetDelimiterGap(float gap){
		delimiterGap = gap;
	}
	
	public static void SetColliderDistance(float distance){
		colliderDistance = distance;
	}
	
	public static void SetDelimiterDistance(float distance){
		delimiterDistance = distance;
	}
	
	/// <summary>
	/// A section with no items that ends at the course point.
	/// </summary>
	public void CreateEmpty(float sectionLength){
		end = TrajectoryEngine.point;
		start = end - TrajectoryEngine.CreateRotation(TrajectoryEngine.trajectoryAngle)*Vector3.forward*sectionLength;
	}
	
	/// <summary>
	/// Lays length units of course from the course point: an item slot every itemGap units,
	/// borders on both sides every delimiterGap units and an island on each side.
	/// </summary>
	public void CreateTrajectory(){
		start = TrajectoryEngine.point;
		
		for (int i = 0; i < length; i++) {
			Vector3 p = TrajectoryEngine.Advance(1);
			Vector3 side = TrajectoryEngine.CreateRotation(TrajectoryEngine.trajectoryAngle)*Vector3.right;
			
			itemRun += 1;
			if(itemRun >= itemGap){
				itemRun -= itemGap;
				PlaceItem(p, side);
			}
			
			delimiterRun += 1;
			if(delimiterRun >= delimiterGap){
				delimiterRun -= delimiterGap;
				PlaceDelimiter(p + side*delimiterDistance);
				PlaceDelimiter(p - side*delimiterDistance);
			}
			
			if(i == (int)(length/2)){
				Level.instance.islandManager.Next().transform.position = p + side*Random.Range(islandDistance, islandDistance*2);
				Level.instance.islandManager.Next().transform.position = p - side*Random.Range(islandDistance, islandDistance*2);
			}
		}
		
		end = TrajectoryEngine.point;
	}
	
	/// <summary>
	/// Eggs go on the course line, everything else at a random side offset; the secondary item of
	/// the slot goes on the same spot.
	/// </summary>
	void PlaceItem(Vector3 p, Vector3 side){
		int slot = itemCursor++ % itemArray.Length;
		GameObject item = itemArray[slot] as GameObject;
		GameObject secondary = secondaryItemArray[slot] as GameObject;
		
		if(item == null){
			return;
		}
		
		if(item.GetComponent<Egg>() != null){
			EggSpawner.Spawn(item, p, transform);
		}else{
			p += side*Random.Range(-colliderDistance, colliderDistance);
			Spawn(item, p);
		}
		
		if(secondary != null){
			Spawn(secondary, p);
		}
	}
	
	void Spawn(GameObject prefab, Vector3 p){
		GameObject go = Instantiate(prefab, p, Quaternion.identity) as GameObject;
		go.transform.parent = transform;
	}
	
	void PlaceDelimiter(Vector3 p){
		Delimiter d = Level.instance.delimiterManager.Next() as Delimiter;
		p.x += Random.Range(-d.offsetRange.x, d.offsetRange.x);
		p.z += Random.Range(-d.offsetRange.z, d.offsetRange.z);
		d.transform.position = p;
	}
}
