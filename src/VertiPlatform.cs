/*
 * Moves the object only along Y between JumpHeight and DownHeight, with each eased tween's
 * completion callback starting the opposite one, so the motion loops indefinitely.
 */
using UnityEngine;
using DG.Tweening;

public class VertiPlatform : MonoBehaviour
{
    public float JumpHeight;
    public float DownHeight;
    public float JumpTime;

    void Start()
    {
        DOTween.Init(true, true, LogBehaviour.ErrorsOnly).SetCapacity(200, 10);
        BallUp();
    }

    private void BallUp()
    {
        gameObject.transform.DOMoveY(JumpHeight, JumpTime).SetEase(Ease.OutSine).OnComplete(BallDown);
    }

    private void BallDown()
    {
        gameObject.transform.DOMoveY(DownHeight, JumpTime).SetEase(Ease.InSine).OnComplete(BallUp);
    }
}
