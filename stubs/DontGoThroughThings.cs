// Stand-in for DontGoThroughThings, an outside script that keeps fast bodies from passing through
// colliders (not the real one): only its enabled switch is used.
using UnityEngine;

public class DontGoThroughThings : MonoBehaviour { }
