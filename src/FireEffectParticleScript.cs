/*
 * MonoBehaviour with no members, usable only as a component type to attach.
 */
using UnityEngine;

public class FireEffectParticleScript : MonoBehaviour
{
}
