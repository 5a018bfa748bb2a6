/*
 * Every frame, copies each affector's world position into a Vector4 array, with w left at zero,
 * and uploads it as _Affectors on the particle renderer's material.
 */
using UnityEngine;

public class LivingParticleArrayController : MonoBehaviour
{
    public Transform[] affectors;
    Vector4[] positions;
    ParticleSystemRenderer psr;

    void Start()
    {
        psr = GetComponent<ParticleSystemRenderer>();
    }
    void Update()
    {
        positions = new Vector4[affectors.Length];
        for (int i = 0; i < positions.Length; i++)
        {
            positions[i] = affectors[i].position;
        }
        psr.material.SetVectorArray("_Affectors", positions);
    }
}
