/*
 * Drives a bouncing object with DOTween. Start begins the bounce unless this is a
 * vertical-platform game, and each vertical tween's OnComplete starts the opposite one, so BallUp
 * and BallDown alternate without end. Each ascent can also squash and stretch the scale, add a
 * world-Y rotation, and count down the remaining bounces. When that count reaches zero it asks the
 * shared GameController to show the game-over UI. The countdown text is hidden by setting its
 * character size to zero, either on HitCount or every frame while the controller is in infinite
 * mode.
 */
using UnityEngine;
using DG.Tweening;

public class BallControl : MonoBehaviour {
	
	/// <summary>
	/// JumpHeight and DownHeight are absolute world Y targets for DOMoveY, not offsets from the
	/// current position.
	/// </summary>
	public float JumpHeight;
	public float DownHeight;

	/// <summary>
	/// Duration of each half of the bounce, so a full up-and-down cycle takes twice this.
	/// </summary>
	public float JumpTime;

	//Vertical Game FX
	public bool isVerticalPlatform;

	//Rotate FX
	public bool isRotate;
	/// <summary>
	/// Degrees added about world Y during each half bounce; with 90, one full cycle turns the ball
	/// 180 degrees.
	/// </summary>
	public float RotateAngle;

	//Deform FX
	public float DeformX;
	public float DeformY;
	public bool IsDeform;

	//CountDown FX
	public bool isCountDown;
	public int CountTimes;
	public TextMesh BounceCountDown;
	public GameController gameController_;

	private void Start () {
		// Turns on recycling and safe mode, logs only errors, and preallocates room for 200
		// tweeners and 10 sequences.
		DOTween.Init(true, true, LogBehaviour.ErrorsOnly).SetCapacity(200,10);
		// Replaces any Inspector value; BallUp and Update dereference gameController_ afterwards.
		gameController_ = FindObjectOfType<GameController> ();
		//No movement if it's a vertical platform game
		if(!isVerticalPlatform)
			BallUp ();
	}


	void BallUp()
	{
		BallDeform ();
		// BallDown chains back to BallUp, forming the endless loop; OutCubic slows the ball near
		// the top.
		transform.DOMoveY (JumpHeight, JumpTime).SetEase (Ease.OutCubic).OnComplete (BallDown);//OnComplete:trigger after finished this part

		if (isRotate) 
		{
			transform.DORotate (new Vector3 (0, RotateAngle, 0), JumpTime, RotateMode.WorldAxisAdd).SetEase (Ease.Linear);
		}
		// Infinite mode skips counting. With CountTimes 3, three ascents show 2, 1, 0, and the
		// third calls game over; later ascents leave it at 0 without calling it again.
		if (isCountDown && !gameController_.isInfinite) 
		{
			if(CountTimes != 0)
			{
				CountTimes--;
				if (CountTimes == 0)
				{
					CountTimes = 0;
					gameController_.GamerOverUIEnable();
				}
			}
			else if (CountTimes == 0)
			{
				CountTimes = 0;
			}

			BounceCountDown.text = CountTimes.ToString ();		
		}		
	}
    void Update()
    {
        // Polled every frame, so switching to infinite mode mid-game hides the counter on the next
        // frame.
        if (gameController_.isInfinite && isCountDown)
        {
            BounceCountDown.characterSize = 0f;
        }
    }
	void BallDown()
	{
        transform.DOMoveY(DownHeight, JumpTime).SetEase(Ease.InCubic).OnComplete(BallUp);
        if (isRotate) 
		{
			transform.DORotate (new Vector3 (0, RotateAngle, 0), JumpTime, RotateMode.WorldAxisAdd).SetEase (Ease.Linear);
		}
	}

    public void DOPause()
    {
        // Pauses the tweens on this transform; the bounce loop halts because the next half is
        // queued only on completion.
        transform.DOPause();
    }
    public void HitCount()
    {
        if (isCountDown)
        {
            BounceCountDown.characterSize = 0;
        }
    }

    /// <summary>
    /// Example: scale (1,1), DeformX 0.2, DeformY -0.2 goes to (1.2,0.8) over 0.3s, then (0.8,1.2)
    /// over 0.3s, then back to (1,1) over 0.5s, for 1.1s in total; Z is kept.
    /// </summary>
    public void BallDeform()
	{
		if (!IsDeform)
			return;

		//Define
		float OldScale_X 	= transform.localScale.x;
		float OldScale_Y 	= transform.localScale.y;

		float EditScale_X_P = OldScale_X + DeformX;
		float EditScale_Y_P = OldScale_Y + DeformY;

		float EditScale_X_N = OldScale_X - DeformX;
		float EditScale_Y_N = OldScale_Y - DeformY;

		Sequence mySequence = DOTween.Sequence ();
		Tween myTweener_P 	= transform.DOScale (new Vector3 (EditScale_X_P, EditScale_Y_P, transform.localScale.z), 0.3f);
		Tween myTweener_N 	= transform.DOScale (new Vector3 (EditScale_X_N, EditScale_Y_N, transform.localScale.z), 0.3f);
		Tween myTweener_O 	= transform.DOScale (new Vector3 (OldScale_X, OldScale_Y, transform.localScale.z), 0.5f);
		
		mySequence.Append (myTweener_P);
		mySequence.Append (myTweener_N);
		mySequence.Append (myTweener_O);
		
		mySequence.Play ();
	}
    
	public void RestartClear()
	{
		// Kills every DOTween tween in the app, not only this ball's, so the bounce loop stops and
		// nothing here restarts it except Start.
		DG.Tweening.DOTween.Clear();
    }
}
