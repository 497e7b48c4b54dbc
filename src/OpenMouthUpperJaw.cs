using UnityEngine;

public class OpenMouthUpperJaw : MonoBehaviour
{
}
