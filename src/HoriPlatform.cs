using UnityEngine;
using DG.Tweening;

/// <summary>
/// The platform of a horizontal level: moves back and forth along x, and a tap only hits while it
/// is inside its hit range under the ball.
/// </summary>
public class HoriPlatform : MonoBehaviour
{
    public float RightX;
    public float LeftX;
    public float MoveTime;
    public float HitMinX;
    public float HitMaxX;
    public bool IsHoriHit = false;

    void Start()
    {
        DOTween.Init(true, true, LogBehaviour.ErrorsOnly).SetCapacity(200, 10);
        MoveRight();
    }

    private void MoveRight()
    {
        // Only X is tweened, so y and z stay wherever the platform currently is.
        gameObject.transform.DOMoveX(RightX, MoveTime).SetEase(Ease.OutSine).OnComplete(MoveLeft);
    }

    private void MoveLeft()
    {
        gameObject.transform.DOMoveX(LeftX, MoveTime).SetEase(Ease.InSine).OnComplete(MoveRight);
    }

    public void PlatformCheck()
    {
        IsHoriHit = transform.position.x >= HitMinX && transform.position.x <= HitMaxX;
    }
}
