// Stands in for NGUI's UIDragScrollView: lets a drag on its object scroll a scroll view (only switched on and off here).
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
}
