/*
 * Builds and streams a linked chain of stage sections, each 35 units long, along +z. Start resets
 * the section id counter and runs a coroutine that first spawns up to frontSectionCount sections
 * linked through nextSection. Every half second the coroutine compares the player's section index
 * with the current section's id. Once the player has moved past it, NewSection drops the oldest
 * section, appends the next prefab at the end if one remains, and destroys the dropped one.
 */
using UnityEngine;
using System.Collections;

public class Stage : MonoBehaviour {

	public const int frontSectionCount = 2;
	public const int backSectionCount = 1;

	public StageSection[] sections;
	
	private StageSection firstSection;
	private StageSection currentSection;
	
	void Start () {
		StageSection.instanceCount = 0;
		StartCoroutine(StageSectionManagement());
	}
	
	IEnumerator StageSectionManagement () {

		if(sections.Length == 0) {
			print("No stage section defined");
			yield break;
		}

		for(int i = 0; i < Mathf.Min(frontSectionCount, sections.Length); i++) {
			Vector3 pos = Vector3.forward * i * 35;
			StageSection section = Instantiate(sections[i], pos, Quaternion.identity)
												as StageSection;
			if(firstSection == null) {
				firstSection = section;
			} else {
				currentSection.nextSection = section;
			}
			currentSection = section;
		}
		currentSection = firstSection;

		while(true) {
			//check current section
			StageSection section = currentSection.nextSection;
			while(section != null) {
				// Example: a player at z = 80 gives 80 / 35 = 2.28, which truncates to section 2.
				int csid = (int) ((Player.instance.transform.position.z) / StageSection.length);

				if(csid > currentSection.id) {
					currentSection = section;
					print("current section #" + csid);

					NewSection();
				}
				
				section = section.nextSection;
			}

			yield return new WaitForSeconds(0.5f);
		}
	}

	void NewSection () {
		//remove first section
		StageSection s = firstSection;
		StageSection c;
		firstSection = firstSection.nextSection;

		//get last section
		c = s;
		do {
			c = c.nextSection;
		} while(c.nextSection != null);

		//instantiate new section
		if(sections.Length > c.id+1) {
			// The new section uses the index after the last id, so sections[i] lands at z = 35 *
			// i.
			StageSection ns = Instantiate(sections[c.id+1], Vector3.forward * (c.id+1) * 35, Quaternion.identity)
												as StageSection;
			ns.nextSection = null;
			c.nextSection = ns;
		}
		else {
			print("Finish line");
		}

		//destroy old section
		Destroy(s.gameObject);
	}

}
