// Stand-in for the store mini-map asset: the game's scripts only ask it to change its view, which
// is the renderer's part and does nothing here. See README.md.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    public void changeViewButtonDown() { }
}
