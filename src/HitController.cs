/*
 * Decides whether a ball landing scores and, while the ball is in the scoring window, slows the
 * game and lights the floor. The window is a height band on world y, narrowed further by a
 * yaw-angle window in rotate mode or by a HoriPlatform check when IsHori is set. Update applies
 * this test every frame to drive the floor glow and Time.timeScale. CheckHitStatus applies the
 * same test once and grades the result as Perfect, Hit or Miss. On a hit it plays effects, counts
 * the hit through BallControl and disables both BallControl and this component, so Update stops
 * changing the time scale. The window test is written out in both methods, so any change has to go
 * into both.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class HitController : MonoBehaviour
{

    /// <summary>
    /// Time.timeScale used while inside the window; Awake overrides it in scenes with build index 1
    /// to 3, and other scenes keep the inspector value.
    /// </summary>
    public float timeScaleValue = 0.6f;
    public GameObject HitText;
    public GameObject PrefectText;
    public GameObject ComboText;
    /// <summary>
    /// The height band is [HitMin, HitMax] on world y, with both ends inclusive; its midpoint and
    /// width also define the Perfect zone.
    /// </summary>
    public float HitMax;
    public float HitMin;
    /// <summary>
    /// Result of the latest CheckHitStatus window test; Update never writes it.
    /// </summary>
    public bool IsHit = false;
    /// <summary>
    /// When set and isRotate is off, the window test is handed to horiPlatform_, whose
    /// PlatformCheck must run before IsHoriHit is read.
    /// </summary>
    public bool IsHori = false;
    public GameObject FloorEffects;
    public GameObject BallEffects;
    public GameObject Shadow;
    public GameObject Floor;
    BallControl ballControl_;
    static bool isShakeLock = false;
    public HoriPlatform horiPlatform_;
    /// <summary>
    /// Lets Update start the FingerTips hint animation in the flat window and reset it outside the
    /// band.
    /// </summary>
    public bool IsTips = false;

    //Rotate Mode
    public bool isRotate = false;
    /// <summary>
    /// When off, the angle window also accepts its copies shifted by 180 degrees either way; when
    /// on, it accepts only the window itself plus a wrap past 360.
    /// </summary>
    public bool isOneDirection = false;
    /// <summary>
    /// Compared against eulerAngles.y, which Unity reports in the range 0 to 360.
    /// </summary>
    public float RotateHitMin;
    public float RotateHitMax;
    public float NowAngle;

    //TipsMode
    public Sprite FingerTipNormal;

    /// <summary>
    /// Runs before any Update, so the per-scene slow factor is set by the first frame; in scene 2,
    /// for example, time slows to 0.2 inside the window.
    /// </summary>
    void Awake()
    {
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            timeScaleValue = 0.1f;
        }
        else if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            timeScaleValue = 0.2f;
        }
        else if (SceneManager.GetActiveScene().buildIndex == 3)
        {
            timeScaleValue = 0.4f;
        }
    }

    /// <summary>
    /// Status starts as None, but every path reassigns it, so the result is Perfect, Hit or Miss.
    /// </summary>
    public HitStatus CheckHitStatus()
    {
        HitStatus Status = HitStatus.None;
        if (this.gameObject.transform.position.y >= HitMin && this.gameObject.transform.position.y <= HitMax)
        {
            if (isRotate)
            {
                if (!isOneDirection)
                {
                    // Accepts the window, the window plus 180, or the window minus 180 (written as
                    // +180-360). With RotateHitMin 200 and RotateHitMax 220, yaw 210 hits, and yaw
                    // 30 also hits through the minus-180 copy.
                    if (this.gameObject.transform.eulerAngles.y >= RotateHitMin && this.gameObject.transform.eulerAngles.y <= RotateHitMax
                        || this.gameObject.transform.eulerAngles.y >= (RotateHitMin + 180) && this.gameObject.transform.eulerAngles.y <= (RotateHitMax + 180)
                        || (this.gameObject.transform.eulerAngles.y >= ((RotateHitMin + 180) - 360)) && this.gameObject.transform.eulerAngles.y <= (RotateHitMax + 180 - 360))
                    {
                        IsHit = true;
                    }
                    else
                    {
                        IsHit = false;
                    }
                }
                else
                {
                    // The second test only matters when RotateHitMax exceeds 360: with bounds 350
                    // and 370, yaw 5 is at most 10 and counts as inside the wrapped window.
                    if (this.gameObject.transform.eulerAngles.y >= RotateHitMin && this.gameObject.transform.eulerAngles.y <= RotateHitMax
                         || this.gameObject.transform.eulerAngles.y <= (RotateHitMax - 360))
                    {
                        IsHit = true;
                    }
                    else
                    {
                        IsHit = false;
                    }
                }
            }
            else
            {
                // isRotate is already false here, so IsHori alone chooses between an unconditional
                // hit and the platform check.
                if(IsHori == false && isRotate == false)
                {
                    IsHit = true;
                }
                else
                {
                    horiPlatform_.PlatformCheck();
                    if (horiPlatform_.IsHoriHit)
                    {
                        IsHit = true;
                    }
                    else
                    {
                        IsHit = false;
                    }
                }
            }
        }
        else
        {
            IsHit = false;
        }

        if (IsHit == true)
        {
            // Perfect requires the height to be within a tenth of the band from its midpoint.
            // For example, with HitMin 1 and HitMax 3, y from 1.8 to 2.2 counts. Any other height
            // inside the band scores a plain Hit.
            if (Mathf.Abs(this.gameObject.transform.position.y - (HitMin + ((HitMax - HitMin) / 2))) <= (HitMax - HitMin) / 10)
            {
                //Get and Hit - Perfect
                FloorEffects.SetActive(true);
                BallEffects.SetActive(true);
                Shadow.SetActive(false);
                GetComponent<MeshRenderer>().enabled = false;

                // HitCount runs before BallControl is disabled. Disabling this component stops
                // Update, so it no longer overrides the time scale and glow reset here.
                GetComponent<BallControl>().HitCount();
                GetComponent<BallControl>().enabled = false;
                GetComponent<HitController>().enabled = false;
                Floor.GetComponent<GlowController>().GlowDisable();
                Debug.Log("Hit");

                GetComponent<BallControl>().DOPause();

                Status = HitStatus.Perfect;
                // Turning the text off and then on makes its enable-time behaviour run again, even
                // if it is still showing from an earlier hit.
                PrefectText.SetActive(false);
                PrefectText.SetActive(true);
                // Restores the normal speed that Update lowered while the ball was in the window.
                Time.timeScale = 1f;

                if(FingerTipNormal != null)
                {
                    // GameObject.Find returns null when no FingerTips object exists, so the empty
                    // catch lets scenes without the hint carry on.
                    try
                    {
                        GameObject.Find("FingerTips").GetComponent<Animator>().enabled = false;
                        GameObject.Find("FingerTips").GetComponent<SpriteRenderer>().sprite = FingerTipNormal;
                    }
                    catch
                    {
                    }
                   
                }

            }
            else
            {
                // Identical to the Perfect branch apart from the status and the text shown, so a
                // change to one branch must be copied to the other.
                FloorEffects.SetActive(true);
                BallEffects.SetActive(true);
                Shadow.SetActive(false);
                GetComponent<MeshRenderer>().enabled = false;

                GetComponent<BallControl>().HitCount();
                GetComponent<BallControl>().enabled = false;
                GetComponent<HitController>().enabled = false;
                Floor.GetComponent<GlowController>().GlowDisable();
                Debug.Log("Hit");

                GetComponent<BallControl>().DOPause();


                Status = HitStatus.Hit;
                HitText.SetActive(false);
                HitText.SetActive(true);
                Time.timeScale = 1f;

                if(FingerTipNormal != null)
                {
                    try
                    {
                        GameObject.Find("FingerTips").GetComponent<Animator>().enabled = false;
                        GameObject.Find("FingerTips").GetComponent<SpriteRenderer>().sprite = FingerTipNormal;
                    }
                    catch
                    {
                    }

                }
            }
            
        }
        else
        {
            // A miss changes only IsHit, so the ball stays active and Update keeps running.
            Debug.Log("Miss");
            Status = HitStatus.Miss;
        }

        

        return Status;
    }

    //ComboTextShow
    public void ShowComboText()
    {
        StartCoroutine(delayShowComboText(1f));
    }

    IEnumerator delayShowComboText(float time)
    {
        // The bonus of 3 is added at once, before the wait, and needs an object named
        // GameController in the scene.
        GameObject.Find("GameController").GetComponent<GameController>().ScoreTemp += 3;
        // WaitForSeconds counts scaled time, so while Time.timeScale is below 1 the real delay is
        // longer; at 0.2, one second lasts five.
        yield return new WaitForSeconds(time);
        ComboText.SetActive(false);
        ComboText.SetActive(true);
    }

    /// <summary>
    /// Each frame repeats the CheckHitStatus window test: inside, the floor glows and time slows to
    /// timeScaleValue; outside, the glow is off and time runs at 1.
    /// </summary>
    void Update()
    {
        NowAngle = this.gameObject.transform.eulerAngles.y;
        if (this.gameObject.transform.position.y >= HitMin && this.gameObject.transform.position.y <= HitMax)
        {
            
            
            if (isRotate)
            {
                if(isOneDirection == false)
                {
                    if (this.gameObject.transform.eulerAngles.y >= RotateHitMin && this.gameObject.transform.eulerAngles.y <= RotateHitMax
                        || (this.gameObject.transform.eulerAngles.y >= (RotateHitMin+180)) && this.gameObject.transform.eulerAngles.y <= (RotateHitMax+180)
                        ||(this.gameObject.transform.eulerAngles.y >= ((RotateHitMin + 180) - 360)) && this.gameObject.transform.eulerAngles.y <= (RotateHitMax + 180 - 360))
                    {
                        Floor.GetComponent<GlowController>().GlowEnable();
                        Time.timeScale = timeScaleValue;
                        return;
                    }
                    else
                    {
                        Floor.GetComponent<GlowController>().GlowDisable();
                        Time.timeScale = 1f;
                        return;
                    }
                }
                else
                {
                    if (this.gameObject.transform.eulerAngles.y >= RotateHitMin && this.gameObject.transform.eulerAngles.y <= RotateHitMax
                        || this.gameObject.transform.eulerAngles.y <= (RotateHitMax - 360))
                    {
                        Floor.GetComponent<GlowController>().GlowEnable();
                        Time.timeScale = timeScaleValue;
                        return;
                    }
                    else
                    {
                        Floor.GetComponent<GlowController>().GlowDisable();
                        Time.timeScale = 1f;
                        return;
                    }
                }
                
            }
            else
            {
                if (IsHori == false && isRotate == false)
                {
                    Floor.GetComponent<GlowController>().GlowEnable();
                    Time.timeScale = timeScaleValue;
                    if(IsTips == true)
                    {
                        try
                        {
                            // Starts the finger hint; CheckHitStatus and the out-of-band branch
                            // stop it again.
                            GameObject.Find("FingerTips").GetComponent<Animator>().enabled = true;
                        }
                        catch
                        {
                        }
                    }
                    return;
                }
                else
                {
                    horiPlatform_.PlatformCheck();
                    if (horiPlatform_.IsHoriHit)
                    {
                        Floor.GetComponent<GlowController>().GlowEnable();
                        Time.timeScale = timeScaleValue;
                        return;
                    }
                    else if(horiPlatform_.IsHoriHit == false)
                    {
                        Floor.GetComponent<GlowController>().GlowDisable();
                        Time.timeScale = 1f;
                        return;
                    }
                }
            }
        }
        else
        {
            // Outside the height band the rotate and platform tests are skipped entirely.
            Floor.GetComponent<GlowController>().GlowDisable();
            Time.timeScale = 1f;
            if(IsTips == true)
            {
                if (FingerTipNormal != null)
                {
                    try
                    {
                        GameObject.Find("FingerTips").GetComponent<Animator>().enabled = false;
                        GameObject.Find("FingerTips").GetComponent<SpriteRenderer>().sprite = FingerTipNormal;
                    }
                    catch
                    {
                    }

                }
            }
            
        }
    }
}
