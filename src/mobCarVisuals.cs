/*
 * Only holds inspector references to a car's light beam, flares, flare reflections and reflection
 * LOD object.
 */
using UnityEngine;

public class mobCarVisuals : MonoBehaviour {
	public GameObject lightBeam;
	public GameObject[] frontFlares;
	public GameObject[] frontFlaresReflections;
	public GameObject[] backFlares;
	public GameObject[] backFlaresReflections;
	public GameObject reflectionLOD;
}
