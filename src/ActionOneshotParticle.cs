using UnityEngine;

/// <summary>
/// Destroys its own object once all emitted particles are gone.
/// </summary>
public class ActionOneshotParticle : MonoBehaviour {

	ParticleSystem part;

	// Use this for initialization
	void Start () {
		part = GetComponent<ParticleSystem>();
		GetComponent<Renderer>().sortingOrder = Include.ORDER_ATKEFFECT;
	}
	
	// Update is called once per frame
	void Update () {
		// The count is zero before emission starts, so the system should already be emitting when
		// this first runs.
		if (part.particleCount == 0) {
			Destroy(gameObject);
		}
	}
}
