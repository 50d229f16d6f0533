// Stand-in for BlurEffect, an outside camera image effect (not the real one): nothing is drawn,
// only its enabled switch is used.
using UnityEngine;

public class BlurEffect : MonoBehaviour { }
