using UnityEngine;

public class SuperSimpleMovement : MonoBehaviour
{
    public float movementSpeed = 3;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Axes range -1 to 1, so full input at speed 3 moves 3 units per second in local space.
        transform.Translate(Input.GetAxis("Horizontal") * Time.deltaTime * movementSpeed, 0, Input.GetAxis("Vertical") * Time.deltaTime * movementSpeed);
    }
}
