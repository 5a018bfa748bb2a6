/*
 * Runs a five-star rating popup. ClickStar lights the first N stars and records N, and SubmitRate
 * opens the Android store page for ratings of 4 or 5. Any submission sets PlayerPrefs IsRate to 1,
 * so EnableRate does not show the popup again until CleanRateSave resets it. DisableRate hides the
 * popup and raises OnRateClosed, so listeners hear about every close, including when the popup is
 * skipped because a rating was already given.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RateController : MonoBehaviour {

	public GameObject Item;
	public GameObject BG;

	public Sprite RateStarClose;
	public Sprite RateStarOpen;

	public Image RateStar1;
	public Image RateStar2;
	public Image RateStar3;
	public Image RateStar4;
	public Image RateStar5;

	/// <summary>
	/// Stays 0 until a star is clicked, so submitting without choosing follows the low-rating path.
	/// </summary>
	private int Rate;

	public event EventHandler OnRateClosed;

	public void Awake() //Activate at the beginning
	{
		Item.SetActive (false);
		BG.SetActive (false);
	}

	public void ClickStar(int mStarNumber)
	{
		// Values outside 1 to 5 change neither the sprites nor Rate.
		switch (mStarNumber) 
		{
		case 1:
			RateStar1.sprite = RateStarOpen;
			RateStar2.sprite = RateStarClose;
			RateStar3.sprite = RateStarClose;
			RateStar4.sprite = RateStarClose;
			RateStar5.sprite = RateStarClose;
			Rate = 1;
			break;
		case 2:
			RateStar1.sprite = RateStarOpen;
			RateStar2.sprite = RateStarOpen;
			RateStar3.sprite = RateStarClose;
			RateStar4.sprite = RateStarClose;
			RateStar5.sprite = RateStarClose;
			Rate = 2;
			break;
		case 3:
			RateStar1.sprite = RateStarOpen;
			RateStar2.sprite = RateStarOpen;
			RateStar3.sprite = RateStarOpen;
			RateStar4.sprite = RateStarClose;
			RateStar5.sprite = RateStarClose;
			Rate = 3;
			break;
		case 4:
			RateStar1.sprite = RateStarOpen;
			RateStar2.sprite = RateStarOpen;
			RateStar3.sprite = RateStarOpen;
			RateStar4.sprite = RateStarOpen;
			RateStar5.sprite = RateStarClose;
			Rate = 4;
			break;
		case 5:
			RateStar1.sprite = RateStarOpen;
			RateStar2.sprite = RateStarOpen;
			RateStar3.sprite = RateStarOpen;
			RateStar4.sprite = RateStarOpen;
			RateStar5.sprite = RateStarOpen;
			Rate = 5;
			break;
		default:
			break;
		}
	}

	public void EnableRate()
	{
		// IsRate reads as 0 when it has never been saved.
		if (PlayerPrefs.GetInt ("IsRate", 0) == 0) 
		{
			Item.SetActive (true);
			BG.SetActive (true);
		}
		else
		{
			// If a rating was already given, this goes straight to DisableRate so OnRateClosed
			// still fires and listeners can continue.
			DisableRate ();
		}

	}

	public void SubmitRate()
	{
		if (Rate >= 4)
		{
			Application.OpenURL ("market://details?id=" + Application.identifier);
			DisableRate();
			PlayerPrefs.SetInt ("IsRate", 1);
		}
		else
		{
			DisableRate ();
			PlayerPrefs.SetInt ("IsRate", 1);
		}
	}

	public void DisableRate()
	{
		Item.SetActive (false);
		BG.SetActive (false);

		if (OnRateClosed != null)
		{			
			// The sender is the GameObject rather than this component.
			OnRateClosed(this.gameObject, new EventArgs());
		}
	}

	public void CleanRateSave()
	{
		PlayerPrefs.SetInt ("IsRate", 0);
	}
}
