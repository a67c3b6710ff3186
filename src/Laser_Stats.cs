/*
 * Declares an empty MonoBehaviour with no fields, messages or behaviour.
 */
using UnityEngine;

public class Laser_Stats : MonoBehaviour
{
}
