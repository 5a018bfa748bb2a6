using UnityEngine;

/// <summary>
/// The tap practice's switch: tapControl checks taps only while isPlay is on.
/// </summary>
public class gameController : MonoBehaviour
{
    public bool isPlay;
}
