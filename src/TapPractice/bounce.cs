using UnityEngine;

/// <summary>
/// A bouncing square of the tap practice: a tap hits it while it is within reach of its shadow.
/// </summary>
public class bounce : MonoBehaviour
{
    public bool isHit;
    public GameObject shadow;
    public float reach;
    public GameObject MissText;

    public void shadowCheck()
    {
        isHit = Mathf.Abs(transform.position.y - shadow.transform.position.y) <= reach;
    }

    public void ShowMissText()
    {
        // Deactivating and then reactivating the text restarts its show-on-enable behaviour.
        MissText.SetActive(false);
        MissText.SetActive(true);
    }
}
