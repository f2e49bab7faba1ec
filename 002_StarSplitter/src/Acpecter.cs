/*
 * Component whose empty Start adds no behaviour to its object.
 */
using UnityEngine;

public class Acpecter : MonoBehaviour {	
	void Start () {
	}
}
