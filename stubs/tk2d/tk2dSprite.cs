// Stand-in for 2D Toolkit's tk2dSprite (2D Toolkit is not here): a sprite in the game world.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
}
