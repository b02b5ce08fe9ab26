// Stand-in for NGUI's UIAtlas (NGUI is not here): a sprite atlas asset, referenced by sprites.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
