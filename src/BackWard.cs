/*
 * Flips a shared static reverse flag when "Ward" is clicked, and keeps Ward's "Back" and "For"
 * children showing it each frame.
 */
using UnityEngine;

public class BackWard : MonoBehaviour {
		
	public Transform trans;
	/// <summary>
	/// Static, so all instances share it; true shows "Back".
	/// </summary>
	public static bool BACK_FOR = false;
	
	void Start () {
		this.trans = this.transform;
	}
	
	/// <summary>
	/// Any other clicked name is ignored; both branches also clear VehicleCamera.SWITCH.
	/// </summary>
	public void OnClick (GameObject obj) {
		
		switch (obj.name) {
					case "Ward":
					if(BACK_FOR == false)
					{
					BACK_FOR = true;
							VehicleCamera.SWITCH = false;
					trans.Find("Ward").Find("Back").gameObject.SetActive(true);
					trans.Find("Ward").Find("For").gameObject.SetActive(false);
					}
					
					else
					{
					BACK_FOR = false;
							VehicleCamera.SWITCH = false;
					trans.Find("Ward").Find("Back").gameObject.SetActive(false);
					trans.Find("Ward").Find("For").gameObject.SetActive(true);
					}
					break;
					
		}
	}
	
		/// <summary>
		/// Re-syncs each frame, so flag changes made elsewhere still show.
		/// </summary>
		void Update()
		{
		
		if(BACK_FOR ==true)
		{
					trans.Find("Ward").Find("Back").gameObject.SetActive(true);
					trans.Find("Ward").Find("For").gameObject.SetActive(false);
		}
		else
		{trans.Find("Ward").Find("Back").gameObject.SetActive(false);
					trans.Find("Ward").Find("For").gameObject.SetActive(true);

		}
		}
		
	
}
