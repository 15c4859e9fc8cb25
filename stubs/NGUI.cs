// Stand-in for the NGUI widgets that the game uses, which no registry serves: components with only
// the members that the scripts read and set. Nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = new Color(1, 1, 1);
}

public class UISlider : MonoBehaviour
{
}

public class UICamera : MonoBehaviour
{
}
