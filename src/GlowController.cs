using UnityEngine;

public class GlowController : MonoBehaviour
{
    public void GlowEnable() {
        //each time it get called, it instantiates a new copy of the material so we poke it directly
        gameObject.GetComponent<Renderer>().sharedMaterial.SetFloat("_MKGlowPower", 2);
    }
    public void GlowDisable() {
        gameObject.GetComponent<Renderer>().sharedMaterial.SetFloat("_MKGlowPower", 0);
    }
}
