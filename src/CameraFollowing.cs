using UnityEngine;

public class CameraFollowing : MonoBehaviour {

    public static Transform target; // What the camera follows

    void LateUpdate()
    {
        // Only x follows: GameController measures the screen height and the death line from a
        // camera that never moves up or down.
        transform.position = new Vector3(target.position.x, transform.position.y, transform.position.z);
    }
}
