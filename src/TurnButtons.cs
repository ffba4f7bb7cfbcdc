using UnityEngine;

/// <summary>
/// Holding a turn button steers for as long as the finger stays down.
/// </summary>
public class TurnButtons : MonoBehaviour
{
    //Button for moving the car left or right on the screen
    public enum TurnDirections
    {
        left,
        right
    }
    public TurnDirections turnDirection;

    void OnPress(bool pressed)
    {
        //If pressed on the left or right button set the car in the correct direction
        switch(turnDirection)
        {
        case TurnDirections.left:
            // Setting the flag to pressed means touch-down starts the turn and release stops it.
            SingletonBehaviour<TouchSteering>.instance.turnLeft = pressed;
            break;
        case TurnDirections.right:
            SingletonBehaviour<TouchSteering>.instance.turnRight = pressed;
            break;
        }
    }
}
