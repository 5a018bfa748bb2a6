/*
 * Bounces the object up and down forever by chaining two DOTween moves, each starting the other
 * when it completes, while X and Z stay at their starting values.
 */
using UnityEngine;
using DG.Tweening;

public class SquareControl : MonoBehaviour
{
    public float JumpHeight;
    public float DownHeight;
    public float JumpTime;
    float OriPosX;
    float OriPosZ;

    void Start()
    {
        OriPosX = this.transform.position.x;
        OriPosZ = this.transform.position.z;
        // Turns on tween recycling and safe mode, logs only errors, and reserves room for 200
        // tweens and 10 sequences.
        DOTween.Init(true, true, LogBehaviour.ErrorsOnly).SetCapacity(200, 10);
        SquareUp();
    }

    private void SquareUp()
    {
        gameObject.transform.DOMove(new Vector3(OriPosX, JumpHeight, OriPosZ), JumpTime).SetEase(Ease.OutCubic).OnComplete(SquareDown);
    }

    private void SquareDown()
    {
        gameObject.transform.DOMove(new Vector3(OriPosX, DownHeight, OriPosZ), JumpTime).SetEase(Ease.InCubic).OnComplete(SquareUp);
    }

    void BallDeform()
    {
        Sequence sequence = DOTween.Sequence();
        // Squashes the object to 4.5 by 3.5 by 4 in 0.2 s, then the next tween restores a uniform
        // 4 over 0.5 s.
        var FlattenTween = gameObject.transform.DOScale(new Vector3(4.5f, 3.5f, 4), 0.2f);
        var SteadyTween = gameObject.transform.DOScale(new Vector3(4,4,4), 0.5f);

        sequence.Append(FlattenTween).Append(SteadyTween);
        sequence.Play();
    }
}
