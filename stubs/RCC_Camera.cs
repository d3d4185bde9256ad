// Stand-in for the car-controller asset's camera (RCC_Camera), which can't be had here: it only
// holds the car it follows.
public class RCC_Camera : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform playerCar;
}
