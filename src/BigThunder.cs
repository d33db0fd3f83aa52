using UnityEngine;

/// <summary>
/// The big flash on the horizon: counted while it lives (Level darkens the sky meanwhile), it plays
/// its six-frame strip and removes itself.
/// </summary>
public class BigThunder : VerticalQuad {

	public static int instanceCount = 0;
	
	private int cntr;
	
	public override void Start(){
		instanceCount++;
		
		base.Start();
		renderer.material.mainTextureScale = new Vector2(1f/6f, 1);
		renderer.material.mainTextureOffset = Vector2.zero;
	}
	
	void FixedUpdate(){
		if(++cntr % 3 == 0){
			Vector2 o = renderer.material.mainTextureOffset;
			o.x += 1f/6f;
			renderer.material.mainTextureOffset = o;
			
			if(o.x >= 1){
				instanceCount--;
				Destroy(gameObject);
			}
		}
	}
}
