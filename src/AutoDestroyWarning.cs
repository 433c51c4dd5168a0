/*
 * Each time the object is enabled, it waits half a second and then returns it to SmartPool.
 */
using UnityEngine;
using System.Collections;

public class AutoDestroyWarning : MonoBehaviour {
	void OnEnable () {
		StartCoroutine(Destroy ());
	}

	private IEnumerator Destroy() {
		yield return new WaitForSeconds(0.5f);
		SmartPool.Instance.Despawn(gameObject);
	}
}
