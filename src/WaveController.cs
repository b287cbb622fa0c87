/*
 * An empty MonoBehaviour: the engine finds no messages on it, so it does nothing.
 */
using UnityEngine;

public class WaveController : MonoBehaviour
{
}
