/*
 * On a tap or click during play, asks every tracked bounce object to run shadowCheck, removes
 * those reporting isHit from the array, and counts the rest as misses. The miss text appears only
 * when every object checked in that tap missed. Touch input takes priority, and the mouse branch
 * runs only when no touch is present.
 */
using UnityEngine;

public class tapControl : MonoBehaviour
{
    private gameController gameController_;
    public int thisLevelSize;
    public GameObject[] bounce_save_list;
    public bounce[] bounce_list;
    public int misCounter;
    private int thisTapListLength;
    GameObject misGameObject;

    void Start()
    {
        bounce_list = GameObject.FindObjectsOfType<bounce>();//오브젝트 타입이 bounce mark를 가진 오브젝트 배열로 받아옴
        thisLevelSize = bounce_save_list.Length;//bounce_save_list의 레벨 크기 받아옴
        gameController_ = FindObjectOfType<gameController>();
    }

    void Update()
    {
        if (Input.touchCount>0&&gameController_.isPlay)
        {
            if (Input.GetTouch(0).phase==TouchPhase.Began)
            {
                // Taken before the loop because hits shrink the array during it.
                thisTapListLength = bounce_list.Length;
                for (int i = 0; i < bounce_list.Length; i++)
                {
                    if (bounce_list[i] != null)
                    { 
                        bounce_list[i].shadowCheck();//shadowCheck 함수를 인자 별로 실행
                        Debug.Log("Checked");
                        if (bounce_list[i].isHit )
                        {
                            RemoveAt(ref bounce_list, i);
                            // The next object has moved into index i, so check index i again.
                            i--;
                            Debug.Log("hit");
                        }
                        else
                        {
                            // Null entries and hits never raise this count, so it reaches the
                            // starting length only if every entry was non-null and none was hit.
                            misCounter++;
                            if(misCounter== thisTapListLength)
                            {
                                Debug.Log(misCounter+" & "+bounce_list.Length);
                                // Example: if three objects all miss, the count reaches 3 at index
                                // 2, so only that last object shows the miss text; one hit leaves
                                // the count at 2 and nothing is shown.
                                bounce_list[i].ShowMissText();
                                Debug.Log("SHOWMISSTEXT");
                                misCounter = 0;
                            }
                        }
                    }
                }
                // Reset here so misses from this tap are not carried into the next one.
                misCounter = 0;
            }
        }
        else if(Input.GetMouseButtonDown(0)&&gameController_.isPlay)
        {
            thisTapListLength = bounce_list.Length;
            for (int i = 0; i < bounce_list.Length; i++)
            {
                if (bounce_list[i] != null)
                {
                    bounce_list[i].shadowCheck();//shadowCheck 함수를 인자 별로 실행
                    Debug.Log("Checked");
                    if (bounce_list[i].isHit )
                    {
                        RemoveAt(ref bounce_list, i);
                        i--;
                        Debug.Log("hit");
                    }
                    else
                    {
                        misCounter++;
                        if(misCounter== thisTapListLength)
                        {
                            Debug.Log(misCounter+" & "+bounce_list.Length);
                            bounce_list[i].ShowMissText();
                            Debug.Log("SHOWMISSTEXT");
                            misCounter = 0;
                        }
                    }
                }
            }
            misCounter = 0;
        }
    }
    /// <summary>
    /// Shifts every element after index one place left, then shrinks the array by one, replacing
    /// the caller's reference with the new array. Example: [a, b, c] at index 0 becomes [b, c, c],
    /// then [b, c].
    /// </summary>
    public static void RemoveAt<T>(ref T[] arr, int index)
    {
        // arr.Length - 1 까지 수행하는 이유는 
        // i + 1 로 접근하여 arr 의 범위를 벗어나지 않도록 하기 위함
        for (int i = index; i < arr.Length - 1; i++)
        {
            arr[i] = arr[i + 1];
        }
        System.Array.Resize<T>(ref arr, arr.Length - 1);
    }
}
