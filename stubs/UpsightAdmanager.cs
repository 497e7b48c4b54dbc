// Stand-in for the Upsight ad network's component: content requests are printed instead of sent.
using UnityEngine;

public class UpsightAdmanager : MonoBehaviour
{
    public void SendContentRequest(string placement) { Debug.Log("Upsight content requested: " + placement); }
}
