using UnityEngine;

public class OpenMouthLowerJaw : MonoBehaviour
{
}
