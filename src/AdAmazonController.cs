/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;
using com.amazon.device.ads;

public class AdAmazonController : MonoBehaviour
{
}
