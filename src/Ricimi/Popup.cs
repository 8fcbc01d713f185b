using UnityEngine;

namespace Ricimi
{
    // A popup is instantiated at scale zero; Open brings it up at full scale.
    public class Popup : MonoBehaviour
    {
        public void Open()
        {
            transform.localScale = Vector3.one;
        }
    }
}
