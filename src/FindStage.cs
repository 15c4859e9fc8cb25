/*
 * Turns this object about the y axis toward the current level's target. The yaw is the angle
 * between the target's and this object's position vectors, plus a fixed offset for each level.
 */
using UnityEngine;

public class FindStage : MonoBehaviour {
	public static Transform target;
	void Update () {

		if (target == null) {
			return;
		}
		// Vector3.Angle treats both positions as vectors from the world origin and gives 0 to 180
		// degrees; it is not a bearing from this object to the target.
		float angle = Vector3.Angle (target.position, transform.position);
		// Example: an angle of 30 on level 1 gives a yaw of 120. Levels with no case leave the
		// rotation as it is.
		switch (GameUI.LevelPlay) {
		case 1:
			transform.eulerAngles = new Vector3 (0, angle + 90, 0);
			break;
		case 4:
			transform.eulerAngles = new Vector3 (0, angle - 90, 0);
			break;
		case 5:
			transform.eulerAngles = new Vector3 (0, angle + 90, 0);
			break;
		case 7:
			transform.eulerAngles = new Vector3 (0, angle + 160, 0);
			break;
		case 8:
			transform.eulerAngles = new Vector3 (0, angle + 140, 0);
			break;
		case 9:
			transform.eulerAngles = new Vector3 (0, angle + 20, 0);
			break;
		case 10:
			transform.eulerAngles = new Vector3 (0, angle + 210, 0);
			break;
		case 11:
			transform.eulerAngles = new Vector3 (0, angle + 80, 0);
			break;
		case 12:
			transform.eulerAngles = new Vector3 (0, angle + 180, 0);
			break;
		case 13:
			transform.eulerAngles = new Vector3 (0, angle -220, 0);
			break;
		case 14:
			transform.eulerAngles = new Vector3 (0, angle + 100, 0);
			break;
		case 15:
		case 16:
			transform.eulerAngles = new Vector3 (0, angle +70, 0);
			break;
		case 17:
			transform.eulerAngles = new Vector3 (0, angle + 130, 0);
			break;
		case 20:
			transform.eulerAngles = new Vector3 (0, angle - 20, 0);
			break;
		case 22:
			transform.eulerAngles = new Vector3 (0, angle - 100, 0);
			break;
		case 23:
			transform.eulerAngles = new Vector3 (0, angle + 60, 0);
			break;
        case 21:
            transform.eulerAngles = new Vector3(0, angle + 80, 0);
            break;
        case 2:
        case 3:
        case 6:
        case 18:
        case 19:
        case 24:
            transform.eulerAngles = new Vector3(0, angle, 0);
            break;
        }

	}
	/// <summary>
	/// Reads the same "target" child that CheckCar.init uses.
	/// </summary>
	public static void init(int level){
		target = GameUI.targets[level].transform.Find ("target");
	}
}
