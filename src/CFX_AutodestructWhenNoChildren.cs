using UnityEngine;

public class CFX_AutodestructWhenNoChildren : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Checked every frame, so a childless object is destroyed on its first Update.
		if (this.transform.childCount==0)
			Destroy(this.gameObject);
	}
}
