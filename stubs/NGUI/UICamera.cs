// Stand-in for NGUI's UICamera (NGUI is not here): the layers that receive taps.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public LayerMask eventReceiverMask = -1;
}
