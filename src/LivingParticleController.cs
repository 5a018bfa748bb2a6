using UnityEngine;

public class LivingParticleController : MonoBehaviour
{
    public Transform affector;
    ParticleSystemRenderer psr;
    // Use this for initialization
    void Start()
    {
        psr = GetComponent<ParticleSystemRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Sends the affector's position to this renderer's own material copy every frame.
        psr.material.SetVector("_Affector", affector.position);
    }
}
