/*
 * Each frame, eases the camera toward a point above and behind the midpoint of the first two
 * players, and backs it off further as they separate.
 */
using UnityEngine;

public class Camera : MonoBehaviour {

    const float CAMERA_SMOOTHNESS = 4.8f;
    const float CAMERA_ANGLE = 45.0f;
    const float CAMERA_OFFSET_FACTOR = 1.3f;
    const float CAMERA_DISTANCE_MIN = 30.0f;
    const float ZOOM_SPEED_FACTOR = 40.0f;

    public GameObject[] players;
    
    void Start () {
	}

	void Update () {

        float distance = Vector3.Distance(players[0].transform.position, players[1].transform.position) * CAMERA_OFFSET_FACTOR;
        // Players 40 apart give 52. Anything under 30 is raised to 30, so close players never pull
        // the camera in too tight.
        distance = distance < CAMERA_DISTANCE_MIN ? CAMERA_DISTANCE_MIN : distance;
        Vector3 center = (players[0].transform.position + players[1].transform.position) * 0.5f;
        center.y += distance;
        center.z -= distance;
        transform.position = Vector3.Lerp(transform.position, center, CAMERA_SMOOTHNESS * Time.deltaTime);
    }

}
