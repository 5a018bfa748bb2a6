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
        // Logs the shader's affector value every frame, from this renderer's own material copy.
        print(psr.material.GetVector("_Affector"));
    }
}
