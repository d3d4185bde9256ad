using UnityEngine;

/// <summary>
/// The arrow that shows the player where to drive; the gameplay scripts set its target.
/// </summary>
public class DirectionArrow : MonoBehaviour
{
    public static DirectionArrow arrow;
    public Transform target;

    void Awake()
    {
        arrow = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (target != null)
        {
            transform.LookAt(target);
        }
    }
}
