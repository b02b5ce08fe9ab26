/*
 * Declares an empty MonoBehaviour singleton that adds nothing to its base.
 */
using UnityEngine;

public class AdsManager : SingletonMono<AdsManager> {
}
