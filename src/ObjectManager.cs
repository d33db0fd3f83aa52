using UnityEngine;

/// <summary>
/// Pools copies of one model; Next hands them out round-robin, so the oldest one is moved ahead.
/// </summary>
public class ObjectManager : MonoBehaviour {

	public ManagedObject model;
	
	private ManagedObject[] objects;
	private int cursor = 0;
	
	public void Initialize(int count){
		if(objects != null){
			return;
		}
		
		objects = new ManagedObject[count];
		for (int i = 0; i < count; i++) {
			objects[i] = Instantiate(model, transform.position, Quaternion.identity) as ManagedObject;
		}
	}
	
	public ManagedObject Next(){
		ManagedObject o = objects[cursor];
		cursor = (cursor+1)%objects.Length;
		return o;
	}
}
